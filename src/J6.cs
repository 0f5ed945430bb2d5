using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Player controller with the same flow as J5. The enemy list and target index are J3's, which
/// the enemies fill.
/// </summary>
public class J6 : MonoBehaviour
{
  //gameplay variables
  //a list of all enemys
  private static List<GameObject> enemys = J3.GetEnemyList();

  //log of the current target
  private static int currentTarget { get { return J3.currentTarget; } set { J3.currentTarget = value; } }

private	int ammo = 1000;//starting ammo
private	int ammoMax = 5000;//max ammo
private	float bSpeed = 3;//the speed of bullets
private	Vector3 defaultCamRot = new Vector3(0,0,0);
private	float fSpeed = 5;//the speed of firing
private	int health = 400;//strating health, when it hits 0 the game is over
private	int healthMax = 1000;//max health
private	int missleAmmo = 8;//starting missle ammo
private	int missleAmmoMax = 100;//max missile ammo
private	string state = "idle";//statemachine: idle,run,Jump
private	bool airborne = false;//grounded or not

private	float vertRotate;//dirty fix for extra vertical camera rotation
private	bool rotationOverride; // used to stop the rotation when the actor is having their flight controls changed

  public GameObject[] AdsResult;
  //gameplay objects
  public GameObject bullet;//bullet prefab
  public GameObject explosion;//destruction effect prefab
  public GameObject missle;//missle prefab
  private float nextFireTime;
  public GameObject failedpanel;
  private bool victory;

  private float fireRate = 0f;
  //health Stuff
  public Texture2D healthBar;

  //OTHER//
  public static float bulletscount;
  public Text remainingbullets;
  public static float missilecount;
  public Text remainingmissile;
  
	public Image healthimage;
	public GameObject adPannel;
  public GameObject ammoadpanel;
  public GameObject missileadpanel;
  public GameObject controls;
  bool healthOffer, ammoOffer, missileOffer;
  private AudioSource[] allAudioSources;
	//*************************************
	void Start()
	{
		//prestart
		health = 400;//set health to default
		ammo = 1000;//set ammo to default
		missleAmmo = 6;
		healthOffer = true;
		ammoOffer = true;
		missileOffer = true;
		ControlFreak2.CFScreen.lockCursor = true;//lock cursor
		GameObject.Find("particleJetpackPrefab").GetComponent<Renderer>().enabled = false;	//make sure all flames are hiden at the start			
	}		

	//*************************************
	void Update()
	{
		// Order matters. The lose check may destroy this object, and clamping runs after firing
		// and before the HUD update.
		WinCondition();
		Stomp();
		FirePulseRifle();
		FireHomingMissles();
		ShowJetPackFlames();
		
		
		SelectTarget();//manual targeting for targeting system
		RestrictValues(ref ammo, ammoMax);//keeps ammo within bounds
		RestrictValues(ref missleAmmo, missleAmmoMax);//keeps ammo within bounds
		RestrictValues(ref health, healthMax);//keeps health within bounds
		
		if(ControlFreak2.CF2Input.GetKeyDown(KeyCode.Escape) && Cam.gameState == "mainMenu")
			
		{
			Application.Quit();	
		}
	
		
		if(ammo >= 0)
		{	
			remainingbullets.text = (ammo - bulletscount).ToString();
		}
		if(ammo == bulletscount)
		{
		}
		
		if(missleAmmo >= 0)
		{	
			remainingmissile.text = (missleAmmo - missilecount).ToString();
		}
		if(missleAmmo == missilecount)
		{
		}
			
		// 200 health gives a full bar, and 50 health gives 0.25, which triggers the health offer.
		healthimage.fillAmount = (float)(0.005 * health);
		if (healthimage.fillAmount <= 0.25 && healthOffer == true){
		    // Stays paused until ok() sets timeScale back to 1.
		    Time.timeScale = 0;
			adPannel.SetActive(true);
			healthOffer = false;
		}
	    // Each offer shows once until its WatchAd handler sets the flag again.
	    if (ammo <= 10 && ammoOffer == true){
		    Time.timeScale = 0;
			ammoadpanel.SetActive(true);
			ammoOffer = false;
		}
        if (missleAmmo <= 4 && missileOffer == true){
		    Time.timeScale = 0;
			missileadpanel.SetActive(true);
			missileOffer = false;
		}
	}
		void WinCondition()
	{
		if(health < 1)//YOU LOSE
		{
			Cam.gameState= "gameOver";
			DestroyJ3();




			// Still runs this frame because Destroy is deferred to the end of the frame.
			ControlFreak2.CFScreen.lockCursor = false; // release cursor so player can use menu
		}
		else if(GameObject.Find("eyeBot") == null && GameObject.Find("SentryGun") == null)//if W dissapears
		{
			Cam.gameState = "victory";
			ControlFreak2.CFScreen.lockCursor = false;
		}
		else
		{
			Cam.gameState = "play";
		}
		if(Cam.gameState == "victory" && state == "run")//if game is won then turn idle
		{
			state = "idle";
		}
	}


