/*
 * Runs a turret that turns its lookAtMesh toward the object tagged J3, fires paired bullets when
 * close and roughly facing it, and keeps itself in J3's shared enemy list for target selection.
 * Update runs the steps in a fixed order each frame: death check, animation, aiming and firing,
 * audio, list upkeep, then cursor restore. The string fields state and audioState carry decisions
 * from one step to the next. Visibility callbacks and a 40-unit range add and remove the turret
 * from the list, and a lock-on cursor exists only while its list index equals J3's current target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SentryGunForMechHeavy : MonoBehaviour
{
	string audioState = "ready";
	public GameObject bullet;
	int currentNode = 1;
	float dist;
	int enemyTargetIndex;
	public GameObject explosion;
	/// <summary>
	/// Grows by six per second in Fire; a volley spawns each time it passes 1.
	/// </summary>
	float fireRate;
	bool hasLockOn;
	RaycastHit hit = new RaycastHit();
	/// <summary>
	/// Each bullet-tagged trigger hit takes one point, so the 40th hit sets state to die.
	/// </summary>
	int health = 40;
	int id;
	/// <summary>
	/// Set and cleared only by AddToJ3EnemyList and DeleteFromJ3EnemyList.
	/// </summary>
	bool inTargetList;
	bool isTarget;
	public GameObject lockOn;
	GameObject lockOnCursor;
	int nodePath;
	string state = "idle";
	float theSpeed = 2.0f;
	public Transform theTarget;
	public Animator Prowler;
	public CharterScript script;
	public GameObject robot;

	// Use this for initialization
	void Start ()
	{
		// FindWithTag returns null when nothing is tagged J3, so this throws unless that object
		// exists when the turret starts.
		theTarget = GameObject.FindWithTag ("J3").transform;
	}

	void AddToJ3EnemyList ()
	{
		J3.GetEnemyList ().Add (gameObject);
		inTargetList = true;
	}

	void AudioState ()
	{
		// play starts both sources once and moves on to wait so they are not restarted each frame;
		// stop calls Stop every frame it stays set.
		if (audioState == "play") {
			GetComponent<AudioSource> ().Play ();
			transform.Find ("lookAtMesh").GetComponent<AudioSource> ().Play ();
			audioState = "wait";

		} else if (audioState == "stop") {
			transform.Find ("lookAtMesh").GetComponent<AudioSource> ().Stop ();
			GetComponent<AudioSource> ().Stop ();

		}
		// With no object named J3 left, both sources are stopped from the next frame on.
		if (GameObject.Find ("J3") == null) {
			audioState = "stop";

		}
	}

	void CheckTargetStatus ()
	{
		if (state != "die") {
			if (GameObject.Find ("J3") != null) {
				// The last matching position wins; if this object is not listed, enemyTargetIndex
				// keeps its old value.
				for (int i = 0; i < J3.GetEnemyList ().Count; i++) {
					if (J3.GetEnemyList () [i] == gameObject) {
						enemyTargetIndex = i;
					}
				}

				float dist = Vector3.Distance (transform.position, GameObject.Find ("J3").transform.position);

				// At exactly 40 units neither branch runs and nothing changes this frame.
				if (dist > 40) {
					if (inTargetList) {
						DeleteFromJ3EnemyList ();

					}

				} else if (dist < 40) {
					if (!inTargetList) {
						// Only an on-screen turret joins; an off-screen one goes through
						// DeleteFromJ3EnemyList, which also drops any cursor.
						if (GetComponent<Renderer> ().isVisible) {
							AddToJ3EnemyList ();

							script.enabled = false;
							Prowler.enabled = false;
						} else {
							DeleteFromJ3EnemyList ();

						}
					} else if (inTargetList) {
						// A cursor is made only while this index equals J3's current target;
						// otherwise an existing one is removed.
						if (enemyTargetIndex == J3.GetCurrentTarget ()) {
							if (GetComponent<Renderer> ().isVisible) {
								if (!hasLockOn) {
									MakeCursor ();
								}
							} else {
								DeleteFromJ3EnemyList ();

							}
						} else if (J3.GetCurrentTarget () != enemyTargetIndex) {
							if (hasLockOn) {
								DestroyCursor ();

							}
						}
					}
				}
			}
		}
	}

	void DeleteFromJ3EnemyList ()
	{
		J3.GetEnemyList ().Remove (gameObject);
		J3.SetCurrentTarget (J3.GetCurrentTarget ()); // keeps the current target inside the shorter list
		DestroyCursor ();

		inTargetList = false;
	}

	void DestroyCursor ()
	{
		Destroy (lockOnCursor);
		isTarget = false;

		hasLockOn = false;
	}

	void DestroySentryGun ()
	{
		// Runs first in Update; Destroy takes effect at the end of the frame, so the later steps
		// still run, and state die makes ShootAtJ3 and CheckTargetStatus skip.
		if (health < 1) {
			state = "die";
		}

		if (state == "die") {
			
			level.enemycount++;


			Instantiate (explosion, transform.position, transform.rotation);
			DeleteFromJ3EnemyList ();
			Destroy (gameObject);
			Destroy (robot);
			BroadcastMessage ("Explode");
			Destroy (gameObject);
		}
	}

	void Fire ()
	{
		// At 60 fps each frame adds about 0.1, so a volley spawns about every eleven frames, near
		// six a second.
		fireRate += 1 * (Time.deltaTime * 6);
		if (fireRate > 1) {
			fireRate = 0;
			GameObject bulletGoR = Instantiate (bullet, transform.Find ("lookAtMesh/gunR/gunRBarrel/bulletSpawnR").transform.position
				, transform.Find ("lookAtMesh/gunR/gunRBarrel/bulletSpawnR").transform.rotation);
			// The bulletEnemy tag keeps these shots out of OnTriggerEnter, which reacts only to
			// bullet.
			bulletGoR.tag = "bulletEnemy";
			// Both shots are aimed at the object named Bullettarget, not at theTarget.
			bulletGoR.GetComponent<Bullet> ().SetTarget (GameObject.Find ("Bullettarget"));
			GameObject bulletGoL = Instantiate (bullet, transform.Find ("lookAtMesh/gunL/gunLBarrel/bulletSpawnL").transform.position
				, transform.Find ("lookAtMesh/gunL/gunLBarrel/bulletSpawnL").transform.rotation);
			bulletGoL.tag = "bulletEnemy";
			bulletGoL.GetComponent<Bullet> ().SetTarget (GameObject.Find ("Bullettarget"));
		}

	}

	/// <summary>
	/// Reads the index that CheckTargetStatus last found for this object in J3's list.
	/// </summary>
	public int GetTargetIndex ()
	{
		return enemyTargetIndex;
	}

	public bool GetTargetList ()
	{
		return inTargetList;
	}

	void IsCurrentTarget ()
	{
		if (!hasLockOn) {
			if (isTarget) {
				MakeCursor ();

				script.enabled = false;
				Prowler.enabled = false;
			}
		}
	}

	void MakeCursor ()
	{
		// The cursor spawns at the main camera's position and rotation and is handed this object
		// through LockOnn.SetTarget.
		lockOnCursor = Instantiate (lockOn, GameObject.FindWithTag ("MainCamera").transform.position, GameObject.FindWithTag ("MainCamera").transform.rotation);
		lockOnCursor.GetComponent<LockOnn> ().SetTarget (gameObject);



		isTarget = true;

		hasLockOn = true;
	}

	public void MissleDamage ()
	{
		// Counts the kill as DestroySentryGun does, but without the explosion prefab or the
		// Explode broadcast.
		level.enemycount++;

		DeleteFromJ3EnemyList ();
		Destroy (gameObject);
		Destroy (robot);
	}

	/// <summary>
	/// The loop overwrites on every match, so the current target ends up as the last non-null
	/// entry, unless the enemy the player had locked is still listed.
	/// </summary>
	void OnBecameInvisible ()
	{
		// Read before removal because removal can shift indices; ElementAtOrDefault gives null
		// past the end. Example: list A, B, this, C with target 3 holds C; after removal the loop
		// sets 2 and IndexOf(C) keeps 2.
		GameObject locked = J3.GetEnemyList ().ElementAtOrDefault (J3.GetCurrentTarget ());
		DeleteFromJ3EnemyList ();

		for (int i = 0; i < J3.GetEnemyList ().Count; i++) {
			if (J3.GetEnemyList () [i] != null) {
				J3.SetCurrentTarget (i);
			}
		}
		// The player's lock stays on the enemy it was on while that enemy is still listed.
		if (J3.GetEnemyList ().Contains (locked)) {
			J3.SetCurrentTarget (J3.GetEnemyList ().IndexOf (locked));
		}
	}

	void OnBecameVisible ()
	{
		// Joins J3's list whenever the renderer comes on screen, without checking inTargetList.
		AddToJ3EnemyList ();
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "bullet") {
			// Plays the gunL audio source and takes one health point per bullet-tagged trigger.
			transform.Find ("lookAtMesh/gunL").GetComponent<AudioSource> ().Play ();
			health -= 1;
		}
	}

	void PatrolArea ()
	{
		
		if (state == "patrol") {
			GetComponent<Animation> ().Play ("idle");
			
		} else if (state == "shoot") {
			GetComponent<Animation> ().Play ("fire");
			script.enabled = false;
			Prowler.enabled = false;

			if (GameObject.Find ("J3") != null) {
				// Beyond 20 units a shooting turret falls back to patrol; ShootAtJ3 runs right
				// after and may set shoot again in the same frame.
				if (Vector3.Distance (gameObject.transform.position, GameObject.Find ("J3").transform.position) > 20) {
					state = "patrol";
				}
			}
		}
	}

	public void SetID (int id)
	{
		// The id is appended to the GameObject's name, so a turret named Gun given 3 becomes Gun3.
		name = name + id;
		nodePath = id;
	}

	void ShootAtJ3 ()
	{
		if (state != "die") {

			if (GameObject.Find ("J3") != null) {
				
				// Measured from lookAtMesh here, but from the root in CheckTargetStatus.
				float dist = Vector3.Distance (transform.Find ("lookAtMesh").transform.position, GameObject.Find ("J3").transform.position);
				if (dist < 30) {
					script.enabled = false;
					Prowler.enabled = false;
					var lookPos = theTarget.position - transform.Find ("lookAtMesh").transform.position;
					Quaternion rotation = Quaternion.LookRotation (lookPos);
					// Slerp by Time.deltaTime covers only a fraction of the remaining turn each
					// frame, about a sixtieth at 60 fps, so aiming eases in.
					transform.Find ("lookAtMesh").transform.rotation = Quaternion.Slerp (transform.Find ("lookAtMesh").transform.rotation, rotation, Time.deltaTime);
					Vector3 direction = theTarget.position - transform.Find ("lookAtMesh").transform.position;

					// Fires only once lookAtMesh points within 30 degrees of J3.
					if (Vector3.Angle (direction, transform.Find ("lookAtMesh").transform.forward) < 30) {

						state = "shoot";
						Fire ();
						// Audio is requested only while the root source is silent, so a playing
						// sound is not restarted.
						if (!GetComponent<AudioSource> ().isPlaying) {
							audioState = "play";
						}
					}

				} else if (dist > 30) {
					// Beyond 30 units the turret patrols and its audio is stopped.
					state = "patrol";


					audioState = "stop";
				} else {
					// Reached only at exactly 30 units.
					state = "patrol";
				}
			}
		}
	}

	// Update is called once per frame 
	void Update ()
	{
		// The death check runs before aiming and list upkeep, and IsCurrentTarget runs last so it
		// sees the lock state CheckTargetStatus left.
		DestroySentryGun ();
		PatrolArea ();
		ShootAtJ3 ();
		AudioState ();
		CheckTargetStatus ();

		IsCurrentTarget ();
	}
}
