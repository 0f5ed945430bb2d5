/*
 * Builds the first scene. It makes an ADManager object, then a Canvas whose Loading object gets an
 * empty fill bar, a percentage label, the Exit object and the hidden Menu. A UIManager object then
 * gets a UI_Manager, which is given the labels, robot carousel, popups and level buttons it reads.
 * Menu and the level loading screen start inactive, so only Loading and Exit are active under the
 * canvas once the scene is built.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Build index 0: the loading screen, then robot and level selection.</summary>
public static class MenuScene
{
    public static void Load()
    {
        Add<ADManager>(Obj("ADManager"));
        GameObject canvas = Obj("Canvas");
        GameObject menu = Obj("Menu", canvas.transform, active: false);

        LoadingWait loading = Add<LoadingWait>(Obj("Loading", canvas.transform));
        loading.full = Add<Image>(Obj("Bar", loading.transform));
        loading.full.fillAmount = 0;
        loading.percentage = Label("Percent", loading.transform);
        loading.menu = menu;
        loading.exit = Obj("Exit", canvas.transform);

        GameObject ui = Obj("UIManager");
        Add<AudioSource>(ui);
        UI_Manager manager = Add<UI_Manager>(ui);
        manager.score = Label("Score", menu.transform);
        manager.price = Label("Price", menu.transform);
        manager.CarsSelection = Obj("CarsSelection", menu.transform);
        manager.nextb = Obj("Next", manager.CarsSelection.transform);
        manager.previousb = Obj("Previous", manager.CarsSelection.transform);
        manager.SelectButton = Obj("SelectButton", manager.CarsSelection.transform);
        Add<Image>(manager.SelectButton);
        Label("Text", manager.SelectButton.transform);
        manager.LockIcon = Obj("LockIcon", manager.CarsSelection.transform);
        manager.Selectb = new Sprite();
        manager.wachadd = new Sprite();
        manager.scorePannel = Obj("ScorePanel", menu.transform, active: false);
        manager.AdsResult = Popups(menu.transform, "Ad");
        // One price per robot built below, indexes 0 to 2, the first costing 0.
        manager.RobotPrice = new[] { 0, 300, 600 };
        manager.Cars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Each robot starts hidden, with its Animator and CharterScript turned off, so those
            // two get no Update until something enables them.
            GameObject robot = Obj("Robot" + i, manager.CarsSelection.transform, active: false);
            Add<rotater>(robot);
            Add<Animator>(robot).enabled = false;
            Add<CharterScript>(robot).enabled = false;
            manager.Cars[i] = robot;
        }

        manager.LevelSelection = Obj("LevelSelection", menu.transform, active: false);
        Obj("1", manager.LevelSelection.transform);
        // Level 1 gets its button but no entry here, so Levels and LockedLevels start at level 2:
        // index 0 is level 2 and index 1 is level 3.
        manager.Levels = new[] { Obj("2", manager.LevelSelection.transform), Obj("3", manager.LevelSelection.transform) };
        manager.LockedLevels = new[] { Obj("2Locked", manager.LevelSelection.transform), Obj("3Locked", manager.LevelSelection.transform) };
        manager.LoadingScreen = Obj("LevelLoading", canvas.transform, active: false);
    }
}