	//*************************************
	void DestroyJ3()//died
	{
		Instantiate(explosion, transform.position, transform.rotation);//instantiate detrution prefab
		failedpanel.SetActive(true);
		StopAllAudio();
		Cam.gameState = "gameOver";
		controls.SetActive(false);
		Destroy(gameObject);//remove self.destroyed
		

	}


	//*************************************
	public int GetAmmo()
	{
		return ammo;
	}
	//*************************************
	public static int GetCurrentTarget()
	{
		return currentTarget;
	}
	//*************************************
	
		//*************************************
	public static List<GameObject> GetEnemyList()
	{
		return enemys;
	}
	//*************************************
	public int GetHealth()
	{
		return health;
	}
	//*************************************
	public int GetMissleAmmo()
	{
		return missleAmmo;
	}

	
	//***********************************
	void FireHomingMissles()
	{
		if(enemys.Count > 0)
		{
			if(ControlFreak2.CF2Input.GetMouseButtonDown(1))//to assist with testing on non-joystick based devices
			{
				if(Vector3.Distance(transform.position, enemys[currentTarget].transform.position) < 15)//if target is within firing range
				{	
					// Each volley costs 2, so a count of 1 drops to -1 and is clamped to 0 later
					// in Update.
					if(missleAmmo > 0)
					{
						missleAmmo -= 2;	//subtract 2 ammo as two missiles were fired
						GameObject tMissle = Instantiate(missle, GameObject.Find("missleSpawnL").transform.position, GameObject.Find("missleSpawnL").transform.rotation);
						GameObject tMissleR = Instantiate(missle, GameObject.Find("missleSpawnR").transform.position, GameObject.Find("missleSpawnR").transform.rotation);
						tMissle.GetComponent<Missle>().SetTarget(enemys[currentTarget]);
						tMissleR.GetComponent<Missle>().SetTarget(enemys[currentTarget]);
					}
				}
			}
		}
	}

	//***********************************
	void FirePulseRifle()
	{
		if(ControlFreak2.CF2Input.GetMouseButtonDown(0))
		{
		}
		
		if(ControlFreak2.CF2Input.GetMouseButton(0))//to assist with testing on non-joystick based devices
		{
			if(state == "idle")
			{
			}

				
				
			// Reaches 1 after about 0.1 s of holding, whatever the frame rate.
			fireRate += 1* (Time.deltaTime * 10);//increment as a frame based event
			
			if(fireRate > 1 && ammo > 0)//if the fire rate timeer is over 1 and is not out of ammo
			{
				ammo --;	//subtract 1 ammo as a bullet was fired
				if(enemys.Count > 0)
				{
					GameObject tBullet = Instantiate(bullet, GameObject.Find("j3BulletSpawn").transform.position, GameObject.Find("j3BulletSpawn").transform.rotation);					
					tBullet.tag = "bullet";
					// Homing is set only for a target within 15 units whose lookAtMesh is
					// currently being rendered.
					if(Vector3.Distance(transform.position, enemys[currentTarget].transform.position) < 15 && enemys[currentTarget].transform.Find("lookAtMesh").GetComponent<Renderer>().isVisible) //if target is within firing range
						{
							tBullet.GetComponent<playerBullet>().SetTarget(enemys[currentTarget]);
						}
				}
				fireRate = 0;//reset the timer
			}
		}
		else if(!ControlFreak2.CF2Input.GetMouseButtonDown(0))
		{
		}
			
	}

