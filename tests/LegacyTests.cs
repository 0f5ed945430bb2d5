/*
 * Tests the legacy Cam and its menu icons in scenes built by hand. CameraScene makes every object
 * Cam reads and fills Cam's public fields by reflection from the Textures names, and PlayScene
 * provides the play camera spot and a J3. Start registers both scenes, loads scene 0, sets
 * Cam.gameState and steps once. Tests then change states and compare Shown(), each texture's
 * enabled flag, with Only(...), both in Textures order. The static cam is reassigned whenever
 * CameraScene runs, so after scene 0 reloads it refers to the newest Cam.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The legacy menu camera and its icons, in scenes built with the objects they look up.</summary>
public class LegacyTests : EngineTest
{
    /// <summary>
    /// Each name must equal a public Cam field for GetField to find it, and this order fixes the
    /// positions in Shown and Only.
    /// </summary>
    static readonly string[] Textures = { "bullet", "health", "iconControls", "iconMainMenu", "iconRetry", "iconStart", "iconVictory", "menuControls", "menuGameOver", "missle", "title" };

    static Cam cam;

    /// <summary>Scene 0: the camera, its GUI set with the four clickable icons, and the two music sources.</summary>
    static void CameraScene()
    {
        GameObject gui = Obj("allGUI");
        cam = Add<Cam>(Obj("Camera"));
        cam.allGui = gui;
        cam.cityAudio = Obj("cityAudio");
        cam.menuAudio = Obj("menuAudio");
        Add<AudioSource>(cam.cityAudio);
        Add<AudioSource>(cam.menuAudio).Play();
        cam.lockOnGUI = Obj("lockOnGUI", default, gui.transform);
        Add<Renderer>(cam.lockOnGUI);
        foreach (string name in Textures)
        {
            GameObject icon = Obj(name, default, gui.transform);
            typeof(Cam).GetField(name).SetValue(cam, Add<GUITexture>(icon));
            // Only iconControls, iconMainMenu, iconRetry and iconStart get a sound and a Menus
            // wired to both music objects. iconVictory and the plain textures are not clickable.
            if (!name.StartsWith("icon") || name == "iconVictory") continue;
            Add<AudioSource>(icon);
            Menus menu = Add<Menus>(icon);
            menu.cityAudio = cam.cityAudio;
            menu.menuAudio = cam.menuAudio;
        }
        foreach (string name in new[] { "textAmmo", "textHealth", "textMissleAmmo" })
            typeof(Cam).GetField(name).SetValue(cam, Add<GUIText>(Obj(name, default, gui.transform)));
    }

    /// <summary>Scene 1: where the camera sits in play, and the player robot (its controller off).</summary>
    static void PlayScene()
    {
        Obj("cameraPos", new Vector3(1, 2, 3)).transform.rotation = Quaternion.Euler(0, 90, 0);
        // Disabled so that J3's own Update never runs during these tests.
        Add<J3>(Obj("J3")).enabled = false;
    }

    static bool[] Shown() => Textures.Select(n => ((GUITexture)typeof(Cam).GetField(n).GetValue(cam)).enabled).ToArray();

    /// <summary>
    /// True wherever a texture is named. For example, Only("title") is true only at index 10, the
    /// last entry.
    /// </summary>
    static bool[] Only(params string[] names) => Textures.Select(names.Contains).ToArray();

    /// <summary>
    /// The state is set after the load and before the step, so Cam's first update already sees it.
    /// </summary>
    static void Start(string state, System.Action scene0 = null)
    {
        EngineHost.RegisterScene(0, scene0 ?? CameraScene);
        EngineHost.RegisterScene(1, PlayScene);
        EngineHost.LoadScene(0);
        Cam.gameState = state;
        EngineHost.Step();
    }

    [Fact]
    public void L1_CameraAndGuiStates()
    {
        // Stale camera and GUI objects are made before the new ones, and after the first step both
        // must be gone. The ?? passes null only when neither is found.
        Start("mainMenu", () => { Obj("oldCamera"); Obj("oldGUI"); CameraScene(); });
        Assert.Null(GameObject.Find("oldCamera") ?? GameObject.Find("oldGUI"));
        Assert.Equal(Only("title", "iconStart", "iconControls"), Shown());
        Assert.True(cam.lockOnGUI.GetComponent<Renderer>().enabled);

        Cam.gameState = "gameOver";
        EngineHost.Step();
        Assert.Equal(Only("menuGameOver", "iconRetry", "iconMainMenu"), Shown());
        Assert.False(cam.cityAudio.GetComponent<AudioSource>().isPlaying);
        // Across the load to scene 1, the Camera and allGUI objects must survive, while the
        // victory set of textures is shown.
        Application.LoadLevel(1);
        EngineHost.Step();
        Cam.gameState = "victory";
        EngineHost.Step();
        Assert.Equal(Only("iconVictory", "iconRetry", "iconMainMenu"), Shown());
        Assert.True(GameObject.Find("Camera") && GameObject.Find("allGUI"));

        J3.health = 250;
        J3.ammo = 900;
        J3.missleAmmo = 6;
        Cam.gameState = "play";
        EngineHost.Step();
        Assert.Equal(Only("bullet", "health", "missle"), Shown());
        Assert.Equal(("250", "900", "6"), (cam.textHealth.text, cam.textAmmo.text, cam.textMissleAmmo.text));
        // Rects are compared as strings, which hides float differences below the printed
        // precision; the health icon is expected at 160 by 135 in the corner.
        Assert.Equal(new Rect(0, 0, 160, 135).ToString(), cam.health.pixelInset.ToString());
        // In play the camera moves to PlayScene's cameraPos: position (1, 2, 3), facing yaw 90.
        Assert.True(cam.transform.position == new Vector3(1, 2, 3));
        Assert.Equal(90, cam.transform.eulerAngles.y, 1);

        // Escape in play must request quit, remove J3 and switch to makeSelection. The next frame
        // adds the retry and main menu icons over the HUD.
        EngineHost.Press(KeyCode.Escape);
        EngineHost.Step();
        Assert.True(EngineHost.QuitRequested);
        Assert.Null(GameObject.Find("J3"));
        Assert.Equal("makeSelection", Cam.gameState);
        EngineHost.Step();
        Assert.Equal(Only("bullet", "health", "missle", "iconRetry", "iconMainMenu"), Shown());
        EngineHost.Release(KeyCode.Escape);

        Cam.gameState = "play";
        // With J3's object gone, changing its health must leave the text at 250.
        J3.health = 100;
        EngineHost.Step();
        Assert.Equal("250", cam.textHealth.text);

        Cam.gameState = "controls";
        EngineHost.Step();
        Assert.Equal(Only("menuControls"), Shown());
        Assert.Equal(new Rect(0, 0, 1920, 1080).ToString(), cam.menuControls.pixelInset.ToString());
        // Escape on the controls screen returns to the main menu.
        EngineHost.Press(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal("mainMenu", Cam.gameState);
        EngineHost.Release(KeyCode.Escape);

        Cam.gameState = "victory";
        // Reloading scene 0 takes two frames before the state reads mainMenu again, even when it
        // was victory.
        Application.LoadLevel(0);
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal("mainMenu", Cam.gameState);
    }

    [Theory]
    [InlineData("iconStart", "play", 1)]
    [InlineData("iconControls", "controls", 0)]
    [InlineData("iconRetry", "play", 1)]
    [InlineData("iconMainMenu", "mainMenu", 0)]
    public void L2_MenuIcons(string iconName, string state, int scene)
    {
        Start("gameOver");
        GameObject icon = GameObject.Find(iconName);
        // Hovering plays the icon's sound and scales it to 1.05, and pointing away restores a
        // scale of 1.
        EngineHost.PointAt(icon);
        EngineHost.Step();
        Assert.True(icon.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1.05f, icon.transform.localScale.x, 3);
        EngineHost.PointAt(null);
        EngineHost.Step();
        Assert.Equal(1, icon.transform.localScale.x, 3);

        Cam oldCam = cam;
        EngineHost.PointAt(icon);
        EngineHost.Press(KeyCode.Mouse0);
        EngineHost.Step();
        // Start and Retry go to play in scene 1, Controls stays in scene 0, and Main Menu reloads
        // scene 0. City music plays only in play, and menu music stops only for Start.
        Assert.Equal((state, scene), (Cam.gameState, Application.loadedLevel));
        Assert.Equal(state == "play", cam.cityAudio.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(iconName != "iconStart", cam.menuAudio.GetComponent<AudioSource>().isPlaying);
        EngineHost.Step();
        // One frame later exactly one Cam exists. The old one survives in every case except Main
        // Menu, where the reloaded scene's Cam replaces it.
        Assert.Single(GameObject.FindObjectsOfType(typeof(Cam)));
        Assert.Equal(iconName != "iconMainMenu", (bool)oldCam);
    }

    [Fact]
    public void L3_Lockon()
    {
        Camera main = Add<Camera>(Obj("Main Camera"));
        Lockon lockon = Add<Lockon>(Obj("lockon"));
        EngineHost.Step();
        // After one frame the lockon holds the Camera on the object named "Main Camera", checked
        // by reference.
        Assert.Same(main, lockon.Cam);
    }
}
