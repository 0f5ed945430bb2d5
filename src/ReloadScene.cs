/*
 * Reloads the loaded scene from an on-screen Reload button or the R key read through CF2Input.
 */
using UnityEngine;
using ControlFreak2;

public class ReloadScene : MonoBehaviour {


	void OnGUI() {
		if( GUILayout.Button( "Reload" ) )
			Reload();
	}			
	
	void Update (){
		if(CF2Input.GetKeyDown(KeyCode.R)){
			Reload();
		}
	}
	
	void Reload(){
		Application.LoadLevel( Application.loadedLevel );
	}
}
