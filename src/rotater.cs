using UnityEngine;

/// <summary>
/// Turns the robot on the selection turntable, speed degrees a second about its up axis.
/// </summary>
public class rotater : MonoBehaviour
{
	public float speed = 30f;

	void Update()
	{
		transform.Rotate(0, speed * Time.deltaTime, 0);
	}
}
