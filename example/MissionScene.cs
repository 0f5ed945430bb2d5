using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Build indices 1 and 2: the mission with the selected robot, its enemies and pickups.</summary>
public static class MissionScene
{
    public const int Levels = 3;
    public static readonly Vector3 Spacing = new Vector3(300, 0, 0);

    public static void Load()
    {
        GameObject ui = Obj("UI", tag: "UI");
        GameObject healthBar = Obj("HealthBar", ui.transform);
        GameObject controls = Obj("Controls", ui.transform);
        GameObject failed = Obj("FailedPanel", ui.transform, active: false);
        Obj("PauseMenu", ui.transform, active: false);
        GameObject[] offers = { Obj("HealthOffer", ui.transform, active: false), Obj("AmmoOffer", ui.transform, active: false), Obj("MissileOffer", ui.transform, active: false) };
        Text rounds = Label("Rounds", ui.transform), missiles = Label("Missiles", ui.transform), health = Label("Health", ui.transform);
        Image healthFill = Add<Image>(Obj("HealthFill", healthBar.transform));

        var prefabs = new Prefabs();
        GameObject gamePlay = Obj("GamePlay");
        Add<AudioSource>(gamePlay);
        GamePlay game = Add<GamePlay>(gamePlay);
        game.HealthBar = healthBar;
        game.Controls = controls;
        game.UIcanvas = ui;
        game.AdsResult = Popups(ui.transform, "Ad");
        game.AdPannel = offers[0];
        game.AdPannel1 = offers[1];
        game.AdPannel2 = offers[2];
        game.Day = new Material { name = "Day" };
        game.night = new Material { name = "Night" };
        game.Sci_Fi = new Material { name = "SciFi" };
        game.Dlight = Add<Light>(Obj("Directional Light"));
        skyboxChange sky = Add<skyboxChange>(Obj("Sky"));
        sky.Day = game.Day;
        sky.Sci_Fi = game.Sci_Fi;
        game.Ground = Obj("Ground", position: new Vector3(0, -1000.5f, 0), tag: "ground");
        Body(game.Ground, 1000);
        game.groundTextures = new Texture[] { Blank };

        GameObject levels = Obj("LevelButtons", ui.transform);
        Obj("1", levels.transform);
        game.Levels = new GameObject[Levels - 1];
        game.LockedLevels = new GameObject[Levels - 1];
        game.missions = new GameObject[Levels];
        game.LevelPositions = new GameObject[Levels];
        game.HelpGameObjects = new GameObject[Levels];
        for (int i = 0; i < Levels; i++)
        {
            if (i > 0)
            {
                game.Levels[i - 1] = Obj((i + 1).ToString(), levels.transform);
                game.LockedLevels[i - 1] = Obj((i + 1) + "Locked", levels.transform);
            }
            game.HelpGameObjects[i] = Obj("Help" + (i + 1), ui.transform, active: false);
            game.LevelPositions[i] = Obj("Start" + (i + 1), position: Spacing * i);
            game.missions[i] = Mission(i + 1, Spacing * i, prefabs);
        }

        game.players = new GameObject[3];
        game.playersCameras = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            J3 j3 = PlayerRobot<J3>(prefabs);
            j3.healthbar = healthBar;
            j3.failedpanel = failed;
            j3.controls = controls;
            j3.remainingbullets = rounds;
            j3.remainingmissile = missiles;
            j3.remaininghealth = health;
            j3.healthimage = healthFill;
            j3.adPannel = offers[0];
            j3.ammoadpanel = offers[1];
            j3.missileadpanel = offers[2];
            j3.NormalCamera = j3.transform.Find("Main Camera").GetComponent<Camera>();
            j3.CrosshairImg = Blank;
            j3.LockOnnn = Blank;
            j3.Shell = prefabs.Shell;
            j3.ShellSpawn = j3.transform.Find("ShellSpawn");
            j3.MissileLoad = j3.transform.Find("MissileLoad").gameObject;
            j3.gameObject.SetActive(false);
            game.players[i] = j3.gameObject;
            game.playersCameras[i] = j3.NormalCamera.gameObject;
        }
    }

    /// <summary>The prefabs that scripts copy with Instantiate.</summary>
    public class Prefabs
    {
        public readonly GameObject PlayerBullet = Prefab("PlayerBullet", 0.3f, true), EnemyBullet = Prefab("EnemyBullet", 0.3f, true);
        public readonly GameObject Missile = Prefab("Missile", 0, false), Shell = Prefab("Shell", 0, false);
        public readonly GameObject Explosion = Prefab("Explosion", 0, false), LockOn = Prefab("LockOn", 0, false);
        public readonly GameObject[] Pickups = { Prefab("HealthPickup", 1, true, "powerUpHealth"), Prefab("AmmoPickup", 1, true, "powerUpAmmo"), Prefab("MissilePickup", 1, true, "powerUpMissle") };

        public Prefabs()
        {
            Add<playerBullet>(PlayerBullet);
            Add<Bullet>(EnemyBullet);
            Add<Missle>(Missile);
            Add<Rigidbody>(Shell);
            Add<DestroyAfterTime>(Explosion).waitTime = 2;
            Add<LockOnn>(LockOn);
        }
    }

    /// <summary>A player robot named and tagged "J3" with the parts its controller finds, and its camera.</summary>
    public static T PlayerRobot<T>(Prefabs prefabs) where T : MonoBehaviour
    {
        GameObject robot = Obj("J3", tag: "J3");
        Body(robot, 1.5f);
        Add<AudioSource>(robot);
        Add<Renderer>(robot);
        Obj("j3BulletSpawn", robot.transform, new Vector3(0, 1.5f, 2));
        Obj("missleSpawnL", robot.transform, new Vector3(-1, 2, 0));
        Obj("missleSpawnR", robot.transform, new Vector3(1, 2, 0));
        Add<AudioSource>(Obj("j3EnemyLookPoint", robot.transform, new Vector3(0, 2, 1)));
        Obj("Bullettarget", robot.transform, new Vector3(0, 1, 0));
        Obj("ShellSpawn", robot.transform, new Vector3(0.5f, 1.5f, 1));
        Obj("MissileLoad", robot.transform, new Vector3(0, 2, 0));
        GameObject cam = Obj("Main Camera", robot.transform, new Vector3(0, 3, -8), tag: "MainCamera");
        Add<Camera>(cam);
        Add<RadarSystem>(cam).enabled = false;
        T player = Add<T>(robot);
        var fields = typeof(T);
        fields.GetField("bullet").SetValue(player, prefabs.PlayerBullet);
        fields.GetField("missle").SetValue(player, prefabs.Missile);
        fields.GetField("explosion").SetValue(player, prefabs.Explosion);
        return player;
    }

    /// <summary>Level n's mission: a drone, a sentry gun and a pickup maker ahead of its start.</summary>
    static GameObject Mission(int n, Vector3 start, Prefabs prefabs)
    {
        GameObject mission = Obj("Mission" + n, position: start, active: false);
        Enemy<EyeBot>("eyeBot", mission.transform, new Vector3(0, 4, 40), prefabs, 1);
        Enemy<SentryGunForMechHeavy>("SentryGun", mission.transform, new Vector3(0, 0, 25), prefabs, 1.5f);
        PowerUpMaker maker = Add<PowerUpMaker>(Obj("PowerUpMaker", mission.transform, new Vector3(-30, 0, 10)));
        maker.healthPowerUp = prefabs.Pickups[0];
        maker.ammoPowerUp = prefabs.Pickups[1];
        maker.misslePowerUp = prefabs.Pickups[2];
        return mission;
    }

    /// <summary>A drone or sentry gun with the children, sounds and prefabs its script looks up.</summary>
    public static T Enemy<T>(string name, Transform parent, Vector3 position, Prefabs prefabs, float radius) where T : MonoBehaviour
    {
        GameObject enemy = Obj(name, parent, position);
        Body(enemy, radius, trigger: true);
        Add<Renderer>(enemy);
        Add<AudioSource>(enemy);
        Add<Animation>(enemy);
        Add<Animator>(enemy);
        Add<CharterScript>(enemy).enabled = false;
        GameObject head = Obj("lookAtMesh", enemy.transform, new Vector3(0, 1, 0));
        Add<Renderer>(head);
        Add<AudioSource>(head);
        Add<AudioSource>(Obj("gun", head.transform, new Vector3(0, 0, 1)));
        foreach (string side in new[] { "R", "L" })
        {
            GameObject gun = Obj("gun" + side, head.transform, new Vector3(side == "R" ? 0.5f : -0.5f, 0, 0.5f));
            Add<AudioSource>(gun);
            Obj("bulletSpawn" + side, Obj("gun" + side + "Barrel", gun.transform).transform, new Vector3(0, 0, 1));
            Obj("bulletSpawn" + side, enemy.transform, new Vector3(side == "R" ? 0.5f : -0.5f, 0, 1.5f));
        }
        Obj("bulletSpawn", enemy.transform, new Vector3(0, 0, 1.5f));
        T script = Add<T>(enemy);
        var type = typeof(T);
        type.GetField("bullet").SetValue(script, prefabs.EnemyBullet);
        type.GetField("explosion").SetValue(script, prefabs.Explosion);
        type.GetField("lockOn").SetValue(script, prefabs.LockOn);
        foreach (var f in type.GetFields())
        {
            if (f.FieldType == typeof(Texture2D)) f.SetValue(script, Blank);
            if (f.FieldType == typeof(CharterScript)) f.SetValue(script, enemy.GetComponent<CharterScript>());
            if (f.FieldType == typeof(Animator)) f.SetValue(script, enemy.GetComponent<Animator>());
            if (f.FieldType == typeof(Animation)) f.SetValue(script, enemy.GetComponent<Animation>());
        }
        return script;
    }
}
