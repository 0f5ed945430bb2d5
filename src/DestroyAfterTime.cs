/*
 * Removes its object waitTime seconds after it starts, through a Start coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{

	public float waitTime = 0.0f;
	
	IEnumerator Start(){
		yield return new WaitForSeconds(waitTime);
		Destroy (gameObject);
	}
}
