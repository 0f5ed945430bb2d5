/*
 * Main player mech component. Each frame, Update resolves a win or loss, plays footsteps, fires
 * the rifle (ejecting shell casings) and missiles, and cycles targets. It then clamps resources,
 * updates the UI text and health bar, and pauses the game to open a reward offer when health, ammo
 * or missiles run low. Counters, offer flags, gameOver, crosshairOn, the target index and the
 * enemy list are static, so they are shared beyond this instance, and J4 uses the same target and
 * list. Losing destroys the player, freezes time and requests ads through ADManager, and OnGUI
 * draws a centre crosshair whenever crosshairOn is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ControlFreak2;
using UnityEngine.UI;

public class J3 : MonoBehaviour{



	private bool airborne;
	public static int ammo;
	private int ammoMax = 5000;
	private float bSpeed = 3;
	public GameObject bullet;
	public GameObject explosion;
	private float fireRate;
	private float fSpeed = 5; 
	private Vector3 defaultCamRot = new Vector3(0,0,0);
	public static int health;
	public Texture2D healthBar;
	private int healthMax = 1000;
	public GameObject healthbar;
	public GameObject missle;
	public static int missleAmmo;
	private int missleAmmoMax = 100;
    public Camera NormalCamera;
	private float nextFireTime;
	public Texture2D LockOnnn;
	public Texture2D CrosshairImg;
	private bool rotationOverride;
	private string state = "idle";
	private float vertRotate;
	private bool victory;
	public GameObject failedpanel;
	public GameObject lokoon;
	public  static float bulletscount = 0;
	public Text remainingbullets;
	public  static float missilecount = 0;
	public Text remainingmissile;
	public  static float healthcount = 0;
	public Text remaininghealth;
	public Image healthimage;
	public GameObject adPannel;
	public GameObject ammoadpanel;
	public GameObject missileadpanel;
	public GameObject controls;
	public static bool healthOffer = true;
	public static bool ammoOffer = true;
	public static bool missileOffer = true;
	public static bool gameOver = false;
	public GameObject Shell;
	public Transform ShellSpawn;
	public GameObject MissileLoad;
	private AudioSource[] allAudioSources;
	/// <summary>
	/// Index into enemys, shared with J4 through its property; SelectTarget and SetCurrentTarget
	/// keep it within the list.
	/// </summary>
	internal static int currentTarget = 0;
	/// <summary>
	/// One list for the whole game, handed out by GetEnemyList; J4 holds the same object.
	/// </summary>
	private static List<GameObject> enemys = new List<GameObject>();
	public static bool crosshairOn = false;

	// Use this for initialization
	void Start() {
		// Static values keep their contents across scene loads, so every counter and flag is reset
		// here when the player spawns.
		gameOver = false;
		crosshairOn = false;
		health = 400;
		ammo =1000;
		missleAmmo = 8;
		healthOffer = true;
		ammoOffer = true;
		missileOffer = true;
		CFScreen.lockCursor = true;
	}

	/// <summary>
	/// Loss sequence: explosion, failure panel, health bar and the main camera's RadarSystem turned
	/// off, all audio stopped, gameOver set, time frozen, controls hidden, this object destroyed,
	/// then ad requests to ADManager.
	/// </summary>
	void DestroyJ3(){
		Instantiate (explosion, transform.position, transform.rotation);
		failedpanel.SetActive (true);
		healthbar.SetActive (false);
		GameObject.Find ("Main Camera").GetComponent<RadarSystem>().enabled = false;
		StopAllAudio();
		gameOver = true;
		crosshairOn = false; 
		Time.timeScale = 0;
		controls.SetActive (false);
		Destroy(gameObject);
		ADManager.GameplayAd();
		ADManager.ShowBannerLarge_Left();
		ADManager.ShowBannerBottom_Right();
	}
		
	//Fires Homing Missles
	void FireHomingMissles(){
		// Hides the loaded-missile indicator once the count reaches 0.
		if (missleAmmo == 0) {
			MissileLoad.SetActive (false); 
		}
		// Range here is 120 units. Each volley fires two missiles at the current target and costs
		// 2, and the indicator is hidden and then shown again around the launch.
		if(enemys.Count > 0 && (CF2Input.GetMouseButtonDown(1)) && Vector3.Distance(transform.position, enemys[currentTarget].transform.position) < 120 && missleAmmo > 0) {
			MissileLoad.SetActive (false);
			missleAmmo = missleAmmo - 2;
			GameObject missleL = Instantiate(missle, GameObject.Find("missleSpawnL").transform.position, GameObject.Find("missleSpawnL").transform.rotation);
			GameObject missleR = Instantiate(missle, GameObject.Find("missleSpawnR").transform.position, GameObject.Find("missleSpawnR").transform.rotation);
			missleL.GetComponent<Missle>().SetTarget(enemys[currentTarget]);
			missleR.GetComponent<Missle>().SetTarget(enemys[currentTarget]);
			MissileLoad.SetActive (true);
		}
	}

	//Fires the pulse rifle while the button is held
	void FirePulseRifle(){
		if(CF2Input.GetMouseButtonDown(0)){ 

		}

		if(CF2Input.GetMouseButton(0)){ 

			if(state == "idle"){

			}
			// Accumulates ten times the frame time while held; a shot fires once it passes 1,
			// about ten per second.
			fireRate += 1 * (Time.deltaTime * 10);
			if(fireRate > 1 && ammo > 0){
				// p is the screen centre projected through NormalCamera at depth 0, used below as
				// the aim point for lock-on.
				Vector3 p = NormalCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, 0));

				ammo--;

				// Each shot ejects a shell casing pushed along the spawn point's right axis with a
				// random spin, removed after 5 seconds.
				GameObject shellFling = Instantiate (Shell, ShellSpawn.position, ShellSpawn.rotation);
				shellFling.GetComponent<Rigidbody> ().AddForce (ShellSpawn.transform.right * 2f);
				shellFling.GetComponent<Rigidbody> ().AddTorque (Random.rotation.eulerAngles * 10f);
				Destroy (shellFling, 5.0f);

				// With no enemies one unguided bullet is fired here; when enemies exist the block
				// below fires it instead, so each shot spawns exactly one bullet.
				if (enemys.Count != 0){

				}	else if(enemys.Count == 0){ 
						
					GameObject b = Instantiate(bullet, GameObject.Find("j3BulletSpawn").transform.position, GameObject.Find("j3BulletSpawn").transform.rotation);
						b.tag = "bullet";
					}
	
				
				if(enemys.Count > 0){
					GameObject b = Instantiate(bullet, GameObject.Find("j3BulletSpawn").transform.position, GameObject.Find("j3BulletSpawn").transform.rotation);
					b.tag = "bullet";
					// Homing needs the target within 150 units, its lookAtMesh visible, and its x
					// within 2 units of p.x either way; e.g. p.x of 10 accepts targets from x 8 to
					// 12.
					if(Vector3.Distance(transform.position, enemys[currentTarget].transform.position) < 150 && enemys[currentTarget].transform.Find("lookAtMesh").GetComponent<Renderer>().isVisible){
						if ((enemys [currentTarget].transform.position.x + 2) >= (p.x)) {
							{
								if (enemys [currentTarget].transform.position.x - 2 <= (p.x)) {
									b.GetComponent<playerBullet> ().SetTarget (enemys [currentTarget]);
								}
							}
						}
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
		// Ground contact clears airborne and restarts the footstep sound if the state is run and
		// it is not already playing.
		if(other.gameObject.tag == "ground"){
			airborne = false;
			if(state == "run" && !gameObject.GetComponent<AudioSource>().isPlaying){ 
				gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
	//Checks for trigger events
	void OnTriggerEnter(Collider other){
		// Pickups lower their PowerUpMaker queue count and add 50 health, 100 rounds or 4
		// missiles; RestrictValues caps the sums on the next Update.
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
		if (other.tag == "bulletEnemy") {
			health = health - 1;
		}
	}

	/// <summary>
	/// Clamps in place to 0 to newLimit, e.g. health 1040 with limit 1000 becomes 1000.
	/// </summary>
	void RestrictValues(ref int newValue, int newLimit){
		if(newValue > newLimit){
			newValue = newLimit;
		}else if(newValue < 0){
			newValue = 0;
		}
	}

	/// <summary>
	/// F cycles targets and wraps to 0 past the last index, or stays at 0 with no enemies.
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
	/// Clamps the request to the list, e.g. 5 with two enemies becomes 1; an empty list ends at 0.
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
	/// Toggles the four jetpack particle renderers, found by name each frame, to match airborne.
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
		// Starts the rifle sound on a left-button press and stops it on release.
		if(CF2Input.GetMouseButtonDown(0)){
			GameObject.Find("AlienPulseRifle").GetComponent<AudioSource>().Play();
		}else if(CF2Input.GetMouseButtonUp(0)){
			GameObject.Find("AlienPulseRifle").GetComponent<AudioSource>().Stop();
		}
	}

	//Plays stompy stompy audio
	void Stomp(){
		// Movement key presses start the footstep sound; releases or being airborne stop it.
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
		SelectTarget ();
		RestrictValues (ref ammo, ammoMax);
		RestrictValues (ref missleAmmo, missleAmmoMax);
		RestrictValues (ref health, healthMax);
		if(CF2Input.GetKeyDown(KeyCode.Escape) && Cam.gameState == "mainMenu"){
			Application.Quit();
		}
		if (ammo >= 0) {
			// Displayed counts subtract the static offsets bulletscount, missilecount and
			// healthcount; at 0 they show the raw values.
			remainingbullets.text = (ammo - bulletscount).ToString ();
		}
		if(ammo == bulletscount){ 
		}
		if(missleAmmo >= 0){
			remainingmissile.text = (missleAmmo - missilecount).ToString ();
		}
		if (health >= 0) {
			remaininghealth.text = (health - healthcount).ToString ();
		}
		if (missleAmmo == missilecount) {
		} 
		// 0.005 fill per health point: 400 health gives 2 and fills the bar, and 50 health gives
		// 0.25 and opens the health offer.
		healthimage.fillAmount = (float)(0.005 * health);
		if (healthimage.fillAmount <= 0.25 && healthOffer == true) {
			Time.timeScale = 0;		//Time stop
			// crosshairOn turns on the centre crosshair in OnGUI while an offer panel is open.
			crosshairOn = true;
			adPannel.SetActive (true);
			controls.SetActive (false);
			healthOffer = false;
		}
		// The ammo offer opens at 10 rounds or fewer; like every offer it freezes time and hides
		// the controls.
		if (ammo <= 10 && ammoOffer == true) { 
			Time.timeScale = 0;
			crosshairOn = true;
			ammoadpanel.SetActive (true);
			controls.SetActive (false);
			ammoOffer= false;
		}
		// The missile offer opens at 2 or fewer, which is after three volleys from the starting 8.
		if (missleAmmo <= 2 && missileOffer == true) {
			Time.timeScale = 0;
			crosshairOn = true;
			missileadpanel.SetActive (true);
			controls.SetActive (false);
			missileOffer = false;
		}
	}

	void WinCondition(){
		// Evaluated every frame: health below 1 loses, no object named eyeBot or SentryGun wins,
		// and otherwise the state returns to play.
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
	/// <summary>
	/// Sets timeScale back to 1 after an offer or the loss sequence froze it.
	/// </summary>
	public void ok(){
		Time.timeScale = 1;
	}
	/// <summary>
	/// Stops each AudioSource found in the loaded scenes.
	/// </summary>
	public void StopAllAudio(){
		allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource audioS in allAudioSources) {
			audioS.Stop();
		}
	}
	void OnGUI()
	{
		// Draws only when a camera is assigned and enabled, crosshairOn is set and a crosshair
		// texture exists.
		if ((NormalCamera) && (crosshairOn) && (NormalCamera.GetComponent<Camera>().enabled) && (CrosshairImg)) {
			GUI.color = new Color (1, 1, 1, 0.8f);
			// Centres the texture on screen: on a 1920-wide screen a 64-pixel image starts at x
			// 928.
			GUI.DrawTexture (new Rect (Screen.width * 0.5f - CrosshairImg.width * 0.5f, Screen.height * 0.5f - CrosshairImg.height * 0.5f, CrosshairImg.width, CrosshairImg.height), CrosshairImg);
			// Resets the tint so later GUI drawing is not drawn at 80% opacity.
			GUI.color = Color.white;
		}
	}
}
