using UnityEngine;

/// <summary>
/// A shot. It flies toward its target at a steady speed, or straight on without one, and is
/// removed after lifeTime seconds. An enemy's hit is counted by the player robot's trigger.
/// </summary>
public class Bullet : MonoBehaviour
{
	public float speed = 40f;
	public float lifeTime = 3f;
	protected GameObject target;

	public void SetTarget(GameObject newTarget)
	{
		target = newTarget;
	}

	void Start()
	{
		Destroy(gameObject, lifeTime);
	}

	protected virtual void Update()
	{
		if (target)
		{
			transform.LookAt(target.transform.position);
			transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
		}
		else
		{
			transform.Translate(0, 0, speed * Time.deltaTime);
		}
	}
}
