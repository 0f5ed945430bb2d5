/*
 * Builds a mission scene: a canvas tagged UI with HUD labels, a health bar and hidden panels, plus
 * a GamePlay object that gets those parts, three materials, a light, a sky and a ground. It then
 * makes one hidden mission, one start marker and one hidden help panel per level. Load<T> ends
 * with three hidden robots, each with controller T and its own hidden camera. Script fields are
 * filled by reflection from maps keyed by field name; PlayerRobot skips unknown keys, while Enemy
 * throws if bullet, explosion or lockOn is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Build indices 1 and 2: the mission with the selected robot, its enemies and pickups.</summary>
public static class MissionScene
{
    /// <summary>
    /// Sizes missions, LevelPositions and HelpGameObjects; Levels and LockedLevels hold one fewer,
    /// because level 1 has a button but no entry in them.
    /// </summary>
    public const int Levels = 3;
    /// <summary>
    /// Level n sits at Spacing * (n - 1): level 1 at x 0, level 2 at x 300, level 3 at x 600.
    /// </summary>
    public static readonly Vector3 Spacing = new Vector3(300, 0, 0);

    /// <summary>T is the player robot's controller: J3 in the game, J4, J5 or J6 on the same robot.</summary>
    public static void Load<T>() where T : MonoBehaviour
    {
        GameObject ui = Obj("UI", tag: "UI");
        GameObject healthBar = Obj("HealthBar", ui.transform);
        GameObject controls = Obj("Controls", ui.transform);
        GameObject failed = Obj("FailedPanel", ui.transform, active: false);
        Obj("PauseMenu", ui.transform, active: false);
        // Order matters: index 0 health, 1 ammo, 2 missile, matching AdPannel, AdPannel1 and
        // AdPannel2 below and the adPannel, ammoadpanel and missileadpanel keys of hud.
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
        // The ground is centred 1000.5 below the origin with radius 1000, so its top is at y -0.5.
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
        // For i = 0 only level 1's help panel, start marker and mission are made. From i = 1 each
        // pass also adds a button pair at index i - 1, so i = 2 writes Levels[1] named 3 and
        // LockedLevels[1] named 3Locked.
        for (int i = 0; i < Levels; i++)
        {
            if (i > 0)
            {
                game.Levels[i - 1] = Obj((i + 1).ToString(), levels.transform);
                game.LockedLevels[i - 1] = Obj((i + 1) + "Locked", levels.transform);
            }
            game.HelpGameObjects[i] = Obj("Help" + (i + 1), ui.transform, active: false);
            game.LevelPositions[i] = Obj("Start" + (i + 1), position: Spacing * i);
            // Each mission is placed at the same point as its start marker, so its enemies keep
            // the same offsets from the start in every level.
            game.missions[i] = Mission(i + 1, Spacing * i, prefabs);
        }

        game.players = new GameObject[3];
        game.playersCameras = new GameObject[3];
        // Keys are field names on T. PlayerRobot copies this map for each robot, so all three
        // robots get the same HUD objects.
        var hud = new Dictionary<string, object>
        {
            ["healthbar"] = healthBar, ["failedpanel"] = failed, ["controls"] = controls, ["remainingbullets"] = rounds,
            ["remainingmissile"] = missiles, ["remaininghealth"] = health, ["healthimage"] = healthFill, ["adPannel"] = offers[0],
            ["ammoadpanel"] = offers[1], ["missileadpanel"] = offers[2], ["AdsResult"] = game.AdsResult,
        };
        // Each robot's camera stands apart from it, behind where the loaded level starts it.
        int.TryParse(PlayerPrefs.GetString("Level"), out int level);
        // TryParse leaves level at 0 when the saved text is not a whole number, and 0 or any level
        // past 3 falls back to level 1's start. A saved "2" gives (300, 0, 0), so the camera goes
        // to (300, 3, -8).
        Vector3 start = level >= 1 && level <= Levels ? Spacing * (level - 1) : Vector3.zero;
        for (int i = 0; i < 3; i++)
        {
            GameObject cam = Obj("Main Camera", position: start + new Vector3(0, 3, -8), active: false, tag: "MainCamera");
            T player = PlayerRobot<T>(prefabs, hud, cam);
            // The robot is hidden before any frame runs, so its scripts get no Start or Update
            // until something activates it.
            player.gameObject.SetActive(false);
            game.players[i] = player.gameObject;
            game.playersCameras[i] = cam;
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
            // The field initializers have already built these objects and taken them out of the
            // scene, so scripts added here land on the templates and reach play only through
            // copies.
            Add<playerBullet>(PlayerBullet);
            Add<Bullet>(EnemyBullet);
            Add<Missle>(Missile);
            Add<Rigidbody>(Shell);
            Add<DestroyAfterTime>(Explosion).waitTime = 2;
            Add<LockOnn>(LockOn);
        }
    }

    /// <summary>A player robot named and tagged "J3" with the parts its controller finds, seen by cam.</summary>
    public static T PlayerRobot<T>(Prefabs prefabs, Dictionary<string, object> hud, GameObject cam) where T : MonoBehaviour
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
        foreach (string flame in new[] { "particleJetpackPrefab", "particleJetpack2", "particleJetpackSmoke2", "particleJetpackSmoke" })
            Add<Renderer>(Obj(flame, robot.transform, new Vector3(0, 1, -1)));
        Add<RadarSystem>(cam).enabled = false;
        // A new dictionary is copied from hud, so each robot's own ShellSpawn, MissileLoad and
        // camera never land in the shared map.
        var parts = new Dictionary<string, object>(hud)
        {
            ["bullet"] = prefabs.PlayerBullet, ["missle"] = prefabs.Missile, ["explosion"] = prefabs.Explosion, ["Shell"] = prefabs.Shell,
            ["ShellSpawn"] = Obj("ShellSpawn", robot.transform, new Vector3(0.5f, 1.5f, 1)).transform,
            ["MissileLoad"] = Obj("MissileLoad", robot.transform, new Vector3(0, 2, 0)), ["NormalCamera"] = Add<Camera>(cam),
            ["CrosshairImg"] = Blank, ["LockOnnn"] = Blank,
        };
        T player = Add<T>(robot);
        // GetField sees only public fields. A key with no such field is skipped by ?., but a value
        // of the wrong type makes SetValue throw. Fields are filled after Add<T>, so anything that
        // reads them must run later.
        foreach (var part in parts) typeof(T).GetField(part.Key)?.SetValue(player, part.Value);
        return player;
    }

    /// <summary>Level n's mission: a drone, a sentry gun and a pickup maker ahead of its start.</summary>
    static GameObject Mission(int n, Vector3 start, Prefabs prefabs)
    {
        // The mission starts hidden at its level's start, and its children are placed relative to
        // it: for level 2 the drone ends up at (300, 4, 40).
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
            // Each side gets two objects with the same bulletSpawn name: one at the tip of the
            // barrel under the head, and one on the body at z 1.5.
            Obj("bulletSpawn" + side, Obj("gun" + side + "Barrel", gun.transform).transform, new Vector3(0, 0, 1));
            Obj("bulletSpawn" + side, enemy.transform, new Vector3(side == "R" ? 0.5f : -0.5f, 0, 1.5f));
        }
        Obj("bulletSpawn", enemy.transform, new Vector3(0, 0, 1.5f));
        T script = Add<T>(enemy);
        var type = typeof(T);
        // Each of these three lookups throws if T has no public field of that name, unlike the
        // ?.-guarded fill in PlayerRobot.
        type.GetField("bullet").SetValue(script, prefabs.EnemyBullet);
        type.GetField("explosion").SetValue(script, prefabs.Explosion);
        type.GetField("lockOn").SetValue(script, prefabs.LockOn);
        // Matching is by exact field type, so a field declared as Texture rather than Texture2D
        // stays empty. Animator, Animation and CharterScript fields get the components on the
        // enemy's root, not on lookAtMesh.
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
