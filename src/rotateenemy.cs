/*
 * Each frame, while J3.gameOver is false, turns this object gradually toward the object tagged
 * "J3" once it is within 120 units.
 */
using UnityEngine;

public class rotateenemy : MonoBehaviour {

	GameObject Player;

	void Start () {
		Player = GameObject.FindWithTag("J3");
	}

	void Update () {
		if (J3.gameOver == false) {
		if(Vector3.Distance(transform.position, Player.transform.position) <= 120)
			{

				Quaternion LookPlayer = Quaternion.LookRotation (Player.transform.position - transform.position);
				// Using Time.deltaTime as the Slerp fraction closes only a frame-sized share of
				// the remaining angle, so the turn eases in rather than snapping.
				transform.rotation = Quaternion.Slerp (transform.rotation, LookPlayer, Time.deltaTime);
			}
		}
	}
}
