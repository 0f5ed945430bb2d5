/*
 * Runs a turret that turns its lookAtMesh toward the object tagged J3 and fires paired bullets
 * once it has a clear line to J3, is within 30 units and faces it within 30 degrees. Each Update
 * goes through the death check, animation, aiming, audio, enemy-list upkeep and cursor restore in
 * that order, passing decisions through the string fields state and audioState. Membership in J3's
 * shared enemy list follows visibility and a 40-unit range, and a lock-on cursor exists only while
 * this turret's list index equals J3's current target. Engaging disables script and Prowler.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SentryGunForMechSimple : MonoBehaviour
{

	string audioState = "ready";
	public GameObject bullet;
	int currentNode = 1;
	float dist;
	int enemyTargetIndex;
	public GameObject explosion;
	/// <summary>
	/// Grows by six per second in Fire; passing 1 spawns a volley and resets it.
	/// </summary>
	float fireRate;
	bool hasLockOn;
	/// <summary>
	/// Filled by the Linecast in ShootAtJ3; the name of the collider's object decides whether the
	/// turret has a clear shot.
	/// </summary>
	RaycastHit hit = new RaycastHit();
	/// <summary>
	/// Each bullet-tagged trigger hit takes one point, so 40 hits set state to die.
	/// </summary>
	int health = 40;
	int id;
	/// <summary>
	/// True only between AddToJ3EnemyList and DeleteFromJ3EnemyList.
	/// </summary>
	bool inTargetList;
	bool isTarget;
	public GameObject lockOn;
	GameObject lockOnCursor;
	int nodePath;
	string state = "idle";
	float theSpeed = 2.0f;
	public Transform theTarget;
	/// <summary>
	/// A legacy Animation component here, switched off whenever the turret engages.
	/// </summary>
	public Animation Prowler;
	public CharterScript script;
	 
	public GameObject robot;
  
	// Use this for initialization
	void Start ()
	{
		// FindWithTag returns null without a J3-tagged object, so this throws unless one exists at
		// start.
		theTarget = GameObject.FindWithTag ("J3").transform;
	}

	void AddToJ3EnemyList ()
	{
		J3.GetEnemyList ().Add (gameObject);
		inTargetList = true;
	}

	void AudioState ()
	{
		// play starts both sources once and then waits, so they are not restarted each frame; stop
		// calls Stop every frame it stays set.
		if (audioState == "play") {
			GetComponent<AudioSource> ().Play ();
			transform.Find ("lookAtMesh").GetComponent<AudioSource> ().Play ();
			audioState = "wait";
		} else if (audioState == "stop") {
			transform.Find ("lookAtMesh").GetComponent<AudioSource> ().Stop ();
			GetComponent<AudioSource> ().Stop ();
		}
		// Once no object named J3 is left, audio is stopped from the next frame on.
		if (GameObject.Find ("J3") == null) {
			audioState = "stop";
		}
	}

	void CheckTargetStatus ()
	{
		if (state != "die") {
			if (GameObject.Find ("J3") != null) {
				// The last matching position wins; an unlisted turret keeps its old
				// enemyTargetIndex.
				for (int i = 0; i < J3.GetEnemyList ().Count; i++) {
					if (J3.GetEnemyList () [i] == gameObject) {
						enemyTargetIndex = i;
					}
				}

				float dist = Vector3.Distance (transform.position, GameObject.Find ("J3").transform.position);

				// At exactly 40 units neither branch runs.
				if (dist > 40) {
					if (inTargetList) {
						DeleteFromJ3EnemyList ();
					}
					// Leaving the 40-unit range re-enables script and Prowler, which are
					// disabled whenever the turret engages, even if it left the list off screen.
					script.enabled = true;
					Prowler.enabled = true;

				} else if (dist < 40) {
					if (!inTargetList) {
						// Only an on-screen turret joins the list; an off-screen one goes through
						// DeleteFromJ3EnemyList, which also drops any cursor.
						if (GetComponent<Renderer> ().isVisible) {


							AddToJ3EnemyList ();
							script.enabled = false;
							Prowler.enabled = false;
						} else {
							DeleteFromJ3EnemyList ();
						}
					} else if (inTargetList) {
						// The cursor is kept only while this index equals J3's current target;
						// otherwise an existing one is removed.
						if (enemyTargetIndex == J3.GetCurrentTarget ()) {
							if (GetComponent<Renderer> ().isVisible) {
								if (!hasLockOn) {
									MakeCursor ();
									script.enabled = false;
									Prowler.enabled = false;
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
		// Runs first in Update; Destroy takes effect at frame end, so later steps still run, and
		// state die makes ShootAtJ3 and CheckTargetStatus skip.
		if (health < 1) {
			state = "die";
		}

		if (state == "die") {
			level.enemycount++;

			Instantiate (explosion, transform.position, transform.rotation);
			DeleteFromJ3EnemyList ();
			Destroy (gameObject);
			Destroy (robot);
			// Sent before the deferred destroy, so this object and its children can still handle
			// Explode.
			BroadcastMessage ("Explode");
			Destroy (gameObject);
		}
	}

	void Fire ()
	{
		// At 30 fps each frame adds about 0.2, so a volley comes about every sixth frame, near six
		// a second.
		fireRate += 1 * (Time.deltaTime * 6);
		if (fireRate > 1) {
			fireRate = 0;
			GameObject bulletGoR = Instantiate (bullet, transform.Find ("lookAtMesh/gunR/gunRBarrel/bulletSpawnR").transform.position
				, transform.Find ("lookAtMesh/gunR/gunRBarrel/bulletSpawnR").transform.rotation);
			// The bulletEnemy tag keeps these shots out of OnTriggerEnter, which reacts only to
			// bullet.
			bulletGoR.tag = "bulletEnemy";
			// Both shots are aimed at the object named Bullettarget rather than at theTarget.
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
		// Makes the cursor again when isTarget is set but no lock is held, and stops script and
		// Prowler as engaging does.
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
		// Counts the kill as DestroySentryGun does, but spawns no explosion and sends no Explode.
		level.enemycount++;

		DeleteFromJ3EnemyList ();
		Destroy (gameObject);
		Destroy (robot);
	}

	/// <summary>
	/// The current target ends as the last non-null list entry, because each match overwrites it,
	/// unless the enemy the player had locked is still listed.
	/// </summary>
	void OnBecameInvisible ()
	{
		// Captured before removal, which can shift indices; ElementAtOrDefault gives null for an
		// index past the end. Example: list this, A, B with target 1 holds A; after removal the
		// loop sets 1, then IndexOf(A) sets 0.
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
				// Beyond 20 units a shooting turret goes back to patrol; ShootAtJ3 runs next and
				// may set shoot again in the same frame.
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
				
				// Linecast stops at the first collider between the turret root and the target, so
				// aiming goes ahead only when that first collider belongs to an object named J3.
				if (Physics.Linecast (transform.position, theTarget.transform.position, out hit)) {
					if (hit.collider.gameObject.name == "J3") {
						// Measured from lookAtMesh, while CheckTargetStatus measures from the
						// root.
						float dist = Vector3.Distance (transform.Find ("lookAtMesh").transform.position, GameObject.Find ("J3").transform.position);

						if (dist < 30) {
							script.enabled = false;
							Prowler.enabled = false;
							var lookPos = theTarget.position - transform.Find ("lookAtMesh").transform.position;
							Quaternion rotation = Quaternion.LookRotation (lookPos);
							// Slerp by Time.deltaTime covers only a small fraction of the
							// remaining turn each frame, so aiming eases in.
							transform.Find ("lookAtMesh").transform.rotation = Quaternion.Slerp (transform.Find ("lookAtMesh").transform.rotation, rotation, Time.deltaTime);
							Vector3 direction = theTarget.position - transform.Find ("lookAtMesh").transform.position;

							// Fires only once lookAtMesh points within 30 degrees of J3.
							if (Vector3.Angle (direction, transform.Find ("lookAtMesh").transform.forward) < 30) {

								state = "shoot";
								Fire ();
								// Audio is requested only while the root source is silent, so a
								// playing sound is not restarted.
								if (!GetComponent<AudioSource> ().isPlaying) {
									audioState = "play";
								}
							}

						} else if (dist > 30) {
							// Beyond 30 units the turret patrols and stops its audio; at exactly
							// 30 nothing changes.
							state = "patrol";
							audioState = "stop";
						}
					}

				} else {
					// Reached when the line hits nothing; a hit on some other object leaves state
					// as it was.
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
