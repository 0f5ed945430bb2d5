using UnityEngine;

/// <summary>
/// Walks the robot or drone forward at speed units a second while enabled; the enemies switch it
/// off to stop walking and on again to patrol.
/// </summary>
public class CharterScript : MonoBehaviour
{
	public float speed = 2f;

	void Update()
	{
		transform.Translate(0, 0, speed * Time.deltaTime);
	}
}
