using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A variant with a 40-unit list radius, a 30-unit firing range and 30-degree cone, and twin guns;
/// it does not turn toward the player.
/// </summary>
public class EyeBot3 : MonoBehaviour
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

    public EyeBot3()
	{
		this.theSpeed = 10f;
		this.health = 30;
		this.currentNode = 1;
		this.state = "idle";
        this.audioState = "ready";

    }

    // this gets gets called from OnBecameVisible();
    private void AddToJ3EnemyList() 
    {
		// Same append-then-scan as EyeBot2; the index is the last occurrence of this bot in the
		// list.
		J3.GetEnemyList().Add(base.gameObject);
		for (int i = 0; i < J3.GetEnemyList().Count; i++)
		{

			if (base.gameObject == J3.GetEnemyList()[i])
			{

				this.enemyTargetIndex = i;
            }
        }

        this.inTargetList = true;
	}
	
	private void AudioState()
	{
        // if this bot hasnt shot and the audio state is "play"
        if (this.audioState == "play")
        {
            base.transform.Find("lookAtMesh/gun").GetComponent<AudioSource>().Play();
            this.audioState = "wait";
        }
    }

    // condition for whether this bot is in the list or not. if it is then it checks the bot's target index
    private void CheckTargetStatus() 
    {
        if (this.state != "die" && GameObject.Find("J3") != null)
        {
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
           
            // This uses a 40-unit list radius, wider than the 30-unit firing range, so the bot can
            // be targeted before it shoots. At exactly 40 nothing changes.
            if (theDist > 40f)
            {

                if (this.inTargetList) 
                {                   
                    // Unlike EyeBot2, leaving the list does not re-enable movement here.
                    DeleteFromJ3EnemyList();
                }
            }
            else if (theDist < 40f)
            {
				
				if (!this.inTargetList)
				{
					
					if (base.GetComponent<Renderer>().isVisible)
					{

                        AddToJ3EnemyList();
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
								// Only the cursor is made here; movement is stopped in ShootAtJ3
								// instead.
								this.MakeCursor();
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
					}
              }
			}
		}
    }

    // deletes this bot from the list when called. first it destroys the lock on cursor then it calls the 
    // remove method to take it out of the list.
    private void DeleteFromJ3EnemyList() 
    {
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
		if (this.health < 1)
		{
			this.state = "die";
		}
		if (this.state == "die")
		{
			// Here the kill count is incremented after Destroy, which is deferred, so the ordering
			// has no effect within this frame.
			Instantiate(explosion, transform.position, transform.rotation);
			DeleteFromJ3EnemyList();
			Destroy(base.gameObject);
            level.enemycount++;
		}
	}

	private void Fire()
	{
		// About six volleys per second; each volley fires two bullets.
		this.fireRate += (1f * Time.deltaTime) * 6f;
		if (this.fireRate > 1f)
		{
			this.fireRate = 0f;
			// Both guns share one timer, so the right and left shots always leave together from
			// bulletSpawnR and bulletSpawnL.
			GameObject bulletGoR = Instantiate(this.bullet, base.transform.Find("bulletSpawnR").transform.position, base.transform.Find("bulletSpawnR").transform.rotation);
			bulletGoR.tag = "bulletEnemy";
			bulletGoR.GetComponent<Bullet>().SetTarget(GameObject.Find("Bullettarget"));
            GameObject bulletGoL = Instantiate(this.bullet, base.transform.Find("bulletSpawnL").transform.position, base.transform.Find("bulletSpawnL").transform.rotation);
            bulletGoL.tag = "bulletEnemy";
            bulletGoL.GetComponent<Bullet>().SetTarget(GameObject.Find("Bullettarget"));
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
		if (!this.hasLockOn && this.isTarget)
		{
			this.MakeCursor();
			// This uses GetComponent on this object, not a serialized reference.
			this.GetComponent<CharterScript>().enabled = false;
		}
	}

    // makes a new cursor for this bot and sets all nescessary booleans
    private void MakeCursor() 
    {
        this.lockOnCursor = Instantiate(this.lockOn, GameObject.FindWithTag("MainCamera").transform.position, GameObject.FindWithTag("MainCamera").transform.rotation);
        this.lockOnCursor.GetComponent<LockOnn>().SetTarget(base.gameObject);
        this.isTarget = true;
        this.hasLockOn = true;
    }
	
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
			this.GetComponent<CharterScript>().enabled = true;
		}
		else if (this.state == "shoot")
		{
			Fire();
			this.GetComponent<CharterScript>().enabled = false;
			if (GameObject.Find("J3") != null)
			{
				// Shooting stops at 20 units, but ShootAtJ3 switches back to "shoot" anywhere
				// under 30, so between 20 and 30 the state can flip every frame.
				if (Vector3.Distance(base.gameObject.transform.position, GameObject.Find("J3").transform.position) > 20f)
				{
					this.state = "patrol";
					this.GetComponent<CharterScript>().enabled = true;
				}
			}
		}
	}

    // sets this bot's routing id
	public void SetID(int id)
	{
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
                float theDistance = Vector3.Distance(base.gameObject.transform.position, GameObject.Find("J3").transform.position);

                // conditions for bot to start shooting at J3
                // same as above but with a distance limit to check for line of sight
                // if it has j3 in its sights it stops and shoots as well long as its a set distance
                if (theDistance < 30f)
                {                    
                    this.GetComponent<Animator>().enabled = false;
                    this.GetComponent<CharterScript>().enabled = false;

                    Quaternion theRotation = Quaternion.LookRotation(this.theTarget.position - base.transform.position);
                    base.transform.rotation = Quaternion.Slerp(base.transform.rotation, theRotation, Time.deltaTime * 2f);
                    Vector3 vectorToTarget = this.theTarget.position - base.transform.position;

                    // There is no line-of-sight or height check here, unlike EyeBot2.
                    if (Vector3.Angle(vectorToTarget, base.transform.forward) < 30f)
                    {              
                        this.state = "shoot";
                        // audio
                        if (!base.transform.Find("lookAtMesh/gun").GetComponent<AudioSource>().isPlaying)
                        {
                            this.audioState = "play";
                        }
                    }
                }
                else if (theDistance > 30f)
                {
                    this.state = "patrol";
                    this.GetComponent<Animator>().enabled = true;
                    this.GetComponent<CharterScript>().enabled = true;
                }
            }
            else 
            {
                this.state = "patrol";
                this.GetComponent<Animator>().enabled = true;
                this.GetComponent<CharterScript>().enabled = true;
            }
		}
	}

	private void Start()
	{
		// This throws if no object is tagged "J3" at start.
		this.theTarget = GameObject.FindWithTag("J3").transform;
    }

    // update starts
    private void Update() 
    {
        DestroyEyeBot();
        PatrolArea();
        ShootAtJ3();
        AudioState();

        CheckTargetStatus();
        IsCurrentTarget();
    }
}
