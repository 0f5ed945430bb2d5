/*
 * Tests the loading screen and the UI_Manager menu: the loading bar's timing and the ad calls
 * around it, first-launch preferences and sound, browsing and unlocking robots, score from
 * rewarded ads, level selection, store links and quitting. Buttons are pressed by Click with
 * "Class.Method" strings, with any argument following a space. Ad calls are checked by counting
 * their messages with Shown. Preferences set before Menu() decide what the menu shows, and results
 * are read back from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void M1_LoadingScreen()
    {
        Game.Start();
        LoadingWait loading = Script<LoadingWait>();
        Game.Run(1);
        // One second in, the bar is at 0.24 and the medium rectangle banner is up. The label is
        // the truncated percent, here "24".
        Assert.Equal(1, Shown("Google banner shown: BottomLeft MediumRectangle"));
        Assert.Equal(0.24f, loading.full.fillAmount, 3);
        Assert.Equal(((int)(loading.full.fillAmount * 100)).ToString(), loading.percentage.text);
        Assert.False(Find("Menu"));
        // The interstitial appears once 4 seconds have passed. The menu then replaces the loading
        // screen, and the medium rectangle is swapped for a standard banner.
        Game.Run(3.1f);
        Assert.Equal(1, Shown("Google interstitial shown"));
        Game.Run(0.1f);
        Assert.Equal("99 %", loading.percentage.text);
        Assert.False(loading.gameObject.activeSelf || loading.exit.activeSelf);
        Assert.True(loading.menu.activeSelf);
        Assert.Equal(1, Shown("Google banner destroyed: BottomLeft"));
        Assert.Equal(1, Shown("Google banner shown: BottomLeft Banner"));
    }

    [Fact]
    public void M1_LoadingScreen_DoneBefore4sShowsNoInterstitial()
    {
        Game.Start();
        EngineHost.Step();
        // Forcing the bar to half after the first frame ends loading early, so the menu appears by
        // 5 seconds without an interstitial.
        Script<LoadingWait>().full.fillAmount = 0.5f;
        Game.Run(5);
        Assert.True(Find("Menu"));
        Assert.Equal(0, Shown("Google interstitial shown"));
    }

    [Theory]
    [InlineData(null, 0, false)]
    [InlineData("Off", 1, true)]
    public void M2_FirstLaunchAndSound(string audio, int robot, bool muted)
    {
        // No "Start" key means a first launch, which must write Audio "On". The second case marks
        // an earlier launch with audio off, which mutes both the menu music and the mission music.
        if (audio != null)
        {
            PlayerPrefs.SetString("Start", "On");
            PlayerPrefs.SetString("Audio", audio);
        }
        PlayerPrefs.SetInt("SelectedVehicle", robot);
        UI_Manager menu = Menu();
        Assert.Equal(audio ?? "On", PlayerPrefs.GetString("Audio"));
        Assert.Equal(muted, menu.GetComponent<AudioSource>().mute);
        // SelectedVehicle picks which of the two Cars is shown, and 1 - robot is the other one.
        Assert.True(menu.Cars[robot].activeSelf);
        Assert.False(menu.Cars[1 - robot].activeSelf);
        // Reset so that the mission uses robot 0.
        PlayerPrefs.SetInt("SelectedVehicle", 0);
        Mission();
        Assert.Equal(muted, Script<GamePlay>().GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void M3_RobotBrowsing()
    {
        PlayerPrefs.SetInt("Score", 150);
        UI_Manager menu = Menu();
        Assert.False(menu.previousb.activeSelf);
        Assert.Equal(("0", "150"), (menu.price.text, menu.score.text));
        // Next shows the second robot at price 300 and hides both arrows for about 5 seconds: they
        // are still hidden at 4.9 and back at 5.1.
        Click("UI_Manager.Next");
        Assert.Equal("300", menu.price.text);
        Game.Run(4.9f);
        Assert.False(menu.nextb.activeSelf || menu.previousb.activeSelf);
        Game.Run(0.2f);
        Assert.True(menu.nextb.activeSelf && menu.previousb.activeSelf);
        // Cars[0], no longer on display, has its rotater turned off and its CharterScript and
        // Animator turned on.
        Assert.False(menu.Cars[0].GetComponent<rotater>().enabled);
        Assert.True(menu.Cars[0].GetComponent<CharterScript>().enabled && menu.Cars[0].GetComponent<Animator>().enabled);
        Click("UI_Manager.Next");
        Click("UI_Manager.Next");
        Game.Run(5.1f);
        // After two more Next presses the price is 600 and Next is hidden, so this is the last
        // robot. Three Previous presses bring back the first robot at price 0.
        Assert.Equal("600", menu.price.text);
        Assert.False(menu.nextb.activeSelf);
        Assert.True(menu.previousb.activeSelf);
        for (int i = 0; i < 3; i++) Click("UI_Manager.Previous");
        Game.Run(5.1f);
        Assert.Equal("0", menu.price.text);
        Assert.True(menu.nextb.activeSelf);
        Assert.False(menu.previousb.activeSelf);
    }

    [Fact]
    public void M4_RobotLockAndSelect()
    {
        UI_Manager menu = Menu();
        Text label = menu.SelectButton.transform.Find("Text").GetComponent<Text>();
        Click("UI_Manager.Next");
        // The second robot starts locked, showing the ad sprite and the lock icon. Select on it
        // opens the score panel and writes nothing for Vehicle1.
        Assert.Equal("Watch Ad To Unlock", label.text);
        Assert.Same(menu.wachadd, menu.SelectButton.GetComponent<Image>().sprite);
        Assert.True(menu.LockIcon.activeSelf);
        Click("UI_Manager.SaveSelectedVehicleAndAds");
        Assert.True(menu.scorePannel.activeSelf);
        Assert.Equal("", PlayerPrefs.GetString("Vehicle1"));

        // Four rewards at 100 each give 400. Unlocking costs 300, which leaves 100, and writes
        // "Unlocked".
        for (int i = 0; i < 4; i++) Click("UI_Manager.watchaddd");
        Click("UI_Manager.SaveSelectedVehicleAndAds");
        Assert.Equal((100, "Unlocked"), (PlayerPrefs.GetInt("Score"), PlayerPrefs.GetString("Vehicle1")));
        Assert.Equal("Select", label.text);
        Assert.Same(menu.Selectb, menu.SelectButton.GetComponent<Image>().sprite);
        Assert.False(menu.LockIcon.activeSelf);
        Assert.True(menu.CarsSelection.activeSelf);

        // Once the robot is unlocked, Select saves the choice as 1 and moves on to level
        // selection.
        Click("UI_Manager.SaveSelectedVehicleAndAds");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedVehicle"));
        Assert.False(menu.CarsSelection.activeSelf);
        Assert.True(menu.LevelSelection.activeSelf);
    }

    [Fact]
    public void M5_WatchAdForScore()
    {
        UI_Manager menu = Menu();
        // Offline, the ad shows AdsResult[0] and pays nothing. Online, each video pays 100 and
        // shows AdsResult[2].
        Application.internetReachability = NetworkReachability.NotReachable;
        Click("UI_Manager.watchaddd");
        Assert.True(menu.AdsResult[0].activeSelf);
        Assert.False(menu.AdsResult[2].activeSelf);
        Assert.Equal("0", menu.score.text);
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Click("UI_Manager.watchaddd");
        Assert.Equal("100", menu.score.text);
        Assert.True(menu.AdsResult[2].activeSelf);
        Click("UI_Manager.watchaddd");
        Assert.Equal("200", menu.score.text);
        Assert.Equal(2, Shown("Unity ad shown: video"));
    }

    [Fact]
    public void M6_LevelSelection()
    {
        UI_Manager menu = Menu();
        Click("UI_Manager.SaveSelectedVehicleAndAds");
        // Before any progress the second level is locked: Levels[0] is off and LockedLevels[0] is
        // on.
        Assert.False(menu.Levels[0].activeSelf);
        Assert.True(menu.LockedLevels[0].activeSelf);
        // Choosing level 1 stores "1" and opens the loading screen. The ad counts below are totals
        // since the test began.
        Click("UI_Manager.SaveSelectedLevel 1");
        Assert.Equal("1", PlayerPrefs.GetString("Level"));
        Assert.True(menu.LoadingScreen.activeSelf);
        Assert.Equal(1, Shown("Google banner shown: BottomRight Banner"));
        Assert.Equal(2, Shown("Google banner shown: BottomLeft MediumRectangle"));
        Assert.Equal(2, Shown("Google interstitial shown"));
        // The mission scene, index 2, loads between 5.8 and 6.1 seconds after the choice.
        Game.Run(5.8f);
        Assert.Equal(0, Application.loadedLevel);
        Game.Run(0.3f);
        Assert.Equal(2, Application.loadedLevel);

        // Skip unlocks level 2. After the return to the menu, the fresh UI_Manager shows level 2
        // unlocked while the third level stays hidden.
        Click("GamePlay.Skip");
        Click("GamePlay.MainMenu");
        Game.Run(5);
        menu = Script<UI_Manager>();
        Click("UI_Manager.SaveSelectedVehicleAndAds");
        Assert.True(menu.Levels[0].activeSelf);
        Assert.False(menu.LockedLevels[0].activeSelf);
        Assert.False(menu.Levels[1].activeSelf);
    }

    [Fact]
    public void M7_LinksAndQuit()
    {
        Menu();
        Click("UI_Manager.RateUs");
        Click("UI_Manager.More");
        // Rate Us and More open the two store pages, in that order.
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", EngineHost.OpenedUrls[0]);
        Assert.StartsWith("https://play.google.com/store/apps/developer?id=", EngineHost.OpenedUrls[1]);
        // Quitad only shows a video ad; Exit is what requests quitting.
        Click("UI_Manager.Quitad");
        Assert.Equal(1, Shown("Unity ad shown: video"));
        Assert.False(EngineHost.QuitRequested);
        Click("UI_Manager.Exit");
        Assert.True(EngineHost.QuitRequested);
    }
}
