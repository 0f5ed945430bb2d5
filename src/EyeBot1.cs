/*
 * Drone variant with EyeBot's list, cursor and death handling, but it draws no marker and never
 * toggles walking. It joins J3's target list only within 50 units. It shoots only when a line cast
 * reaches J3 first, J3 is below it, closer than 40 units and under 40 degrees off its facing. A
 * failed check sends it to "patrol". Update runs the same ordered steps, so the state ShootAtJ3
 * sets is acted on by PatrolArea on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EyeBot1 : MonoBehaviour
{
    public GameObject bullet;
    int currentNode = 1;
    float dist;
    public int enemyTargetIndex;
    public GameObject explosion;
    float fireRate;
    bool hasLockOn;
    /// <summary>
    /// Lowered by one per "bullet" trigger hit; the thirtieth hit brings it below 1 and the drone
    /// dies.
    /// </summary>
    int health = 30;
    int id;
    bool inTargetList;
    bool isTarget;
    public GameObject lockOn;
    GameObject lockOnCursor;
    int nodePath;
    string state = "idle";
    RaycastHit hit = new RaycastHit();
    string audioState = "ready";
    float theSpeed = 2.0f; //the speed of the enemy
    public Transform theTarget; //the enemy's target

    void AddToJ3EnemyList()
    {
        // Appends, then records the last index where this object appears, which matters if
        // OnBecameVisible has added it twice.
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
                // Re-scanned each frame, since removing any earlier entry shifts this drone's
                // index.
                for (int i = 0; i < J3.GetEnemyList().Count; i++)
                {
                    if (J3.GetEnemyList()[i] == this.gameObject)
                    {
                        enemyTargetIndex = i;
                    }
                }
                float distance = Vector3.Distance(this.transform.position, GameObject.Find("J3").transform.position);

                // The targeting range here is 50 units; at exactly 50 neither branch runs.
                if (distance > 50)
                {
                    if (inTargetList)
                    {
                        DeleteFromJ3EnemyList();
                    }
                }
                else if (distance < 50)
                {
                    if (inTargetList == false)
                    {
                        if (this.GetComponent<Renderer>().isVisible == true)
                        {
                            AddToJ3EnemyList();
                        }
                        else
                        {
                            // The delete also re-applies J3's current target and clears any
                            // cursor.
                            DeleteFromJ3EnemyList();
                        }
                    }
                    else if (inTargetList)
                    {
                        if (enemyTargetIndex == J3.GetCurrentTarget())
                        {
                            if (this.GetComponent<Renderer>().isVisible == true)
                            {
                                // Like EyeBot, this variant creates its own cursor as soon as it
                                // becomes the visible current target.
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
        if (health < 1)
        {
            state = "die";
        }
        if (state == "die")
        {
            Instantiate(explosion, transform.position, transform.rotation);
            // The rest of this Update still runs before Destroy takes effect; the "die" checks in
            // ShootAtJ3 and CheckTargetStatus keep those steps idle.
            DeleteFromJ3EnemyList();
            Destroy(gameObject);
            level.enemycount++;
        }
    }

    void Fire()
    {
        // At 60 fps about 0.1 is added per frame, so a shot leaves about every 10 to 11 frames
        // while in "shoot".
        fireRate += 1 * (Time.deltaTime * 6);
        if (fireRate > 1)
        {
            fireRate = 0;
            GameObject bul = Instantiate(bullet, transform.Find("bulletSpawn").transform.position, transform.Find("bulletSpawn").transform.rotation);
            // The "bulletEnemy" tag keeps these shots from matching the "bullet" check in
            // OnTriggerEnter.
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
        // Rebuilds a cursor only if the drone is marked as target without one.
        if (hasLockOn == false && isTarget == true)
        {
            MakeCursor();
        }
    }

    void MakeCursor()
    {
        //spawn lock-on sprite on enemy model
        lockOnCursor = Instantiate(lockOn, GameObject.FindWithTag("MainCamera").transform.position, GameObject.FindWithTag("MainCamera").transform.rotation);
        // The cursor starts at the main camera's pose and follows this drone.
        lockOnCursor.GetComponent<LockOnn>().SetTarget(this.gameObject);
        isTarget = true;
        hasLockOn = true;
    }


    public void MissleDamage()
    {
        // Acted on by DestroyEyeBot the next time Update runs.
        state = "die";
    }

    /// <summary>
    /// If this drone was J3's current target, picks the last non-null entry left in the list;
    /// otherwise the lock stays on the enemy the player had.
    /// </summary>
    void OnBecameInvisible()
    {
        // Example: with [A, this, C] and target 2, locked is C. After removal the list is [A, C],
        // the loop sets 1, and C's index 1 is kept. With target 1 (this drone), the result is 1,
        // now C.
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
        // Adds without checking, so a drone already listed by CheckTargetStatus can appear twice.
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
            // This variant has no walking to switch on; patrol only plays the idle animation.
            GetComponent<Animation>().Play("idle");
        }
        else if (state == "shoot")
        {
            GetComponent<Animation>().Play("shoot");
			Fire();
            if (GameObject.Find("J3") != null)
            {
                // Reverts beyond 20 units, but ShootAtJ3 runs next and sets "shoot" again while
                // all its checks pass, so the drone keeps firing between 20 and 40 units.
                if (Vector3.Distance(this.gameObject.transform.position, GameObject.Find("J3").transform.position) > 20)
                {
                    state = "patrol";
                }
            }
        }
    }

    public void SetID(int id)
    {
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
                // When the line cast hits nothing there is no else branch, so the state stays as
                // it was.
                if (Physics.Linecast(transform.position, theTarget.transform.position, out hit))
                {
                    // Any collider between the drone and J3 is hit first and sends the drone back
                    // to patrol.
                    if (hit.collider.gameObject.name == "J3")
                    {
                        // J3 must be lower than the drone before range and facing are checked.
                        if (theTarget.transform.position.y < this.transform.position.y)
                        {
                            float distance = Vector3.Distance(this.gameObject.transform.position, GameObject.Find("J3").transform.position);

                            if (distance < 40)
                            {
                                Quaternion rotation = Quaternion.LookRotation(theTarget.position - transform.position);
                                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2);
                                Vector3 forward = theTarget.position - transform.position;
                                // The firing cone here is 40 degrees, narrower than EyeBot's 100.
                                if (Vector3.Angle(forward, transform.forward) < 40)
                                {
                                    state = "shoot";
                                    if (transform.Find("lookAtMesh/gun").GetComponent<AudioSource>().isPlaying == false)
                                    {
                                        audioState = "play";
                                    }
                                }
                            }
                            else if (distance > 40)
                            {
                                state = "patrol";
                            }
                        }
                        else
                        {
                            state = "patrol";
                        }
                    }
                    else
                    {
                        state = "patrol";
                    }
                }
            }
            else
            {
                state = "patrol";
            }
        }
    }

    void Start()
    {
        // Only the target is looked up here; the distance checks find J3 by name each frame.
        theTarget = GameObject.FindWithTag("J3").transform;
    }

    void Update()
    {
        // Same order as EyeBot: the death check comes first, and PatrolArea runs before ShootAtJ3
        // picks the next state.
        DestroyEyeBot();
        PatrolArea();
        ShootAtJ3();
        AudioState();
        CheckTargetStatus();
        IsCurrentTarget();
    }
}
