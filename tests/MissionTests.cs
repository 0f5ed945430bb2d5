/*
 * Tests the GamePlay controller in the mission scenes: starting a mission from the menu with a
 * bought robot, pausing and the ad panels, level unlocking and help, sky and light switches,
 * in-mission ad rewards, and the crosshair, radar and drone markers. Tests start from Mission() or
 * from menu clicks, press buttons by handler name with Click, and read GamePlay's public fields
 * from Script<GamePlay>(). That instance is fetched again after each level load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    [Fact]
    public void G1_MissionStart()
    {
        // A score of 300 pays exactly for robot 1: the first Select unlocks it and the second
        // selects it.
        PlayerPrefs.SetInt("Score", 300);
        UI_Manager menu = Menu();
        Click("UI_Manager.Next");
        Click("UI_Manager.SaveSelectedVehicleAndAds");
        Click("UI_Manager.SaveSelectedVehicleAndAds");
        Click("UI_Manager.SaveSelectedLevel 1");
        Game.Run(6.1f);
        GamePlay game = Script<GamePlay>();
        // Only player 1, the chosen robot, and its camera are active, together with the first
        // mission.
        Assert.Equal(new[] { false, true, false }, game.players.Select(p => p.activeSelf));
        Assert.True(game.playersCameras[1].activeInHierarchy);
        Assert.True(game.missions[0].activeSelf);
        Assert.False(game.missions[1].activeSelf);
        // The mission starts frozen with the controls hidden, and J3.ammo is already 1000 after a
        // second of paused time. controlOn then resumes time and shows the controls.
        Assert.Equal(0, Time.timeScale);
        Assert.False(game.Controls.activeSelf);
        Game.Run(1);
        Assert.Equal(1000, J3.ammo);

        Click("GamePlay.controlOn");
        Assert.Equal(1, Time.timeScale);
        Assert.True(game.Controls.activeSelf);

        // Skip followed by level 2 loads scene 1, puts the robot at LevelPositions[1] and turns on
        // missions[1]. The one Step lets the new scene start first.
        Click("GamePlay.Skip");
        Click("GamePlay.SaveSelectedLevel 2");
        Assert.Equal(1, Application.loadedLevel);
        game = Script<GamePlay>();
        EngineHost.Step();
        Assert.True(game.missions[1].activeSelf);
        Assert.False(game.missions[0].activeSelf);
        Assert.True(game.players[1].transform.position == game.LevelPositions[1].transform.position);
    }

    [Fact]
    public void G2_PauseResumeRestartMainMenu()
    {
        GameObject robot = Mission();
        GamePlay game = Script<GamePlay>();
        // The pause menu is the canvas's fourth child.
        GameObject pauseMenu = game.UIcanvas.transform.GetChild(3).gameObject;
        // Walking starts the footsteps, and the crosshair is switched on, so that Pause can be
        // seen stopping both.
        EngineHost.Press(KeyCode.W);
        EngineHost.Step();
        Assert.True(robot.GetComponent<AudioSource>().isPlaying);
        Click("GamePlay.crossImgOnOf");
        Click("GamePlay.Pause");
        Assert.False(robot.GetComponent<AudioSource>().isPlaying);
        Assert.True(pauseMenu.activeSelf);
        Assert.False(game.HealthBar.activeSelf || game.Controls.activeSelf || J3.crosshairOn);
        Assert.Equal(0, Time.timeScale);
        // Pausing freezes time and shows a video ad and two banners; the counts are totals since
        // the test began.
        Assert.Equal(1, Shown("Unity ad shown: video"));
        Assert.Equal(2, Shown("Google banner shown: BottomRight Banner"));
        Assert.Equal(3, Shown("Google banner shown: BottomLeft MediumRectangle"));

        // Resume undoes the pause and destroys the bottom right banner.
        Click("GamePlay.Resume");
        Assert.False(pauseMenu.activeSelf);
        Assert.True(game.HealthBar.activeSelf && game.Controls.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, Shown("Google banner destroyed: BottomRight"));

        // For each ad panel and its skip handler, the panel is opened over a frozen game with no
        // controls. Skipping must then close it, show the controls and resume time.
        foreach (var (panel, skip) in new[] { (game.AdPannel, "skippanel"), (game.AdPannel1, "skippanel1"), (game.AdPannel2, "skippanel2") })
        {
            panel.SetActive(true);
            game.Controls.SetActive(false);
            Time.timeScale = 0;
            Click("GamePlay." + skip);
            Assert.False(panel.activeSelf);
            Assert.True(game.Controls.activeSelf);
            Assert.Equal(1, Time.timeScale);
        }

        Click("GamePlay.Pause");
        // Restart resumes time at once. The robot survives until the next frame and then goes with
        // the reload of scene 2.
        Click("GamePlay.Restart");
        Assert.Equal(1, Time.timeScale);
        Assert.True(robot);
        Game.Run(0.1f);
        Assert.False(robot);
        Assert.Equal(2, Application.loadedLevel);
        // From there, Main Menu loads scene 0, sets Hold to "no" and shows the loading screen.
        Click("GamePlay.next");
        Click("GamePlay.MainMenu");
        Assert.Equal((0, "no"), (Application.loadedLevel, PlayerPrefs.GetString("Hold")));
        Assert.True(Find("Loading"));
    }

    [Fact]
    public void G3_LevelsInsideTheMission()
    {
        Mission();
        GamePlay game = Script<GamePlay>();
        // Level 2 starts locked. Skip writes Level2 "unlocked" and swaps Levels[0] in for
        // LockedLevels[0], while Levels[1] stays off.
        Assert.False(game.Levels[0].activeSelf);
        Assert.True(game.LockedLevels[0].activeSelf);
        Click("GamePlay.Skip");
        Assert.Equal("unlocked", PlayerPrefs.GetString("Level2"));
        Assert.True(game.Levels[0].activeSelf);
        Assert.False(game.LockedLevels[0].activeSelf || game.Levels[1].activeSelf);

        // Help shows the first hint for about 3 seconds: it is still on at 2.9 and off at 3.1.
        Click("GamePlay.Help");
        Assert.True(game.HelpGameObjects[0].activeSelf);
        Game.Run(2.9f);
        Assert.True(game.HelpGameObjects[0].activeSelf);
        Game.Run(0.2f);
        Assert.False(game.HelpGameObjects[0].activeSelf);

        // Level 2 is stored as "2" and loads scene 1, whose GamePlay shows the second hint.
        Click("GamePlay.SaveSelectedLevel 2");
        Assert.Equal(("2", 1), (PlayerPrefs.GetString("Level"), Application.loadedLevel));
        Click("GamePlay.Help");
        Assert.True(Script<GamePlay>().HelpGameObjects[1].activeSelf);
    }

    [Fact]
    public void G4_SkyAndLight()
    {
        Mission();
        GamePlay game = Script<GamePlay>();
        // Night sets its skybox with a light intensity of 1, and day sets intensity 1.2. SciFi and
        // the skyboxChange handlers swap the skybox.
        Click("GamePlay.Night");
        Assert.Equal((game.night, 1f), (RenderSettings.skybox, game.Dlight.intensity));
        Click("GamePlay.day");
        Assert.Equal((game.Day, 1.2f), (RenderSettings.skybox, game.Dlight.intensity));
        Click("GamePlay.SciFi");
        Assert.Same(game.Sci_Fi, RenderSettings.skybox);
        Click("skyboxChange.day");
        Assert.Same(game.Day, RenderSettings.skybox);
        Click("skyboxChange.SciFi");
        Assert.Same(game.Sci_Fi, RenderSettings.skybox);
    }

    [Theory]
    [InlineData("WatchAdForMissiles", 8, 6)]
    [InlineData("WatchAdForBullets", 1000, 150)]
    [InlineData("WatchAdforHealth", 400, 200)]
    public void G5_RewardsForAdsInTheMission(string reward, int start, int gain)
    {
        Mission();
        GamePlay game = Script<GamePlay>();
        // Reads the stat that the reward under test raises.
        System.Func<int> count = () => reward.Contains("Missiles") ? J3.missleAmmo : reward.Contains("Bullets") ? J3.ammo : J3.health;
        // Clearing the offer flags first lets the final check show that the reward sets its own
        // flag.
        J3.healthOffer = J3.ammoOffer = J3.missileOffer = false;
        // Offline, the click shows AdsResult[0] and changes nothing. Online, it plays one video,
        // adds the gain (8 to 14 missiles, 1000 to 1150 rounds, or 400 to 600 health) and shows
        // AdsResult[2].
        Application.internetReachability = NetworkReachability.NotReachable;
        Click("GamePlay." + reward);
        Assert.True(game.AdsResult[0].activeSelf);
        Assert.Equal(start, count());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Click("GamePlay." + reward);
        Assert.Equal(start + gain, count());
        Assert.True(game.AdsResult[2].activeSelf);
        Assert.Equal(1, Shown("Unity ad shown: video"));
        Assert.True(reward.Contains("Missiles") ? J3.missileOffer : reward.Contains("Bullets") ? J3.ammoOffer : J3.healthOffer);
    }

    [Fact]
    public void G6_CrosshairRadarAndDroneMarkers()
    {
        Mission();
        EngineHost.Step();
        // Nothing is drawn until the crosshair is switched on.
        Assert.Empty(EngineHost.Drawn);
        Click("GamePlay.crossImgOnOf");
        Assert.True(J3.crosshairOn);
        Assert.True(Find("Main Camera").GetComponent<RadarSystem>().enabled);
        // On the 1920 by 1080 screen, the 64 pixel crosshair sits at 928, 508, centred. A 60 pixel
        // marker is drawn at y = 1080 × 0.6 − 32 = 616.
        Assert.Contains(EngineHost.Drawn, d => d.rect.x == 960 - 32 && d.rect.y == 540 - 32 && d.rect.width == 64);
        Assert.Contains(EngineHost.Drawn, d => d.rect.width == 60 && d.rect.y == 1080 * 0.6f - 32);
        // Hiding the drone's mesh leaves a single drawing.
        EngineHost.SetVisible(Find("eyeBot").transform.Find("lookAtMesh").GetComponent<Renderer>(), false);
        EngineHost.Step();
        Assert.Single(EngineHost.Drawn);
    }
}