	//*************************************
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "ground")//if grounded
		{
			airborne = false;
			if(state == "run" && GetComponent<AudioSource>().isPlaying == false)
			{
				GetComponent<AudioSource>().Play();	
			}
		}
	}

	//*************************************
	void OnTriggerEnter (Collider other)//if a power up or an enemy bullet is touched
	{
		// Pickups are separate ifs. Overflow past the max is clamped in the next Update.
		if(other.tag == "powerUpHealth")
		{
			PowerUpMaker.healthQue --;	//subtract from que			
			transform.Find("j3EnemyLookPoint").GetComponent<AudioSource>().Play();//play redtected sound				
			health += 50;//add to health
		}		
		if(other.tag == "powerUpAmmo")
		{
			PowerUpMaker.ammoQue --;	//subtract from que			
			transform.Find("j3EnemyLookPoint").GetComponent<AudioSource>().Play();//play redtected sound				
			ammo += 100;//add to ammo

		}
		if(other.tag == "powerUpMissle")
		{
			PowerUpMaker.jetPackQue --;	//subtract from que			
			transform.Find("j3EnemyLookPoint").GetComponent<AudioSource>().Play();//play redtected sound				
			missleAmmo += 4;//add to ammo
		}
		if(other.tag == "bulletEnemy")
		{
			
			health --;
		}
	}
	

	//***********************************
	void RestrictValues(ref int newValue, int newLimit)
	{
		if(newValue > newLimit)
		{
			newValue = newLimit;
		}
		else if(newValue < 0)
		{
			newValue = 0;
		}
	}

	//*************************************
	void SelectTarget()
	{
		// j3 manual target selector
		if(ControlFreak2.CF2Input.GetKeyDown(KeyCode.F))
		{
			currentTarget += 1;
			// Wraps back to 0 after the last enemy, and stays at 0 when the list is empty.
			if(currentTarget > enemys.Count - 1)
			{
				currentTarget = 0;
			}
		}
		
	}



	//*************************************
	public static void SetCurrentTarget(int newTarget)
	{
		// Clamps the index to the last enemy, and to 0 when the list is empty.
		currentTarget = newTarget;
		if(currentTarget > enemys.Count - 1)
		{
			currentTarget = enemys.Count - 1;
		}
		if(currentTarget < 0)
		{
			currentTarget = 0;
		}
    }
	
	void ShowJetPackFlames()
	{
		if(airborne)
		{
			GameObject.Find("particleJetpackPrefab").GetComponent<Renderer>().enabled = true;				
			GameObject.Find("particleJetpack2").GetComponent<Renderer>().enabled = true;	
			GameObject.Find("particleJetpackSmoke2").GetComponent<Renderer>().enabled = true;
			GameObject.Find("particleJetpackSmoke").GetComponent<Renderer>().enabled = true;

		}
		else if(!airborne)
		{
			GameObject.Find("particleJetpackPrefab").GetComponent<Renderer>().enabled = false;				
			GameObject.Find("particleJetpack2").GetComponent<Renderer>().enabled = false;
			GameObject.Find("particleJetpackSmoke2").GetComponent<Renderer>().enabled = false;
			GameObject.Find("particleJetpackSmoke").GetComponent<Renderer>().enabled = false;
			
		}
		 
	}
	
	void Sound()
	{
		
		if (ControlFreak2.CF2Input.GetMouseButtonDown(0)) {
			
			GameObject.Find("AlienPulseRifle").GetComponent<AudioSource>().Play();
			
		} else if (ControlFreak2.CF2Input.GetMouseButtonUp(0)) {
			
			GameObject.Find("AlienPulseRifle").GetComponent<AudioSource>().Stop();
			
		}
		
	}

	//*************************************
	void Stomp()
	{	
		//rpg style walking noise	
		if(ControlFreak2.CF2Input.GetKeyDown(KeyCode.W) || ControlFreak2.CF2Input.GetKeyDown(KeyCode.S) || ControlFreak2.CF2Input.GetKeyDown(KeyCode.A) || ControlFreak2.CF2Input.GetKeyDown(KeyCode.D))//start walk audio
		{
			GetComponent<AudioSource>().Play();//play audio in intervals so it is not a constant noise	
		}
		else if(ControlFreak2.CF2Input.GetKeyUp(KeyCode.W) || ControlFreak2.CF2Input.GetKeyUp(KeyCode.S) || ControlFreak2.CF2Input.GetKeyUp(KeyCode.A) || ControlFreak2.CF2Input.GetKeyUp(KeyCode.D))//stop walk aidio
		{
			GetComponent<AudioSource>().Stop();	
		}
		else if(airborne)
		{
			GetComponent<AudioSource>().Stop();	
		}
		

	}

	//*************************************
	public void WatchAdforHealth()
    {	
		// No network shows AdsResult[0]. Otherwise the reward is granted, the flag is set again
		// and AdsResult[2] is shown.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
	   
// The off-then-on toggle restarts the object's OnEnable even if it was already shown.
AdsResult[0].SetActive(false);
AdsResult[0].SetActive(true);
		} else {
			health = health + 150;
			healthOffer = true;
	AdsResult[2].SetActive(false);
    AdsResult[2].SetActive(true);
		}
	}
		//*************************************
	public void WatchAdForBullets()
	{
		   
		   if (Application.internetReachability == NetworkReachability.NotReachable) {
	   
AdsResult[0].SetActive(false);
AdsResult[0].SetActive(true);
		} else {
			ammo = ammo + 150;
			ammoOffer = true; 
	AdsResult[2].SetActive(false);
    AdsResult[2].SetActive(true);
		}
	}
		//*************************************
	public void WatchAdForMissiles()
	{
		 if (Application.internetReachability == NetworkReachability.NotReachable) {
	   
AdsResult[0].SetActive(false);
AdsResult[0].SetActive(true);
		} else {
			missleAmmo = missleAmmo + 6;
			print(missleAmmo);
			missileOffer = true;
	AdsResult[2].SetActive(false);
    AdsResult[2].SetActive(true);	}
	}
	public void ok(){       Time.timeScale = 1;}

public void StopAllAudio()
    {
        // Only active AudioSources are found and stopped.
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
 
        foreach (AudioSource audioS in allAudioSources)
        {
            audioS.Stop();
        }
    }

}
