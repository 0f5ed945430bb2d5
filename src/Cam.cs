/*
 * Runs one camera and its GUI from a string state machine kept in the static gameState, which any
 * script can change and which survives scene loads. Update keeps this object and allGui alive
 * across loads and quits on Escape during play. LateUpdate places the camera for the current
 * state. OnGUI shows or hides each group of GUI textures and text to match the state, and Escape
 * moves between some states. While playing, the HUD text is read from the J3 object, and in play
 * and victory the camera copies the pose of an object named "cameraPos".
 */
using UnityEngine;
using ControlFreak2;

public class Cam : MonoBehaviour
{
	public GameObject allGui;
	public GUITexture bullet;
	public GameObject cityAudio;
    public GUITexture health;
    public GUITexture iconControls;
    public GUITexture iconMainMenu;
    public GUITexture iconRetry;
    public GUITexture iconStart;
    public GUITexture iconVictory;
    public GameObject lockOnGUI;
	public GameObject menuAudio;
    public GUITexture menuControls;
    public GUITexture menuGameOver;
    public GUITexture missle;
    /// <summary>
    /// Shared by every instance and kept across scene loads; the values handled here are
    /// "mainMenu", "controls", "play", "makeSelection", "gameOver" and "victory".
    /// </summary>
    public static string gameState = "mainMenu";
	/// <summary>
	/// Overwritten from gameState at the start of every Update, so on this instance it only mirrors
	/// the static value.
	/// </summary>
	public string gameState2;
    private Quaternion startRot = Quaternion.Euler(0, 143.2f, 0);
    private Vector3 startPos = new Vector3(-22.6f, 7.25f, 41.71f);
    public GUIText textAmmo;
    public GUIText textHealth;
    public GUIText textMissleAmmo;
	public GUITexture title;
	bool victory = false;
	

    void Start()
    {
		// GameObject.Find returns only the first match, so one object named "oldCamera" and one
		// named "oldGUI" are removed when this starts.
		if(GameObject.Find("oldCamera") != null)
		{				
			Destroy(GameObject.Find("oldCamera"));
		}
		if(GameObject.Find("oldGUI") != null)
		{
			Destroy(GameObject.Find("oldGUI"));
		}
		
		
    }

