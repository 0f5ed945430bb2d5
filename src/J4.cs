/*
 * Drives a player mech as a Unity component. Each frame, Update checks for a win or loss, plays
 * footstep audio, fires the rifle and missiles, and cycles targets. It then clamps ammo, missiles
 * and health to their ranges, refreshes the UI text and health bar, and pauses the game to open a
 * reward offer when a resource runs low. The target index and enemy list live in J3's static
 * fields, so this class and J3 read and change the same selection. Pickups and enemy bullets
 * arrive through trigger events and change the counters, which the next Update clamps.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using ControlFreak2;
using UnityEngine.UI;
using UnityEngine.Advertisements; 


public class J4 : MonoBehaviour{

	private bool airborne;
	private int ammo = 1000; 
	private int ammoMax = 5000;
	private float bSpeed = 3;
	public GameObject bullet;
	public GameObject explosion;
	private float fireRate;
	private float fSpeed = 5; 
	private Vector3 defaultCamRot = new Vector3(0,0,0);
	private int health = 400;
	public Texture2D healthBar;
	private int healthMax = 1000;
	public GameObject missle;
	private int missleAmmo = 8;
	private int missleAmmoMax = 100;
	private float nextFireTime;
	private bool rotationOverride;
	private string state = "idle";
	private float vertRotate;
	private bool victory;
	public GameObject failedpanel;
	public GameObject[] AdsResult;
	public  static float bulletscount = 0;
	public Text remainingbullets;
	public  static float missilecount = 0;
	public Text remainingmissile;
	public Image healthimage;
	public GameObject adPannel;
	public GameObject ammoadpanel;
	public GameObject missileadpanel;
	public GameObject controls;
	private bool healthOffer = true;
	private bool ammoOffer = true;
	private bool missileOffer = true;
	private AudioSource[] allAudioSources;
	/// <summary>
	/// Reads and writes J3.currentTarget, so changing the target here changes it for J3 too.
	/// </summary>
	private static int currentTarget { get { return J3.currentTarget; } set { J3.currentTarget = value; } }
	/// <summary>
	/// Holds the list object J3.GetEnemyList returns, which is J3's own static list, so both
	/// classes see the same enemies in the same order; it is fetched once when this type
	/// initializes.
	/// </summary>
	private static List<GameObject> enemys = J3.GetEnemyList();

	// Use this for initialization
	void Start() { 
		health = 400;
		ammo = 1000;
		missleAmmo = 8;
		healthOffer = true;
		ammoOffer = true;
		missileOffer = true;
		CFScreen.lockCursor = true;
		// Starts with the jetpack flame hidden; ShowJetPackFlames then sets it every frame from
		// airborne.
		GameObject.Find ("particleJetpackPrefab").GetComponent<Renderer> ().enabled = false;
	}
	/// <summary>
	/// Ends the run: spawns the explosion at the player, shows the failure panel, silences every
	/// audio source, hides the controls and destroys this object.
	/// </summary>
	void DestroyJ3(){
		Instantiate (explosion, transform.position, transform.rotation);
		failedpanel.SetActive (true);
		StopAllAudio ();
		Cam.gameState = "gameOver";
		controls.SetActive (false);
		Destroy(gameObject);
	}

	//Fires Homing Missles
	void FireHomingMissles(){
		// Needs an enemy, a fresh right-button press, the current target within 15 units and some
		// missiles left. Each volley launches two missiles and costs 2, so the starting 8 gives
		// four volleys.
		if(enemys.Count > 0 && (CF2Input.GetMouseButtonDown(1)) && Vector3.Distance(transform.position, enemys[currentTarget].transform.position) < 15 && missleAmmo > 0) {
			missleAmmo = missleAmmo - 2;
			print(missleAmmo);
			GameObject missleL = Instantiate(missle, GameObject.Find("missleSpawnL").transform.position, GameObject.Find("missleSpawnL").transform.rotation);
			GameObject missleR = Instantiate(missle, GameObject.Find("missleSpawnR").transform.position, GameObject.Find("missleSpawnR").transform.rotation);
			missleL.GetComponent<Missle>().SetTarget(enemys[currentTarget]);
			missleR.GetComponent<Missle>().SetTarget(enemys[currentTarget]);
		}
	}

	//Fires the pulse rifle while the button is held
	void FirePulseRifle(){
		if(CF2Input.GetMouseButtonDown(0)){ 
		}

		if(CF2Input.GetMouseButton(0)){ 

			if(state == "idle"){
			}
			// fireRate grows by ten times the frame time while the button is held, so it passes 1
			// after a little over 0.1 s, giving about ten shots per second; it goes back to 0
			// after each shot.
			fireRate += 1 * (Time.deltaTime * 10);
			if(fireRate > 1 && ammo > 0){
				ammo--;

				// With an empty enemy list the shot still costs one round but spawns no bullet.
				if(enemys.Count > 0){
					GameObject b = Instantiate(bullet, GameObject.Find("j3BulletSpawn").transform.position, GameObject.Find("j3BulletSpawn").transform.rotation);
					b.tag = "bullet";
					// Only a target within 15 units whose lookAtMesh renderer is visible gets a
					// homing bullet; otherwise the bullet flies unguided.
					if(Vector3.Distance(transform.position, enemys[currentTarget].transform.position) < 15 && enemys[currentTarget].transform.Find("lookAtMesh").GetComponent<Renderer>().isVisible){
						b.GetComponent<playerBullet>().SetTarget(enemys[currentTarget]);
					}
				}

				fireRate = 0;
			}

		}else if(!CF2Input.GetMouseButtonDown(0)){

		}
	}

	//Getters and Setters
	public int GetAmmo(){
		return ammo;
	}

	public static int GetCurrentTarget(){
		return currentTarget;
	}
	public static List<GameObject> GetEnemyList(){
		return enemys;
	}

	public int GetHealth(){
		return health;
	}

	public int GetMissleAmmo(){
		return missleAmmo;
	}

	//Checks for collision to determine if the player is airborne
	void OnCollisionEnter(Collision other){
		if(other.gameObject.tag == "ground"){
			airborne = false;
			if(state == "run" && !gameObject.GetComponent<AudioSource>().isPlaying){ 
				gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
	//Checks for trigger events
	void OnTriggerEnter(Collider other){
		// Each pickup lowers its PowerUpMaker queue count by one, plays the pickup sound and adds
		// to a counter; the sums are not capped here but by RestrictValues on the next Update.
		if (other.tag == "powerUpHealth") {
			PowerUpMaker.healthQue = PowerUpMaker.healthQue-1;
			transform.Find ("j3EnemyLookPoint").GetComponent<AudioSource> ().Play ();
			health = health + 50; 
		}
		if (other.tag == "powerUpAmmo") {
			PowerUpMaker.ammoQue = PowerUpMaker.ammoQue-1;
			transform.Find("j3EnemyLookPoint").GetComponent<AudioSource>().Play(); 
			ammo = ammo + 100;
		}
		if (other.tag == "powerUpMissle") {
			PowerUpMaker.jetPackQue = PowerUpMaker.jetPackQue-1;
			transform.Find("j3EnemyLookPoint").GetComponent<AudioSource>().Play();
			missleAmmo = missleAmmo + 4;
		}
		// Each enemy bullet that enters the trigger costs 1 health.
		if (other.tag == "bulletEnemy") {
			health = health - 1;
		}
	}

	/// <summary>
	/// Clamps a counter in place to the range 0 to newLimit, e.g. ammo 5100 with limit 5000 becomes
	/// 5000 and -3 becomes 0.
	/// </summary>
	void RestrictValues(ref int newValue, int newLimit){
		if(newValue > newLimit){
			newValue = newLimit;
		}else if(newValue < 0){
			newValue = 0;
		}
	}

	/// <summary>
	/// F steps to the next enemy index and wraps to 0 past the last one; with an empty list the
	/// index also falls back to 0.
	/// </summary>
	void SelectTarget(){
		if(CF2Input.GetKeyDown(KeyCode.F)){
			currentTarget++;

			if(currentTarget > enemys.Count -1){
				currentTarget = 0;
			}
		}
	}

	/// <summary>
	/// Clamps the requested index to the list, e.g. 7 with three enemies becomes 2; with an empty
	/// list the upper clamp gives -1, which the lower clamp turns into 0.
	/// </summary>
	public static void SetCurrentTarget(int newTarget){
		currentTarget = newTarget;
		if(currentTarget > (enemys.Count - 1)){
			currentTarget = (enemys.Count - 1);
		}
		if(currentTarget < 0){
			currentTarget = 0;
		}
	}

	/// <summary>
	/// Shows or hides the four jetpack particle renderers, looked up by name every frame, to match
	/// airborne.
	/// </summary>
	void ShowJetPackFlames(){
		if(airborne){
			GameObject.Find("particleJetpackPrefab").GetComponent<Renderer>().enabled = true;
			GameObject.Find ("particleJetpack2").GetComponent<Renderer>().enabled = true;
			GameObject.Find ("particleJetpackSmoke2").GetComponent<Renderer>().enabled = true;
			GameObject.Find ("particleJetpackSmoke").GetComponent<Renderer>().enabled = true;
		}else if(!airborne){
			GameObject.Find ("particleJetpackPrefab").GetComponent<Renderer>().enabled = false;
			GameObject.Find ("particleJetpack2").GetComponent<Renderer>().enabled = false;
			GameObject.Find ("particleJetpackSmoke2").GetComponent<Renderer>().enabled = false;
			GameObject.Find ("particleJetpackSmoke").GetComponent<Renderer>().enabled = false;
		}
	}

	//Plays pulse rifle audio
	void Sound(){ 
		if(CF2Input.GetMouseButtonDown(0)){
			GameObject.Find("AlienPulseRifle").GetComponent<AudioSource>().Play();
		}else if(CF2Input.GetMouseButtonUp(0)){
			GameObject.Find("AlienPulseRifle").GetComponent<AudioSource>().Stop();
		}
	}

	//Plays stompy stompy audio
	void Stomp(){
		// Any movement key press starts the footstep sound, a release stops it, and being airborne
		// also stops it.
		if(CF2Input.GetKeyDown(KeyCode.W) || CF2Input.GetKeyDown(KeyCode.S) || CF2Input.GetKeyDown(KeyCode.A) || CF2Input.GetKeyDown(KeyCode.D)){
			GetComponent<AudioSource>().Play();
		}else if(CF2Input.GetKeyUp(KeyCode.W) || CF2Input.GetKeyUp(KeyCode.S) || CF2Input.GetKeyUp(KeyCode.A) || CF2Input.GetKeyUp(KeyCode.D)){
			GetComponent<AudioSource>().Stop();
		}else if(airborne){
			GetComponent<AudioSource>().Stop();
		}
	}

	// Update is called once per frame
	void Update () {
		WinCondition ();
		Stomp ();
		FirePulseRifle ();
		FireHomingMissles ();
		ShowJetPackFlames ();
		SelectTarget ();
		// The clamps run after firing, targeting and pickups, so values pushed out of range are
		// pulled back before the UI reads them.
		RestrictValues (ref ammo, ammoMax);
		RestrictValues (ref missleAmmo, missleAmmoMax);
		RestrictValues (ref health, healthMax);
		if(CF2Input.GetKeyDown(KeyCode.Escape) && Cam.gameState == "mainMenu"){
			Application.Quit();
		}
		if (ammo >= 0) {
			// Shows ammo minus bulletscount, e.g. 1000 rounds with a count of 0 shows 1000.
			remainingbullets.text = (ammo - bulletscount).ToString ();
		}
		if(ammo == bulletscount){ 
		}
		if(missleAmmo >= 0){
			remainingmissile.text = (missleAmmo - missilecount).ToString ();
		}
		if(missleAmmo == missilecount){
		} 
		// Health maps to a bar fill of 0.005 per point: 200 or more fills it, and 50 gives 0.25,
		// the level that opens the health offer.
		healthimage.fillAmount = (float)(0.005 * health);
		// Each offer pauses the game and clears its flag, so it opens once until the matching
		// WatchAd method sets the flag again.
		if (healthimage.fillAmount <= 0.25 && healthOffer == true) {
			Time.timeScale = 0;		//Time stop
			adPannel.SetActive (true);
			healthOffer = false;
		}
		if (ammo <= 10 && ammoOffer == true) { 
			Time.timeScale = 0;
			ammoadpanel.SetActive (true);
			ammoOffer= false;
		}
		// The missile offer opens at 4 or fewer missiles, which is after two volleys from the
		// starting 8.
		if (missleAmmo <= 4 && missileOffer == true) {
			Time.timeScale = 0;
			missileadpanel.SetActive (true);
			missileOffer = false;
		}
	}

	void WinCondition(){
		// Runs every frame: health below 1 ends the run, no object named eyeBot or SentryGun left
		// means victory, and anything else sets the state back to play.
		if (health < 1) {
			Cam.gameState = "gameOver";
			DestroyJ3();
			CFScreen.lockCursor = false;
		}else if (GameObject.Find ("eyeBot") == null && GameObject.Find ("SentryGun") == null) {
			Cam.gameState = "victory";
			CFScreen.lockCursor = false;
		} else {
			Cam.gameState = "play";
		}

		if (Cam.gameState == "victory" && state == "run") {
			state = "idle";
		}
	}

	//Grants the reward once the player has watched an ad.
	public void WatchAdforHealth(){
		// Without network access only the failure result AdsResult[0] is shown; switching it off
		// then on activates it again even if it was already active.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			AdsResult [0].SetActive (false);
			AdsResult [0].SetActive (true);
		} else {
			// The reward goes in before the next clamp. Setting healthOffer back to true lets the
			// low-health offer open again.
			health = (health + 150);
			healthOffer = true;
			AdsResult [2].SetActive (false);
			AdsResult [2].SetActive (true);
		}
	}
	/// <summary>
	/// Adds 150 rounds and re-arms the ammo offer; e.g. 5 rounds become 155, above the 10-round
	/// threshold, so the offer does not reopen at once.
	/// </summary>
	public void WatchAdForBullets(){
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			AdsResult [0].SetActive (false);
			AdsResult [0].SetActive (true);
		} else {
			ammo =(ammo + 150);
			ammoOffer= true;
			AdsResult [2].SetActive (false);
			AdsResult [2].SetActive (true);
		}
	}
	/// <summary>
	/// Adds 6 missiles and re-arms the offer; e.g. 2 missiles become 8, above the 4-missile
	/// threshold.
	/// </summary>
	public void WatchAdForMissiles(){
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			AdsResult [0].SetActive (false);
			AdsResult [0].SetActive (true);
		} else {
			missleAmmo =(missleAmmo + 6);
			print(missleAmmo);
			missileOffer= true;
			AdsResult [2].SetActive (false);
			AdsResult [2].SetActive (true);
		}
	}

	/// <summary>
	/// Restores normal time after an offer panel froze it with timeScale 0.
	/// </summary>
	public void ok(){
		Time.timeScale = 1;
	}
	/// <summary>
	/// Finds every AudioSource in the loaded scenes and stops each one.
	/// </summary>
	public void StopAllAudio(){
		allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource audioS in allAudioSources) {
			audioS.Stop();
		}
	}
}
