using UnityEngine;

/// <summary>
/// Homing missile. It flies to its target and on reaching it sends the target "MissleDamage", then
/// is removed; without a target it flies straight on until lifeTime runs out.
/// </summary>
public class Missle : MonoBehaviour
{
	public float speed = 30f;
	public float lifeTime = 6f;
	GameObject target;

	public void SetTarget(GameObject newTarget)
	{
		target = newTarget;
	}

	void Start()
	{
		Destroy(gameObject, lifeTime);
	}

	void Update()
	{
		if (!target)
		{
			transform.Translate(0, 0, speed * Time.deltaTime);
			return;
		}
		transform.LookAt(target.transform.position);
		transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
		if (transform.position == target.transform.position)
		{
			target.SendMessage("MissleDamage");
			Destroy(gameObject);
		}
	}
}
