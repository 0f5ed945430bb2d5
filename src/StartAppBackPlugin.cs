/*
 * Preloads a StartApp ad and passes Escape presses to StartApp's back handler.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour
{

    void Start()
    {
        StartApp.StartAppWrapper.loadAd();
    }
    void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // When StartApp does not take the press, the app quits.
            if (!StartApp.StartAppWrapper.onBackPressed(gameObject.name))
            {
                exit();
            }
        }
    }

    private void exit()
    {
        Application.Quit();
    }
} 