    void Update()
    {
		gameState2 = gameState;
        // Called every frame, together with DontDestroyIcons, so this camera and allGui stay
        // marked to survive the next scene load.
        DontDestroyOnLoad(gameObject);
		DontDestroyIcons();
		// A victory followed by loading scene index 0 returns to "mainMenu", which restores the
		// menu GUI and the fixed start pose.
		if(gameState == "victory" && Application.loadedLevel == 0)
		{
			gameState = "mainMenu";
		}
		if (gameState == "play")
		{
			// OnGUI also reads Escape while in "play", with GetKey, and switches to
			// "makeSelection"; both paths react to the same key.
			if (CF2Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
		}
	}
	void LateUpdate()
	{
		// Runs in LateUpdate so the camera takes the pose "cameraPos" has after every Update of
		// the frame.
		CameraMovement();

	}
	void CameraMovement()
	{
        if(gameState == "mainMenu" || gameState == "controls")
        {
            transform.position = startPos;
            transform.rotation = startRot;
        }
		else if(gameState =="gameOver")
		{
			// Assigns the current pose back to itself, so in "gameOver" the camera stays wherever
			// it was last placed.
			transform.position = transform.position;
			transform.rotation = transform.rotation;
		}
        else if(gameState == "victory")
        {
            // Unlike the "play" branch this has no null check, so "victory" needs an object named
            // "cameraPos" in the scene.
            transform.position = GameObject.Find("cameraPos").transform.position;
            transform.rotation = GameObject.Find("cameraPos").transform.rotation;
        }
        else if (gameState == "play")
        {
			if(GameObject.Find("cameraPos") != null)
			{
				// When "cameraPos" is absent the camera keeps its last pose.
				transform.position = GameObject.Find("cameraPos").transform.position;
				transform.rotation = GameObject.Find("cameraPos").transform.rotation;
			}

        }
	}
    void DontDestroyIcons()
    {
        DontDestroyOnLoad(allGui);
    }
    void ControlsIconVisibility(bool visible)
    {
        // Besides toggling the image, this stretches it over the screen: on a 1920x1080 screen the
        // inset becomes Rect(0, 0, 1920, 1080), and the transform scale is set to -0.05 on x and
        // y.
        menuControls.GetComponent<GUITexture>().enabled = visible;
        Vector3 scaleChange = new Vector3(-.05f, -.05f, 0);
        menuControls.transform.localScale = scaleChange;
        Rect insetRect = new Rect(0, 0, Screen.width, Screen.height);
       	menuControls.pixelInset = insetRect;
    }
    void MainMenuIconVisibility(bool visible)
    {
        title.GetComponent<GUITexture>().enabled = visible;
        iconStart.GetComponent<GUITexture>().enabled = visible;
        iconControls.GetComponent<GUITexture>().enabled = visible;
		lockOnGUI.GetComponent<Renderer>().enabled = visible;
		// OnGUI can run several times in one frame, so this 2-degree turn about Y happens on each
		// call. It also happens when the call is hiding the menu.
		lockOnGUI.transform.Rotate(0, 2, 0);
    }
     void GamePlayIconVisibility(bool visible)
    	{
        bullet.GetComponent<GUITexture>().enabled = visible;
        health.GetComponent<GUITexture>().enabled = visible;
        missle.GetComponent<GUITexture>().enabled = visible;
        textHealth.GetComponent<GUIText>().enabled = visible;
        textAmmo.GetComponent<GUIText>().enabled = visible;
		textMissleAmmo.GetComponent<GUIText>().enabled= visible;
			
        // Integer division: on a 1920x1080 screen each HUD icon inset is 160 by 135 pixels.
        Rect insetRect = new Rect(0, 0, Screen.width / 12, Screen.height / 8);
        bullet.pixelInset = insetRect;
        health.pixelInset = insetRect;
        missle.pixelInset = insetRect;
            // The HUD text is refreshed only in "play" and only while an object named "J3" exists;
            // otherwise the last values stay.
            if (gameState == "play")
            {
				if(GameObject.Find("J3") != null)
				{
					textHealth.text = GameObject.Find("J3").GetComponent<J3>().GetHealth().ToString();
					textAmmo.text = GameObject.Find("J3").GetComponent<J3>().GetAmmo().ToString();
					textMissleAmmo.text = GameObject.Find("J3").GetComponent<J3>().GetMissleAmmo().ToString();

				}
            }
      	}
    void WinCondition(bool visible)
    {
		// In "victory" or "gameOver" one banner is forced on and the other off, and visible
		// decides only the retry and main-menu icons. Any other state hides all four whatever
		// visible is.
		if(gameState == "victory")
		{
			iconVictory.GetComponent<GUITexture>().enabled = true;
			menuGameOver.GetComponent<GUITexture>().enabled = false;
			iconRetry.GetComponent<GUITexture>().enabled = visible;
			iconMainMenu.GetComponent<GUITexture>().enabled = visible;
		}
		else if(gameState == "gameOver")
		{
			menuGameOver.GetComponent<GUITexture>().enabled = true;
			iconVictory.GetComponent<GUITexture>().enabled = false;
			iconRetry.GetComponent<GUITexture>().enabled = visible;
			iconMainMenu.GetComponent<GUITexture>().enabled = visible;
		}
		else
		{
        menuGameOver.GetComponent<GUITexture>().enabled = false;
        iconVictory.GetComponent<GUITexture>().enabled = false;
        iconRetry.GetComponent<GUITexture>().enabled = false;
        iconMainMenu.GetComponent<GUITexture>().enabled = false;
		}
    }
    void MakeSelection(bool visible)
    {
        iconRetry.GetComponent<GUITexture>().enabled = visible;
        iconMainMenu.GetComponent<GUITexture>().enabled = visible;
    }
	void OnGUI()
    {
		if(gameState == "mainMenu")
		{
			MainMenuIconVisibility(true);
			ControlsIconVisibility(false);
			GamePlayIconVisibility(false);
			WinCondition (false);
			MakeSelection (false);

		}
		else if(gameState =="controls")
		{
			// GetKey is true for as long as Escape is held, not only on the frame it is pressed.
			if(ControlFreak2.CF2Input.GetKey(KeyCode.Escape))
			{
				gameState = "mainMenu";
			}
			ControlsIconVisibility(true);
			MainMenuIconVisibility(false);
			GamePlayIconVisibility(false);
			WinCondition(false);
			MakeSelection (false);
		}
		else if(gameState =="play")
		{
			GamePlayIconVisibility(true);
			MainMenuIconVisibility(false);
			ControlsIconVisibility(false);
			// In "play", MakeSelection(false) and then WinCondition(false) both hide the retry and
			// main-menu icons.
			MakeSelection(false);	
			WinCondition(false);
			if(ControlFreak2.CF2Input.GetKey(KeyCode.Escape))
			{
				// The object named "J3" is destroyed before the state changes to "makeSelection".
				Destroy(GameObject.Find("J3"));
				gameState = "makeSelection";
			}
		}
		else if(gameState =="makeSelection")
		{
			// This state only shows the retry and main-menu icons and stops cityAudio; the HUD and
			// other elements keep the visibility they had in "play".
			MakeSelection(true);
			cityAudio.GetComponent<AudioSource>().Stop();
			
		}
		else if(gameState == "gameOver")
		{
			cityAudio.GetComponent<AudioSource>().Stop();
			GamePlayIconVisibility(false);
			MainMenuIconVisibility(false);
			ControlsIconVisibility(false);
			WinCondition(true);		
        }
		else if(gameState == "victory")
		{
            GamePlayIconVisibility(false);
			MainMenuIconVisibility(false);
			ControlsIconVisibility(false);
			WinCondition(true);
        }
    }
}
