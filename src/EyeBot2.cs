using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enemy bot that joins J3's enemy list when within 20 units and on screen, shows a lock-on cursor
/// while it is the current target, and alternates between patrolling and shooting. State is kept as
/// strings: "idle", "patrol", "shoot", "die".
/// </summary>
public class EyeBot2 : MonoBehaviour 
{
	private string audioState;
	public GameObject bullet;
	private int currentNode;
	private float dist;

	public int enemyTargetIndex;
	
	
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

    public Animation prowler;
    public CharterScript script;
    public GameObject robot;

    public EyeBot2()
	{
		this.theSpeed = 2f;
		this.health = 30;
		this.currentNode = 1;
		this.state = "idle";
        this.audioState = "ready";

    }

    // this gets gets called from OnBecameVisible();
    private void AddToJ3EnemyList() 
    {
		// The bot is appended before the scan, so the loop always finds it and the index ends up
		// at its last occurrence if it was already listed.
		J3.GetEnemyList().Add(base.gameObject);
		for (int i = 0; i < J3.GetEnemyList().Count; i++)
		{

			if (base.gameObject == J3.GetEnemyList()[i])
			{

				this.enemyTargetIndex = i;
            }
        }

        // Set only after the add, so CheckTargetStatus does not add the same bot a second time on
        // the next frame.
        this.inTargetList = true;
	}
	
	private void AudioState()
	{
        // if this bot hasnt shot and the audio state is "play"
        if (this.audioState == "play")
        {
            // Runs once per "play" request and then moves to "wait", so the gun sound does not
            // restart every frame.
            base.transform.Find("lookAtMesh/gun").GetComponent<AudioSource>().Play();
            this.audioState = "wait";
        }
    }

    // condition for whether this bot is in the list or not. if it is then it checks the bot's target index
    private void CheckTargetStatus() 
    {
        // J3 is looked up by name each frame; when it is gone, none of the list or cursor logic
        // runs.
        if (this.state != "die" && GameObject.Find("J3") != null)
        {
            // The index is rescanned each frame because removals from the shared list shift the
            // positions of every bot after the removed one.
            for (int i = 0; i < J3.GetEnemyList().Count; i++)
            {

                if (J3.GetEnemyList()[i] == this.gameObject)
                {
                    this.enemyTargetIndex = i;
                }
            }

            // this monitors the distance form this bot and whether it has finished shooting.
            // if this bot has stopped shooting then it will only get added to target list
            // if is visable on the camera
            float theDist = Vector3.Distance(base.transform.position, GameObject.Find("J3").transform.position);
           
            // At exactly 20 units neither branch runs, so list membership stays unchanged for that
            // frame.
            if (theDist > 20f)
            {

                if (this.inTargetList) 
                {                   
                    DeleteFromJ3EnemyList();

                    // Leaving the list hands movement back to the patrol script and animation.
                    this.script.enabled = true;
                    this.prowler.enabled = true;
                }
            }
            else if (theDist < 20f)
            {
				
				if (!this.inTargetList)
				{
					
					if (base.GetComponent<Renderer>().isVisible)
					{
				
						// adds this bot to the list if its close
                        AddToJ3EnemyList();

                        // While it is listed near the player, the bot stops moving so it can be
                        // locked onto.
                        this.script.enabled = false;
                        this.prowler.enabled = false;
                    }
                    else
                    {
						// deletes this bot from the list if it is close but not visible on the screen
                        DeleteFromJ3EnemyList();
                    }
                }
                else if (this.inTargetList)
                {

                    // If bot is target it will not shoot and helps prevent bot from shooting before destroyed
                    if (this.enemyTargetIndex == J3.GetCurrentTarget())
					{
						
						if (base.GetComponent<Renderer>().isVisible)
						{
							if (!this.hasLockOn)
							{
								this.MakeCursor();
							    
                                // This disables the CharterScript found on this object or a
                                // parent, which may be a different instance from the one in the
                                // script field.
                                this.GetComponentInParent<CharterScript>().enabled = false;
                                this.prowler.enabled = false;

                            }
						}
						else
						{
							DeleteFromJ3EnemyList();
						}
					}
                    // if the bot is not the target and has a cursor on it it will lose it
					else if (J3.GetCurrentTarget() != this.enemyTargetIndex && this.hasLockOn)
					{
						DestroyCursor();
						//bot switches to cursor ai again
                        this.script.enabled = true;
                        this.prowler.enabled = true;
                    }
              }
			}
		}
    }

