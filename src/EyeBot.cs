/*
 * Enemy drone that lists itself in J3's static enemy list, turns to shoot at J3, and dies on its
 * thirtieth bullet hit or on a missile. Update runs its steps in a fixed order: death check, then
 * acting on the state, then choosing the state from range and facing, then gun sound, then list
 * and cursor upkeep. CharterScript walking is on only while patrolling. enemyTargetIndex is
 * compared with J3's current target to decide whether this drone holds the lock-on cursor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EyeBot : MonoBehaviour
{
    public Texture2D LockOnnn;
    public GameObject bullet;
    int currentNode = 1;
    float dist;
    public int enemyTargetIndex;
    public GameObject explosion;
    float fireRate;
    bool hasLockOn;
    /// <summary>
    /// Lowered by one for each trigger hit from an object tagged "bullet"; below 1 the drone dies,
    /// so 30 hits kill it.
    /// </summary>
    int health = 30;
    int id;
    bool inTargetList;
    bool isTarget;
    public GameObject lockOn;
    GameObject lockOnCursor;
    public Camera NormalCamera;
    int nodePath;
    /// <summary>
    /// Starts as "idle", which neither PatrolArea branch handles; ShootAtJ3 sets "patrol" or
    /// "shoot" from range and facing.
    /// </summary>
    string state = "idle";
    RaycastHit hit = new RaycastHit();
    /// <summary>
    /// Stays "ready" until ShootAtJ3 asks for "play"; AudioState then plays the gun sound once and
    /// sets "wait".
    /// </summary>
    string audioState = "ready";
    float theSpeed = 10.0f; //the speed of the enemy
    public Transform theTarget; //the enemy's target

    void AddToJ3EnemyList()
    {
        // Add appends and the scan records this drone's index. If the object is listed twice, for
        // example after OnBecameVisible adds it again, the last matching index wins.
        J3.GetEnemyList().Add(this.gameObject);
        for (int i = 0; i < J3.GetEnemyList().Count; i++)
        {
            if (this.gameObject == J3.GetEnemyList()[i])
            {
                enemyTargetIndex = i;
            }
        }
        inTargetList = true;
    }
	void OnGUI()
    {
		// Draws a lock-on marker only while the game is not over, J3.crosshairOn is set, the
		// lookAtMesh is rendered, and J3 is closer than 100 units.
		if(J3.gameOver == false && 
		   J3.crosshairOn == true &&
		   transform.Find ("lookAtMesh").GetComponent<Renderer> ().isVisible == true &&
		   Vector3.Distance (this.transform.Find ("lookAtMesh").transform.position, GameObject.Find ("J3").transform.position) < 100)
		{
			GUI.color = new Color(1, 1, 1, .8f);
			Vector3 screenPoint = NormalCamera.WorldToScreenPoint(gameObject.transform.position);
			
			// The marker is 60x60 pixels. Its x is the projected position shifted left by 15% of
			// the texture width, and its y is fixed at 60% of the screen height minus half the
			// texture height. With a 128x128 texture, screenPoint.x 500 and a 1080-pixel screen,
			// the rect starts at (480.8, 584).
			GUI.DrawTexture (new Rect (screenPoint.x - LockOnnn.width * 0.15f , Screen.height*0.6f - LockOnnn.height * 0.5f, 60, 60), LockOnnn);		
			GUI.color = Color.white;
		}
	}

    void AudioState()
    {
        if (audioState == "play")
        {
            this.transform.Find("lookAtMesh/gun").GetComponent<AudioSource>().Play();
            audioState = "wait";
        }
    }

    void CheckTargetStatus()
    {
        if (state != "die")
        {
            if (GameObject.Find("J3") != null)
            {
                // Refreshed every frame because removing any earlier entry shifts this drone's
                // position in the list.
                for (int i = 0; i < J3.GetEnemyList().Count; i++)
                {
                    if (J3.GetEnemyList()[i] == this.gameObject)
                    {
                        enemyTargetIndex = i;
                    }
                }
                float distance = Vector3.Distance(this.transform.position, GameObject.Find("J3").transform.position);

                // Beyond 120 units the drone leaves the list. At exactly 120 neither branch runs
                // and nothing changes.
                if (distance > 120)
                {
                    if (inTargetList)
                    {
                        DeleteFromJ3EnemyList();
                    }
                }
                else if (distance < 120)
                {
                    if (inTargetList == false)
                    {
                        if (this.GetComponent<Renderer>().isVisible == true)
                        {
                            AddToJ3EnemyList();
                        }
                        else
                        {
                            // When the drone is unlisted and unseen, the delete still runs, which
                            // re-applies J3's current target and destroys any cursor.
                            DeleteFromJ3EnemyList();
                        }
                    }
                    else if (inTargetList)
                    {
                        // Only the drone whose index equals J3's current target keeps a cursor;
                        // any other drone holding one drops it.
                        if (enemyTargetIndex == J3.GetCurrentTarget())
                        {
                            if (this.GetComponent<Renderer>().isVisible == true)
                            {
                                if (hasLockOn == false)
                                {
                                    MakeCursor();
                                }
                            }
                            else
                            {
                                DeleteFromJ3EnemyList();
                            }
                        }
                        else if (J3.GetCurrentTarget() != enemyTargetIndex && hasLockOn == true)
                        {
                            DestroyCursor();
                        }
                    }
                }
            }
        }
    }

    void DeleteFromJ3EnemyList()
    {
        J3.GetEnemyList().Remove(this.gameObject);
        J3.SetCurrentTarget(J3.GetCurrentTarget()); // keeps the current target inside the shorter list
        //optional:
        DestroyCursor();
        inTargetList = false;
    }

    void DestroyCursor()
    {
        Destroy(lockOnCursor);
        isTarget = false;
        hasLockOn = false;
    }

    void DestroyEyeBot()
    {
        // Either health below 1 or an earlier MissleDamage call leads into the death branch in the
        // same frame.
        if (health < 1)
        {
            state = "die";
        }
        if (state == "die")
        {
            Instantiate(explosion, transform.position, transform.rotation);
            DeleteFromJ3EnemyList();
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs.
            // ShootAtJ3 and CheckTargetStatus skip their work on "die", and IsCurrentTarget finds
            // both lock flags cleared.
            Destroy(gameObject);
            level.enemycount++;
        }
    }

    void Fire()
    {
        // Grows by six per second, fires once it passes 1, then restarts at 0. At 60 fps each
        // frame adds about 0.1, so a shot leaves about every 10 to 11 frames.
        fireRate += 1 * (Time.deltaTime * 6);
        if (fireRate > 1)
        {
            fireRate = 0;
            GameObject bul = Instantiate(bullet, transform.Find("bulletSpawn").transform.position, transform.Find("bulletSpawn").transform.rotation);
            // Retagged "bulletEnemy", so this class's OnTriggerEnter, which counts only "bullet"
            // tags, does not count these shots as hits.
            bul.tag = "bulletEnemy";
            bul.GetComponent<Bullet>().SetTarget(GameObject.Find("Bullettarget"));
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

    void IsCurrentTarget()
    {
        // Recreates the cursor when the drone is marked as target but has no cursor. MakeCursor
        // and DestroyCursor always set the two flags together.
        if (hasLockOn == false && isTarget == true)
        {
            MakeCursor();
        }
    }

    void MakeCursor()
    {
        //spawn lock-on sprite on enemy model
        lockOnCursor = Instantiate(lockOn, GameObject.FindWithTag("MainCamera").transform.position, GameObject.FindWithTag("MainCamera").transform.rotation);
        // The cursor is spawned at the main camera's pose and told to follow this drone.
        lockOnCursor.GetComponent<LockOnn>().SetTarget(this.gameObject);
        isTarget = true;
        hasLockOn = true;
    }


    public void MissleDamage()
    {
        // DestroyEyeBot acts on this state the next time Update runs.
        state = "die";
    }

    /// <summary>
    /// If this drone was J3's current target, the last non-null entry left in the list becomes the
    /// current target; otherwise the lock stays on the enemy the player had.
    /// </summary>
    void OnBecameInvisible()
    {
        // ElementAtOrDefault gives null when the index is outside the list. Example: with [A, B,
        // this, D] and target 1, locked is B. After removal the list is [A, B, D], the loop sets
        // 2, then B is found and the target goes back to 1. Had the target been 2 (this drone), it
        // ends on 2, which is now D.
        GameObject locked = J3.GetEnemyList().ElementAtOrDefault(J3.GetCurrentTarget());
        DeleteFromJ3EnemyList();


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

    void OnBecameVisible()
    {
        AddToJ3EnemyList();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "bullet")
        {
            this.transform.Find("lookAtMesh").GetComponent<AudioSource>().Play();
            health--;
        }
    }
    void PatrolArea()
    {
        if (state == "patrol")
        {
            GetComponent<Animation>().Play("idle");
            // Walking runs only while patrolling.
            GetComponent<CharterScript>().enabled = true;
        }
        else if (state == "shoot")
        {
            GetComponent<Animation>().Play("shoot");
			// Fire runs on every frame spent in "shoot".
			Fire();
            GetComponent<CharterScript>().enabled = false;

            if (GameObject.Find("J3") != null)
            {
                // Past 20 units the state goes back to "patrol", but ShootAtJ3 runs next in the
                // same Update. It sets "shoot" again while J3 is within 100 units and under 100
                // degrees off facing, so the drone keeps firing at those ranges.
                if (Vector3.Distance(this.gameObject.transform.position, GameObject.Find("J3").transform.position) > 20)
                {
                    state = "patrol";
                    GetComponent<CharterScript>().enabled = true;
                }
            }
        }
    }

    public void SetID(int id)
    {
        // Appends the id, so a drone named "X" that is given 3 becomes "X3".
        this.name = this.name + id.ToString();
        nodePath = id;
    }

    public int SetTargetIndex(int newIndex)
    {
        enemyTargetIndex = newIndex;
        return newIndex;
    }

    void ShootAtJ3()
    {
        if (state != "die")
        {
            if (GameObject.Find("J3") != null)
            {
                float distance = Vector3.Distance(this.gameObject.transform.position, GameObject.Find("J3").transform.position);

                if (distance < 100)
                {
                    GetComponent<CharterScript>().enabled = false; //stop walking
                    // Slerp with Time.deltaTime * 2 closes a share of the remaining angle each
                    // frame. At 50 fps that is 4% per frame, so the turn slows as the drone comes
                    // to face J3.
                    Quaternion rotation = Quaternion.LookRotation(theTarget.position - transform.position);
                    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2);
                    Vector3 forward = theTarget.position - transform.position;
                    // At 100 degrees or more the state is left as it was while the drone keeps
                    // turning.
                    if (Vector3.Angle(forward, transform.forward) < 100)
                        {
                            state = "shoot";
                            // A new gun sound is requested only when the current one has finished.
                            if (transform.Find ("lookAtMesh/gun").GetComponent<AudioSource> ().isPlaying == false) {
                                audioState = "play";
                            }
                        }
                }
                else if (distance > 100)
                {
                    state = "patrol";
                    GetComponent<CharterScript>().enabled = true;
                }
            }
            else
            {
                state = "patrol";
                GetComponent<CharterScript>().enabled = true;
            }
        }
    }

    void Start()
    {
        // The camera is found by the name "Main Camera" and the target by the tag "J3", while the
        // distance checks find J3 by name.
        NormalCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        theTarget = GameObject.FindWithTag("J3").transform;
    }

    void Update()
    {
        // Order matters: PatrolArea acts on the state left by the previous frame's ShootAtJ3, and
        // the cursor steps run after the list upkeep of this frame.
        DestroyEyeBot();
        PatrolArea();
        ShootAtJ3();
        AudioState();
        CheckTargetStatus();
        IsCurrentTarget();
    }
}
