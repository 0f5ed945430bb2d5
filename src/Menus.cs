/*
 * Makes a menu icon react to the mouse and, on click, change Cam.gameState and load a scene,
 * choosing what to do by the icon object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menus : MonoBehaviour
{

public  GameObject cityAudio;
public GameObject menuAudio;
	//*************************************
	public Menus () 
	{

	}

	//*************************************
	void Start ()
	{

	}

	//*************************************
	void Update ()
	{
	
	}
	
	//*************************************
	void OnMouseEnter()
	{
		GetComponent<AudioSource>().Play();
		transform.localScale += new Vector3(.05f,.05f,0);
	}

	//*************************************
	void OnMouseExit()
	{
	   	// Takes away exactly what OnMouseEnter added, so the icon returns to its size.
	   	transform.localScale -= new Vector3(.05f,.05f,0);	
	}

	//*************************************
	void OnMouseOver()
	{
		if(ControlFreak2.CF2Input.GetMouseButtonDown(0))
		{
			// Each icon's behaviour depends on its exact object name, so renaming an icon in the
			// scene removes its action.
			if(gameObject.name == "iconStart")
			{
				menuAudio.GetComponent<AudioSource>().Stop();
				cityAudio.GetComponent<AudioSource>().Play();
				Cam.gameState = "play";
				Application.LoadLevel(1);
			}
			if(gameObject.name == "iconControls")
			{
				Cam.gameState = "controls";
			}
			if(gameObject.name == "iconRetry")
			{
				Cam.gameState = "play";				
				cityAudio.GetComponent<AudioSource>().Play();
				Application.LoadLevel(1);
			}
			if(gameObject.name == "iconMainMenu")
			{
				Cam.gameState = "mainMenu";
				// After this rename, GameObject.Find with "Camera" or "allGUI" no longer returns
				// these objects.
				GameObject.Find("Camera").name = "oldCamera";
				GameObject.Find("allGUI").name = "oldGUI";
				Application.LoadLevel(0);
			}
		}
	}


					
}
