/*
 * Drives one gameplay scene: on wake it turns on the saved vehicle and its camera and places it at
 * the start point of the saved level, then keeps the game frozen until controlOn or a skippanel
 * method starts it. Level and vehicle choice, the audio setting and unlocked levels all pass
 * through PlayerPrefs, which the level-select buttons write and Locker reads every frame to switch
 * locked and open buttons. Pause, Resume, Restart and MainMenu change time scale, the pause panel
 * and ADManager banners together, and the WatchAd methods add to J3's static ammo and health
 * counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine.EventSystems;


public class GamePlay : MonoBehaviour
{
    public GameObject HealthBar;
    public Material Sci_Fi;
    public Material night;
    public Material Day;
    public Light Dlight;
    public GameObject Ground;
    public Texture[] groundTextures;
    public GameObject[] missions;
    public GameObject[]  LevelPositions;
    public GameObject Controls;
    public GameObject[] players;
    public GameObject[] playersCameras;
    [Space(10)]
    [Header("Level Selection GameObjects")]
    public GameObject[] Levels;
    public GameObject[] LockedLevels;
    public GameObject[] HelpGameObjects;
    public GameObject UIcanvas;
    int levelNumber;
    /// <summary>
    /// Result panels: index 0 is shown when there is no network, and index 2 is shown after a
    /// reward is granted.
    /// </summary>
    public GameObject[] AdsResult;
    AudioSource[] allAudioSources;
    public GameObject AdPannel;
    public GameObject AdPannel1;
    public GameObject AdPannel2;
    void Awake()
    {
      
        // SelectedVehicle indexes both players and playersCameras, so the two arrays must list
        // vehicles in the same order.
        players[PlayerPrefs.GetInt("SelectedVehicle")].SetActive(true);
        playersCameras[PlayerPrefs.GetInt("SelectedVehicle")].SetActive(true);
        // "Level" holds a 1-based number as text; if it doesn't parse, levelNumber stays 0 and no
        // mission or start position is used.
        int.TryParse(PlayerPrefs.GetString("Level"), out levelNumber);
        for (int i = 0; i < missions.Length; i++)
        {
            // Example: Level "3" matches i = 2, so the vehicle takes the position and rotation of
            // LevelPositions[2] and missions[2] turns on; LevelPositions needs at least as many
            // entries as missions.
            if (levelNumber == i + 1)
            {
                players[PlayerPrefs.GetInt("SelectedVehicle")].transform.position = LevelPositions[i].transform.position;          
                players[PlayerPrefs.GetInt("SelectedVehicle")].transform.rotation= LevelPositions[i].transform.rotation;
                missions[i].SetActive(true);
            }
        }
       
    }
    void Start()
    {
        Controls.SetActive(false);
        // Gameplay stays frozen from the first frame until controlOn or a skippanel method sets
        // the time scale back to 1.
        Time.timeScale = 0;
        ADManager.HideBannerLarge_Left();
        ADManager.HideBannerBottom_Right();
        // Only the exact value "On" keeps this source audible; a missing key returns an empty
        // string and mutes it.
        if (PlayerPrefs.GetString("Audio") != "On")
        {
            transform.GetComponent<AudioSource>().mute = true;
        }
        else
        {
            transform.GetComponent<AudioSource>().mute = false;
        }
       if(levelNumber<5)
        {
        }
        
        else if (int.Parse(PlayerPrefs.GetString("Level")) > 5 && int.Parse(PlayerPrefs.GetString("Level")) < 10)
        {
        }
        else if (int.Parse(PlayerPrefs.GetString("Level")) > 10 && int.Parse(PlayerPrefs.GetString("Level")) < 15)
        {
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Reading the unlock keys again each frame keeps the level buttons in step right after
        // Skip writes a new key.
        Locker();
    }
    public void controlOn()
    {
        Controls.SetActive(true);
        Time.timeScale = 1;
    }
    public void crossImgOnOf()
    {
        J3.crosshairOn = true;
        GameObject.Find("Main Camera").GetComponent<RadarSystem>().enabled = true;
    }
    public void Pause()
    {
        StopAllAudio();
        J3.crosshairOn = false;
        // The pause panel is the fourth child of the object tagged UI, and Resume hides that same
        // child.
        GameObject.FindGameObjectWithTag("UI").transform.GetChild(3).gameObject.SetActive(true);
        HealthBar.SetActive(false);
        Controls.transform.gameObject.SetActive(false);
        Time.timeScale = 0;
        ADManager.GameplayAd();

        ADManager.ShowBannerLarge_Left();
        ADManager.ShowBannerBottom_Right();
    }
    /// <summary>
    /// Stops every AudioSource in the loaded scene, not just this object's, while Resume restarts
    /// only this object's source.
    /// </summary>
    public void StopAllAudio()
    {
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource audioS in allAudioSources)
        {
            audioS.Stop();
        }
    }
   public  void Locker()
    {
        for(int i=0;i<Levels.Length;i++)
        {
            // Button i stands for level i + 2, so Levels[0] checks the key "Level2"; level 1 has
            // no entry here, any non-empty value counts as unlocked, and LockedLevels must be at
            // least as long as Levels.
            if(PlayerPrefs.GetString("Level" + (i + 2)) == string.Empty)
            {
                LockedLevels[i].SetActive(true);
                Levels[i].SetActive(false);
            }
            if(PlayerPrefs.GetString("Level" + (i + 2))!=string.Empty)
            {
                LockedLevels[i].SetActive(false);
                Levels[i].SetActive(true);
            }
        }    
    }
    void focus()
    {
    }
    public void Resume()
    {
        HealthBar.SetActive(true);
        Time.timeScale = 1;
        transform.GetComponent<AudioSource>().Play();
        GameObject.FindGameObjectWithTag("UI").transform.GetChild(3).gameObject.SetActive(false);
        Controls.transform.gameObject.SetActive(true);
        Invoke("focus", 0.1f);
        ADManager.HideBannerLarge_Left();
        ADManager.HideBannerBottom_Right();
    }
    public void MainMenu()
    {
        PlayerPrefs.SetString("Hold", "no");
        Application.LoadLevel(0);
        ADManager.HideBannerLarge_Left();
        ADManager.HideBannerBottom_Right();
        ADManager.HideBannerTop_Left();
        ADManager.HideBannerTop_Right();
    }
    void res()
    {
        Application.LoadLevel(Application.loadedLevel);
        ADManager.HideBannerLarge_Left();
        ADManager.HideBannerBottom_Right();
    }
    public void Restart()
    {
        // Invoke runs on scaled time, so the scale returns to 1 first, or the delayed reload would
        // never fire while paused.
        Time.timeScale = 1;
        Invoke("res", 0.1f);
        ADManager.HideBannerLarge_Left();
        ADManager.HideBannerBottom_Right();
    }
    public void SaveSelectedLevel()
    {
        Time.timeScale = 1;
        Locker();
        // The clicked button's name becomes the level number, so button names must be digits such
        // as "4" for the parse in Awake to pick a mission.
        PlayerPrefs.SetString("Level", EventSystem.current.currentSelectedGameObject.name);
        SceneManager.LoadScene(1);
    }

    public void Skip()
    {
        // With Level "4" this writes "Level5" = "unlocked", which Locker then shows as an open
        // button.
        PlayerPrefs.SetString("Level" + (int.Parse(PlayerPrefs.GetString("Level")) + 1), "unlocked");
        Locker();
    }
    public void Help()
    {
        StartCoroutine(show());
    }
    IEnumerator show()
    {
        // HelpGameObjects is indexed like missions, with level 1 at index 0.
        HelpGameObjects[int.Parse(PlayerPrefs.GetString("Level")) - 1].SetActive(true);
        // WaitForSeconds counts scaled time, so while the game is frozen the hint stays up until
        // the time scale is above zero.
        yield return new WaitForSeconds(3f);
        HelpGameObjects[int.Parse(PlayerPrefs.GetString("Level")) - 1].SetActive(false);
    }
    public void next()
    {
        ADManager.HideBannerLarge_Left();
        ADManager.HideBannerBottom_Right();
    }
    public void hidead()
    {
    }
    public void skippanel()
    {
        // Each skippanel method closes its own ad panel and resumes play the same way controlOn
        // does.
        Time.timeScale = 1;
        AdPannel.SetActive(false);
        Controls.SetActive(true);
    }
    public void skippanel1()
    {
        Time.timeScale = 1;
        AdPannel1.SetActive(false);
        Controls.SetActive(true);
    }
    public void skippanel2()
    {
        Time.timeScale = 1;
        AdPannel2.SetActive(false);
        Controls.SetActive(true);
    }
    public void Night()
    {
        RenderSettings.skybox = night;
        Dlight.intensity = 1f;
    }
    public void day()
    {
        RenderSettings.skybox = Day;
        Dlight.intensity = 1.2f;
    }
    public void SciFi()
    {
        RenderSettings.skybox = Sci_Fi;
    }
    public void WatchAdForMissiles()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Turning the panel off and on again restarts it even if it is still showing from an
            // earlier tap.
            AdsResult[0].SetActive(false);
            AdsResult[0].SetActive(true);
        }
        else
        {
            ADManager.GameplayAd();
            // Six missiles are added straight after GameplayAd is called, without waiting for any
            // ad result.
            J3.missleAmmo += 6;
            print(J3.missleAmmo);
            J3.missileOffer = true;
            AdsResult[2].SetActive(false);
            AdsResult[2].SetActive(true);
        }
    }
    public void WatchAdForBullets()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AdsResult[0].SetActive(false);
            AdsResult[0].SetActive(true);
        }
        else
        {
            ADManager.GameplayAd();
            // Same flow as the missile reward, adding 150 bullets.
            J3.ammo += 150;
            J3.ammoOffer = true;
            AdsResult[2].SetActive(false);
            AdsResult[2].SetActive(true);
        }
   }
  public void WatchAdforHealth()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AdsResult[0].SetActive(false);
            AdsResult[0].SetActive(true);
        }
        else
        {
            ADManager.GameplayAd();
            // Same flow again, adding 200 health.
            J3.health += 200;
            J3.healthOffer = true;
            AdsResult[2].SetActive(false);
            AdsResult[2].SetActive(true);
        }
    }
}
