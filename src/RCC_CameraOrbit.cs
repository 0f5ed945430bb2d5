using UnityEngine;

/// <summary>
/// A very simple camera orbit script, just to rotate the camera in around the vehicle.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/Orbit")]
public class RCC_CameraOrbit : MonoBehaviour {

	public Transform target;
	private float x = 0.0f;
	private float y = 0.0f;
	private bool decrement;
	public float distance = 10.0f;
	/// <summary>
	/// The yaw rate is xSpeed times 0.05, so 250 gives 12.5 degrees per second.
	/// </summary>
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = -20;
	public float yMaxLimit = 80;

	// Use this for initialization
	void Start () {

		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		decrement = false;

	}

	void LateUpdate () {

		// If target is present...
		if (target) {

			// Increasing or decreasing X axis.
			x += Time.deltaTime * xSpeed * 0.05f;
			// y only changes at Start, so this just keeps the starting pitch inside yMinLimit to
			// yMaxLimit.
			y = ClampAngle (y, yMinLimit, yMaxLimit);

			// Creating rotation and position of camera.
			Quaternion rotation = Quaternion.Euler (y, x, 0);
			// The camera sits distance units behind the target along the rotated view, facing it.
			Vector3 position = rotation * new Vector3 (0.0f, 0.0f, -distance) + target.position;

			// Apply rotation and position.
			transform.rotation = rotation;
			transform.position = position;

		}

	}

	/// <summary>
	/// Angles wrap by one turn only, for example -400 becomes -40 before clamping.
	/// </summary>
	private static float ClampAngle (float angle, float min, float max) {

		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;

		return Mathf.Clamp (angle, min, max);

	}

}
