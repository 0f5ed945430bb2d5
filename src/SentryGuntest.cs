/*
 * A turret enemy that each frame checks its health, plays an animation for its state, turns toward
 * and shoots at the object named "J3", drives two audio sources, and keeps itself in J3's shared
 * enemy list and lock-on cursor in step with distance and screen visibility. Plain strings carry
 * state across frames: state uses "idle", "patrol", "shoot" and "die", and audioState uses
 * "ready", "play", "wait" and "stop". The enemy list and current-target index are shared with
 * every other listed enemy, so adding or removing this gun shifts their indices.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SentryGuntest : MonoBehaviour
{
	private string audioState;
	public GameObject bullet;
	private int currentNode;
	private float dist;
	private int enemyTargetIndex;

	public GameObject explosion;

	private float fireRate;

	private bool hasLockOn;
	private RaycastHit hit;

	private int health;
	private int id;

	private bool inTargetList;
	private bool isTarget;
	public GameObject lockOn;

	private GameObject lockOnCursor;
	private int nodePath;
	private string state;
	private float theSpeed;

	public Transform theTarget;

	// Use this for initialization

	public SentryGuntest()
	{
		// "idle" matches neither branch in PatrolArea, so no animation plays until ShootAtJ3 sets
		// a state. Each bullet hit costs one health point, so the gun survives 39 hits and dies on
		// the 40th.
		theSpeed = 2f;
		health = 40;
		currentNode = 1;
		state = "idle";
		audioState = "ready";
	}

	private void AddToJ3EnemyList()
	{
		J3.GetEnemyList().Add(gameObject);
		inTargetList = true;
	}

	private void AudioState()
	{
		// "play" starts both sources once and then moves to "wait" so they are not restarted every
		// frame, while "stop" is kept and applied again each frame.
		if (audioState == "play")
		{
			GetComponent<AudioSource>().Play();
			transform.Find("lookAtMesh").GetComponent<AudioSource>().Play();
			audioState = "wait";
		}
		else if (audioState == "stop")
		{
			transform.Find("lookAtMesh").GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().Stop();
		}
		if (GameObject.Find("J3") == null)
		{
			audioState = "stop";
		}
	}

	private void CheckTargetStatus()
	{
		if (state != "die" && GameObject.Find("J3") != null)
		{
			int i;
			// If the gun is not listed, enemyTargetIndex keeps its previous value.
			for (i = 0; i < J3.GetEnemyList().Count; i++)
			{
				if (J3.GetEnemyList()[i] == gameObject)
				{
					enemyTargetIndex = i;
				}
			}
			float dist = Vector3.Distance(transform.position, GameObject.Find("J3").transform.position);
			// At exactly 15 units neither branch runs, so nothing changes that frame.
			if (dist > 15f)
			{
				if (inTargetList)
				{
					DeleteFromJ3EnemyList();
				}
			}
			else if (dist < 15f)
			{
				if (!inTargetList)
				{
					// When the gun is off-screen it is not added, and the removal path still
					// clears any cursor and lock flags.
					if (GetComponent<Renderer>().isVisible)
					{
						AddToJ3EnemyList();
					}
					else
					{
						DeleteFromJ3EnemyList();
					}
				}
				else if (inTargetList)
				{
					// Only the enemy at J3's current index gets a cursor, and hasLockOn stops a
					// second one being made on later frames.
					if (enemyTargetIndex == J3.GetCurrentTarget())
					{
						if (GetComponent<Renderer>().isVisible)
						{
							if (!hasLockOn)
							{
								MakeCursor();
							}
						}
						else
						{
							DeleteFromJ3EnemyList();
						}
					}
					else if (J3.GetCurrentTarget() != enemyTargetIndex && hasLockOn)
					{
						DestroyCursor();
					}
				}
			}
		}
	}

	private void DeleteFromJ3EnemyList()
	{
		J3.GetEnemyList().Remove(gameObject);
		J3.SetCurrentTarget(J3.GetCurrentTarget()); // keeps the current target inside the shorter list
		DestroyCursor();
		inTargetList = false;
	}

	private void DestroyCursor()
	{
		Destroy(lockOnCursor);
		isTarget = false;
		hasLockOn = false;
	}

	private void DestroySentryGun()
	{
		// The state is checked again in the same call, so the explosion spawns in the frame health
		// drops below 1.
		if (health < 1)
		{
			state = "die";
		}
		if (state == "die")
		{
			Instantiate(explosion, transform.position, transform.rotation);
			DeleteFromJ3EnemyList();
			Destroy(gameObject);
		}
	}

	private void Fire()
	{
		// fireRate gains 6 per second. At 60 fps that is 0.1 per frame, so a volley fires about
		// every ten frames, each with one bullet per barrel aimed at "J3.Mesh".
		fireRate += 1f * (Time.deltaTime * 6f);
		if (fireRate > 1f)
		{
			fireRate = 0f;
			GameObject bulletGoR = Instantiate(bullet, transform.Find("lookAtMesh/gunR/gunRBarrel/bulletSpawnR").transform.position, transform.Find("lookAtMesh/gunR/gunRBarrel/bulletSpawnR").transform.rotation);
			bulletGoR.tag = "bulletEnemy";
			bulletGoR.GetComponent<Bullet>().SetTarget(GameObject.Find("J3.Mesh"));
			GameObject bulletGoL = Instantiate(bullet, transform.Find("lookAtMesh/gunL/gunLBarrel/bulletSpawnL").transform.position, transform.Find("lookAtMesh/gunL/gunLBarrel/bulletSpawnL").transform.rotation);
			bulletGoL.tag = "bulletEnemy";
			bulletGoL.GetComponent<Bullet>().SetTarget(GameObject.Find("J3.Mesh"));
		}
	}

	public int GetTargetIndex()
	{
		return enemyTargetIndex;
	}

	public bool GetTargetList()
	{
		return inTargetList;
	}

	private void IsCurrentTarget()
	{
		if (!hasLockOn && isTarget)
		{
			MakeCursor();
		}
	}

	private void MakeCursor()
	{
		// The cursor spawns at the main camera's pose and is told to follow this gun.
		lockOnCursor = Instantiate(lockOn, GameObject.FindWithTag("MainCamera").transform.position, GameObject.FindWithTag("MainCamera").transform.rotation);
		lockOnCursor.GetComponent<LockOnn>().SetTarget(gameObject);
		isTarget = true;
		hasLockOn = true;
	}

	public void MissleDamage()
	{
		// The gun leaves J3's list before it is destroyed, so the list holds no reference to it.
		DeleteFromJ3EnemyList();
		Destroy(gameObject);
	}

	private void OnBecameInvisible()
	{
		// The locked enemy is captured before removal shifts indices, and ElementAtOrDefault gives
		// null if the index is out of range.
		GameObject locked = J3.GetEnemyList().ElementAtOrDefault(J3.GetCurrentTarget());
		DeleteFromJ3EnemyList();
		// Points J3's current target at the last non-null entry, unless the lock is kept below.
		for (int i = 0; i < J3.GetEnemyList().Count; i++)
		{
			if (J3.GetEnemyList()[i] != null)
			{
				J3.SetCurrentTarget(i);
			}
		}
		// The player's lock stays on the enemy it was on while that enemy is still listed.
		if (J3.GetEnemyList().Contains(locked))
		{
			J3.SetCurrentTarget(J3.GetEnemyList().IndexOf(locked));
		}
	}

	private void OnBecameVisible()
	{
		AddToJ3EnemyList();
	}

	private void OnTriggerEnter(Collider other)
	{
		// Every collider tagged "bullet" plays the left gun's sound and removes one health point.
		if (other.tag == "bullet")
		{
			transform.Find("lookAtMesh/gunL").GetComponent<AudioSource>().Play();
			health--;
		}
	}

	private void PatrolArea()
	{
		if (state == "patrol")
		{
			GetComponent<Animation>().Play("idle");
		}
		else if (state == "shoot")
		{
			GetComponent<Animation>().Play("fire");
			if (GameObject.Find("J3") != null)
			{
				if (Vector3.Distance(gameObject.transform.position, GameObject.Find("J3").transform.position) > 20f)
				{
					state = "patrol";
				}
			}
		}
	}

	public void SetID(int id)
	{
		GameObject namer = gameObject;
		// With id 3, a gun named "Sentry" becomes "Sentry3".
		namer.name += id;
		nodePath = id;
	}

	private void ShootAtJ3()
	{
		if (state != "die" && GameObject.Find("J3"))
		{
			// A clear line to the target starts the aiming code. If nothing is hit, the gun
			// returns to patrol, and if something else blocks the line, the state is left
			// unchanged.
			if (Physics.Linecast(transform.position, theTarget.transform.position, out hit))
			{
				if (hit.collider.gameObject.name == "J3")
				{
					float dist = Vector3.Distance(transform.Find("lookAtMesh").transform.position, GameObject.Find("J3").transform.position);
					if (dist < 20f)
					{
						Quaternion rotTo = Quaternion.LookRotation(theTarget.position - transform.Find("lookAtMesh").transform.position);
						// Slerping by Time.deltaTime eases the head toward the target over several
						// frames, and firing waits until it is within 20 degrees.
						transform.Find("lookAtMesh").transform.rotation = Quaternion.Slerp(transform.Find("lookAtMesh").transform.rotation, rotTo, Time.deltaTime);
						Vector3 directionToEnemy = theTarget.position - transform.Find("lookAtMesh").transform.position;
						if (Vector3.Angle(directionToEnemy, transform.Find("lookAtMesh").transform.forward) < 20f)
						{
							state = "shoot";
							Fire();
							if (!GetComponent<AudioSource>().isPlaying)
							{
								audioState = "play";
							}
						}
					}
					else if (dist > 20f)
					{
						state = "patrol";
						audioState = "stop";
					}
				}
			}
			else
			{
				state = "patrol";
			}
		}
	}

	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
		// PatrolArea reads the state from the previous frame, because ShootAtJ3 runs after it.
		DestroySentryGun();
		PatrolArea();
		ShootAtJ3();
		AudioState();
		CheckTargetStatus();
		IsCurrentTarget();
	}
}
