/*
 * Drives a menu for choosing a vehicle and a level, keeping progress in PlayerPrefs. Start sets
 * first-run audio defaults, shows the saved vehicle and applies level and vehicle lock states.
 * Update then copies the stored score and the current vehicle's price into text fields and shows
 * or hides the Next/Previous arrows. Next and Previous move CurrentActiveCarIndex, refresh the
 * select button through CarsLocker, and start nextwait, which clears check so Update leaves the
 * arrows hidden for a while. SaveSelectedVehicleAndAds confirms or buys the vehicle, and
 * SaveSelectedLevel stores the pressed level and loads scene 2 after a delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.EventSystems;

public class UI_Manager : MonoBehaviour
{
    [Space(10)]
	[Header("Hello There !! ")]
    public Text score;
    public GameObject Ad;

    [Space(10)]
	[Header("Menu GameObjects")]
    public GameObject CarsSelection;
    public GameObject LevelSelection;

    [Space(10)]
    [Header("Car Selection GameObjects")]
    [SerializeField]
	int CurrentActiveCarIndex;
    public GameObject LockIcon;
	public GameObject SelectButton;
    public GameObject[] AdsResult;
    public GameObject[] Cars;
	
	[Space(10)]
	[Header("Level Selection GameObjects")]
	public GameObject[] Levels;
	public GameObject[] LockedLevels;
	
    [Space(10)]
    [Header("LoadingScreen")]
    public GameObject LoadingScreen;
    public Sprite Selectb;
    public Sprite wachadd;
    public int[] RobotPrice;

    public Text price;
    /// <summary>
    /// While false, Update leaves the arrow buttons alone; nextwait and playwait clear it and set
    /// it again after their wait.
    /// </summary>
    bool check;
    public GameObject nextb;
    public GameObject previousb;
    public GameObject scorePannel;

    private void Start()
    {
        // An empty "Start" key marks a first run, so audio defaults to on only once and a later
        // "Off" setting is kept.
        if (PlayerPrefs.GetString("Start") == string.Empty)
        {
            PlayerPrefs.SetString("Audio", "On");
            PlayerPrefs.SetString("Start", "On");
        }
        if (PlayerPrefs.GetString("Audio") != "On")
        {
            transform.GetComponent<AudioSource>().mute = true;

        }
        else
        {
            transform.GetComponent<AudioSource>().mute = false;
        }
        Time.timeScale = 1;
       // GetInt returns 0 when nothing was saved, so a first run shows Cars[0].
       CurrentActiveCarIndex = PlayerPrefs.GetInt("SelectedVehicle");
       Cars[CurrentActiveCarIndex].SetActive(true);
        Locker();
        CarsLocker();
        check = true;

    }
    private void Update()
    {
        price.text = RobotPrice[CurrentActiveCarIndex].ToString();
        score.text = PlayerPrefs.GetInt("Score").ToString();
        if (CarsSelection.activeInHierarchy && check)
        {
            // The Next arrow hides at the last index and Previous at index 0; with 4 cars and
            // index 3, only Previous is shown.
            if (CurrentActiveCarIndex >= Cars.Length - 1)
            {
                CarsSelection.transform.Find("Next").gameObject.SetActive(false);
            }
            else
            {
                CarsSelection.transform.Find("Next").gameObject.SetActive(true);
            }
            if (CurrentActiveCarIndex <= 0)
            {
                CarsSelection.transform.Find("Previous").gameObject.SetActive(false);
            }
            else
            {
                CarsSelection.transform.Find("Previous").gameObject.SetActive(true);
            }
        }

    }
    /// <summary>
    /// Deactivates every car but the current one, then activates the current one.
    /// </summary>
    private void HideInactiveCarsAndShowActiveOnly()
    {
        for (int i = 0; i < Cars.Length; i++)
        {
            if (i != CurrentActiveCarIndex)
            {
                Cars[i].SetActive(false);
            }
        }
        Cars[CurrentActiveCarIndex].SetActive(true);
         print("a"+CurrentActiveCarIndex);
    }
    /// <summary>
    /// Index 0 always counts as unlocked; any other index is unlocked once its "Vehicle"+index key
    /// is non-empty. The label written here is what SaveSelectedVehicleAndAds reads to choose
    /// between selecting and buying, so the "Select" text must match in both places.
    /// </summary>
    void CarsLocker() //this for locker in the cars
    {
        if (CurrentActiveCarIndex == 0)
        {
            SelectButton.transform.Find("Text").GetComponent<Text>().text = "Select";
            SelectButton.GetComponent<Image>().sprite = Selectb;
            LockIcon.SetActive(false);
        }
        for (int i = 1; i < Cars.Length; i++)
        {

            if (CurrentActiveCarIndex == i && PlayerPrefs.GetString("Vehicle" + i) == string.Empty)
            {
                SelectButton.transform.Find("Text").GetComponent<Text>().text = "Watch Ad To Unlock";
                SelectButton.GetComponent<Image>().sprite = wachadd;
                LockIcon.SetActive(true);
            }
        }
        for (int i = 1; i < Cars.Length; i++)
        {
            if (CurrentActiveCarIndex == i && PlayerPrefs.GetString("Vehicle" + i) != string.Empty)
            {
                SelectButton.transform.Find("Text").GetComponent<Text>().text = "Select";
                SelectButton.GetComponent<Image>().sprite = Selectb;
                LockIcon.SetActive(false);
            }
        }
    }
    public void Next()
    {
        nextb.SetActive(false);
        previousb.SetActive(false);

        // The outgoing car is not deactivated; its rotater is turned off and its Animator and
        // CharterScript turned on.
        Cars[CurrentActiveCarIndex].GetComponent<rotater>().enabled = false;
        Cars[CurrentActiveCarIndex].GetComponent<Animator>().enabled = true;
        Cars[CurrentActiveCarIndex].GetComponent<CharterScript>().enabled = true;

        // At the last index the index stays the same, but the wait still starts and the button is
        // refreshed.
        if (CurrentActiveCarIndex < Cars.Length - 1)
        {
            CurrentActiveCarIndex++;
        }


        StartCoroutine(nextwait());
        CarsLocker();
        Cars[CurrentActiveCarIndex].SetActive(true);
    }
    public void Previous()
    {
        nextb.SetActive(false);
        previousb.SetActive(false);
        Cars[CurrentActiveCarIndex].GetComponent<rotater>().enabled = false;
        Cars[CurrentActiveCarIndex].GetComponent<Animator>().enabled = true;
        Cars[CurrentActiveCarIndex].GetComponent<CharterScript>().enabled = true;
 
        if (CurrentActiveCarIndex > 0)
        {
            CurrentActiveCarIndex--;
        }
        CarsLocker();
        StartCoroutine(nextwait());
        Cars[CurrentActiveCarIndex].SetActive(true);
        print("afgff");
    }
    void Locker()
    {

        for (int i = 0; i < Levels.Length; i++)//this for level locker
        {

            // Levels[i] reads the key "Level"+(i+2): Levels[0] checks "Level2" and Levels[1]
            // checks "Level3". LockedLevels must be at least as long as Levels.
            if (PlayerPrefs.GetString("Level" + (i + 2)) == string.Empty)
            {
                LockedLevels[i].SetActive(true);
                Levels[i].SetActive(false);
            }
            if (PlayerPrefs.GetString("Level" + (i + 2)) != string.Empty)
            {
                LockedLevels[i].SetActive(false);
                Levels[i].SetActive(true);
            }
        }
    }
    public void SaveSelectedVehicleAndAds()
    {
        // With Score 500 and price 300, the buy branch leaves Score at 200 and sets
        // "Vehicle"+index. CarsLocker then relabels the button "Select", so a second press saves
        // the vehicle and opens level selection.
        if (SelectButton.transform.Find("Text").GetComponent<Text>().text == "Select")
        {
            PlayerPrefs.SetInt("SelectedVehicle", CurrentActiveCarIndex);
            //this condition for save the vehcile will be choosen
            CarsSelection.SetActive(false);
            LevelSelection.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Score") >= RobotPrice[CurrentActiveCarIndex])
        {
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") - RobotPrice[CurrentActiveCarIndex]);
            PlayerPrefs.SetString("Vehicle" + CurrentActiveCarIndex, "Unlocked");
            CarsLocker();
        }
        else
        {
           scorePannel.SetActive(true);
        }
    }
    public void watchaddd()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
         // Turning the panel off before on re-enables it, and reruns any OnEnable logic, even when
         // it is already showing. AdsResult[0] is used when offline and AdsResult[2] after the ad
         // call.
         AdsResult[0].SetActive(false);
         AdsResult[0].SetActive(true);

        }
        else
        {
            ADManager.GameplayAd();


             // The 100 points are added right after GameplayAd is called, without waiting for the
             // ad to finish.
             PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 100);

            AdsResult[2].SetActive(false);
            AdsResult[2].SetActive(true);

        }
    }

    public void SaveSelectedLevel() // this for save levels
    {
        ADManager.HideBannerBottom_Left();

        // The level is recorded as the name of the UI object the EventSystem has selected, so each
        // level button's name is the value stored.
        PlayerPrefs.SetString("Level", EventSystem.current.currentSelectedGameObject.name);
        LevelSelection.SetActive(false);
        LoadingScreen.SetActive(true);
        ADManager.ShowBannerBottom_Right();
        ADManager.ShowBannerLarge_Left();
        ADManager.ShowInterstitial();
        StartCoroutine(loadwait());

    }
    public void Backad()
    {

    }
    public void FaceBook()
    {

    }
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.melravio.warrobots.shooterrobots.wargames");

    }
    public void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=MelraVio%20Solutions&hl=en");

    }
   

    IEnumerator loadwait()
    {
        // Keeps the loading screen up for six seconds before loading the scene at build index 2.
        yield return new WaitForSeconds(6f);
        SceneManager.LoadScene(2);

    }
    public void Quitad()
    {
        ADManager.GameplayAd();

    }
   
    public void Exit()
    {
        Application.Quit();

    }
    public void no()
    {

    }

    /// <summary>
    /// Hides both arrows and pauses Update's arrow logic for five seconds; afterwards Update shows
    /// them again from the current index.
    /// </summary>
    IEnumerator nextwait()
    {
        previousb.SetActive(false);
        nextb.SetActive(false);
        check = false;
        yield return new WaitForSeconds(5f);
        check = true;

    }

    IEnumerator playwait()
    {
        previousb.SetActive(false);
        nextb.SetActive(false);
        check = false;
        yield return new WaitForSeconds(3f);
        check = true;

    }

    public void play()
    {
        // Same pause as nextwait, but for three seconds.
        StartCoroutine(playwait());
    }


}
