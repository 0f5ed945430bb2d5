/*
 * Destroys this object and broadcasts Explode to it and its children when a bullet-tagged object
 * collides.
 */
using UnityEngine;

[RequireComponent (typeof(Collider))]
public class ClickOrTapToExplode : MonoBehaviour {
	
	void Update () {
	
	}

	void OnCollisionEnter (Collision col)
	{
		if (col.gameObject.tag == "bullet") {
			print ("1");
			StartExplosion ();
		}
	}

	public void StartExplosion(){
		BroadcastMessage ("Explode");
		Destroy (gameObject);
	}
}