    // deletes this bot from the list when called. first it destroys the lock on cursor then it calls the 
    // remove method to take it out of the list.
    private void DeleteFromJ3EnemyList() 
    {
        // The cursor is destroyed here as well, so a bot that leaves the list never keeps an
        // orphaned cursor.
        J3.GetEnemyList().Remove(base.gameObject);
        J3.SetCurrentTarget(J3.GetCurrentTarget()); // keeps the current target inside the shorter list
        DestroyCursor();
        this.inTargetList = false;
    }

    // destroys the lock on cursor for this bot when called, and sets is target, and has lock on to false
    private void DestroyCursor() 
    {
        Destroy(this.lockOnCursor);

        this.isTarget = false;
        this.hasLockOn = false;
    }
	
	private void DestroyEyeBot()
	{
		// Health and missile hits both lead here; a missile skips the health check by setting
		// "die" directly.
		if (this.health < 1)
		{
			this.state = "die";
		}
		if (this.state == "die")
		{
            // Counted before Destroy, which takes effect at the end of the frame, so the rest of
            // this Update still runs with state "die".
            level.enemycount++;
            Instantiate(explosion, transform.position, transform.rotation);
			DeleteFromJ3EnemyList();
			Destroy(base.gameObject);

			Destroy(robot);

		}
	}

	private void Fire()
	{
		// It gains 6 per second and fires once it passes 1, so about one shot every 1/6 s (about 6
		// shots per second), depending on frame timing.
		this.fireRate += (1f * Time.deltaTime) * 6f;
		if (this.fireRate > 1f)
		{
			this.fireRate = 0f;
			// The bullet spawn point is found by child name "bulletSpawn", which must exist under
			// this object.
			GameObject bul = Instantiate(this.bullet, base.transform.Find("bulletSpawn").transform.position, base.transform.Find("bulletSpawn").transform.rotation);
			bul.tag = "bulletEnemy";
			bul.GetComponent<Bullet>().SetTarget(GameObject.Find("Bullettarget"));
		}
	}

    // retrieves this bot's target index
	public int GetTargetIndex()
	{
		return this.enemyTargetIndex;
	}

    // retrieves weither this bot has been added to the dynamic list or not
	public bool GetTargetList()
	{
		return this.inTargetList;
	}

    // if this bot is the current target it calls MakeCursor
	private void IsCurrentTarget()
	{
		// isTarget is cleared only by DestroyCursor, and that also clears hasLockOn, so this runs
		// only if isTarget is set while no cursor exists.
		if (!this.hasLockOn && this.isTarget)
		{
			this.MakeCursor();
			this.script.enabled = false;
            this.prowler.enabled = false;
        }
	}

    // makes a new cursor for this bot and sets all nescessary booleans
    private void MakeCursor() 
    {
        // The cursor is spawned at the main camera's pose; LockOnn is given this bot to follow.
        this.lockOnCursor = Instantiate(this.lockOn, GameObject.FindWithTag("MainCamera").transform.position, GameObject.FindWithTag("MainCamera").transform.rotation);
        this.lockOnCursor.GetComponent<LockOnn>().SetTarget(base.gameObject);
        this.isTarget = true;
        this.hasLockOn = true;
    }
	
	/// <summary>
	/// Any missile hit is fatal whatever the bot's health; destruction happens in the next
	/// DestroyEyeBot call.
	/// </summary>
	public void MissleDamage()
	{
        this.state = "die";
	}

    // when this bot is no longer visibile it checks to see if its the target, deletes it from the list and
    // destroys its cursor
    private void OnBecameInvisible() 
    {
        GameObject locked = J3.GetEnemyList().ElementAtOrDefault(J3.GetCurrentTarget());

        // deletes this bot from the list
        DeleteFromJ3EnemyList();

        // changes the enemy index number
        for (int i = 0; i < J3.GetEnemyList().Count; i++) 
        {
            // Every non-null entry overwrites the current target, so it ends up as the last index
            // in the list unless the lock is kept below.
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

    // when visible it calls the add method above
    private void OnBecameVisible() 
    {
        AddToJ3EnemyList();
    }

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "bullet")
		{
            base.transform.Find("lookAtMesh").GetComponent<AudioSource>().Play();
			this.health--;
		}
	}
	
	private void PatrolArea()
	{
		if (this.state == "patrol")
		{
            GetComponent<Animation>().Play("idle");

			script.enabled = true;
			prowler.enabled = true;
        }
		else if (this.state == "shoot")
		{
			GetComponent<Animation>().Play("shoot");
			Fire();
			script.enabled = false;
			prowler.enabled = false;

			if (GameObject.Find("J3") != null)
			{
				if (Vector3.Distance(base.gameObject.transform.position, GameObject.Find("J3").transform.position) > 20f)
				{
					this.state = "patrol";
					script.enabled = true;
					prowler.enabled = true;
				}
			}
		}
	}

    // sets this bot's routing id
	public void SetID(int id)
	{
		// The id is appended to the object name, so the name changes with each call.
		base.name += id.ToString();
		this.nodePath = id;
	}

    // sets the target index number when called
	public int SetTargetIndex(int newIndex)
	{
		this.enemyTargetIndex = newIndex;
		return newIndex;
	}

    // if j3 is the player it shoots at it as long as its a certain distance
	private void ShootAtJ3()
	{
		if (this.state != "die")
		{
            if (GameObject.Find("J3") != null) 
            {
                // The linecast must hit a collider named exactly "J3", so anything in between
                // blocks shooting.
                if (Physics.Linecast(base.transform.position, this.theTarget.transform.position, out hit) && hit.collider.gameObject.name == "J3")
                {
                    // The bot engages only when the player is below it.
                    if (this.theTarget.transform.position.y < base.transform.position.y)
                    {
                        // conditions for bot to start shooting at J3
                        // same as above but with a distance limit to check for line of sight
                        // if it has j3 in its sights it stops and shoots as well long as its a set distance
                        float theDistance = Vector3.Distance(base.gameObject.transform.position, GameObject.Find("J3").transform.position);

                        if (theDistance < 20f)
                        {
                            this.script.enabled = false;
							prowler.enabled = false;

                            // this rotations and angle is used for getting the bot turned and aiming a certain way. as well as the angle for how close the bot has 
                            // to be turned to be shooting inside the if statement
                            Quaternion theRotation = Quaternion.LookRotation(this.theTarget.position - base.transform.position);
                            // The bot turns a fraction of the way each frame at rate 2; it fires
                            // only once it is within 20 degrees.
                            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, theRotation, Time.deltaTime * 2f);
                            Vector3 vectorToTarget = this.theTarget.position - base.transform.position;

                            if (Vector3.Angle(vectorToTarget, base.transform.forward) < 20f)
                            {
                                this.state = "shoot";
                                // audio
                                if (!base.transform.Find("lookAtMesh/gun").GetComponent<AudioSource>().isPlaying)
                                {
                                    // Sound is requested only when the gun clip is idle, so
                                    // overlapping shots do not stack.
                                    this.audioState = "play";
                                }
                            }
                        }
                        else if (theDistance > 20f)
                        {
                            this.state = "patrol";

                            this.script.enabled = true;
                            prowler.enabled = true;
                        }
                    }
                    else
                    {
                        this.state = "patrol";
                    }
                }
                else
                {
                    this.state = "patrol";
                }
            }
            else 
            {
                this.state = "patrol";

                this.script.enabled = true;
                prowler.enabled = true;
            }
		}
	}

	private void Start()
	{
		// The player is found by tag "J3" once at start; an untagged player leaves theTarget
		// unset.
		this.theTarget = GameObject.FindWithTag("J3").transform;
    }

    // update starts
    private void Update() 
    {
        // Death is checked first, so a dying bot is removed from the list before the movement and
        // targeting steps run.
        DestroyEyeBot();
        PatrolArea();
        ShootAtJ3();
        AudioState();
        // Targeting runs after ShootAtJ3, so script and animation states set there can be
        // overridden in the same frame.
        CheckTargetStatus();
        IsCurrentTarget();
    }
}
