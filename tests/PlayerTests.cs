/*
 * Runs the same player checks against J3 and the other controllers J4 to J6 on the mission robot,
 * with each test taking the controller type from Players. Values are read through Get, which calls
 * the controller's GetAmmo, GetHealth or GetMissleAmmo by reflection because the type is known
 * only at run time. The enemy list, target lock and offer flags are read from J3's statics for
 * every type. Tests place the robot relative to the mission's drone and sentry, fire with the
 * mouse buttons, run game time, and check ammo, homing, pickups, damage, the HUD, refill offers,
 * the end states and footsteps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player robot's jobs, for J3 (the game's player) and J4-J6 on the same robot.</summary>
public class PlayerTests : GameTest
{
    /// <summary>
    /// Each row holds one controller type for MemberData.
    /// </summary>
    public static IEnumerable<object[]> Players => new[] { typeof(J3), typeof(J4), typeof(J5), typeof(J6) }.Select(t => new object[] { t });

    /// <summary>
    /// Calls a public parameterless getter by name; a missing method or a non-int result makes the
    /// test throw.
    /// </summary>
    static int Get(Component player, string getter) => (int)player.GetType().GetMethod(getter).Invoke(player, null);

    /// <summary>
    /// Takes the first MonoBehaviour on the robot, so the controller must come before any other
    /// script on it.
    /// </summary>
    static MonoBehaviour Player(GameObject robot) => robot.GetComponent<MonoBehaviour>();

    static List<GameObject> Named(string name) => EngineHost.Objects.Where(g => g.name == name).ToList();

    /// <summary>Fires a volley with the right button, and dismisses a refill offer that paused the game.</summary>
    static void Volley(Type type)
    {
        Key(KeyCode.Mouse1);
        // A refill offer freezes time, and ok is the type's own handler for dismissing it.
        if (Time.timeScale == 0) Click(type.Name + ".ok");
    }

    [Theory]
    [MemberData(nameof(Players))]
    public void P1_PulseRifle(Type type)
    {
        GameObject robot = Mission(type);
        MonoBehaviour player = Player(robot);
        robot.transform.position = new Vector3(0, 0, 30);
        Transform drone = Find("eyeBot").transform;
        // One second of fire costs 8 to 10 of the 1000 rounds, with one bullet object per round;
        // only J3 also drops a shell per round.
        Game.Do("hold Mouse0 1");
        int spent = 1000 - Get(player, "GetAmmo");
        Assert.InRange(spent, 8, 10);
        Assert.Equal(spent, Named("PlayerBullet(Clone)").Count);
        Assert.Equal(type == typeof(J3) ? spent : 0, Named("Shell(Clone)").Count);
        // Half a second later, all bullets, or all but one still in flight, sit on the drone,
        // which shows that they home in.
        Game.Run(0.5f);
        int homed = Named("PlayerBullet(Clone)").Count(b => b.transform.position == drone.position);
        Assert.InRange(homed, spent - 1, spent);

        // With the drone's mesh hidden, new bullets must not reach it, so the count on the drone
        // stays the same.
        EngineHost.SetVisible(drone.Find("lookAtMesh").GetComponent<Renderer>(), false);
        Game.Do("hold Mouse0 0.5");
        Game.Run(0.5f);
        Assert.Equal(homed, Named("PlayerBullet(Clone)").Count(b => b.transform.position == drone.position));
    }

    [Theory]
    [InlineData(typeof(J3), 30)]
    [InlineData(typeof(J4), 30)]
    [InlineData(typeof(J5), 30)]
    [InlineData(typeof(J6), 30)]
    [InlineData(typeof(J4), 20)]
    public void P2_HomingMissiles(Type type, float distance)
    {
        GameObject robot = Mission(type);
        MonoBehaviour player = Player(robot);
        robot.transform.position = new Vector3(0, 0, 40 - distance);
        int missiles = Get(player, "GetMissleAmmo"), kills = level.enemycount;
        // Compares distance with a range of 120 for J3 and 15 for the others. For example, J4 at
        // 20 is out of range.
        bool inRange = distance < (type == typeof(J3) ? 120 : 15);
        Volley(type);
        // In range, a volley spends two missiles, makes two missile objects and kills the drone
        // within 1.5 seconds. Out of range, nothing is spent and the drone lives. Either way no
        // missile remains.
        Assert.Equal(inRange ? missiles - 2 : missiles, Get(player, "GetMissleAmmo"));
        Assert.Equal(inRange ? 2 : 0, Named("Missile(Clone)").Count);
        Game.Run(1.5f);
        Assert.Equal(!inRange, Find("eyeBot"));
        Assert.Equal(inRange ? kills + 1 : kills, level.enemycount);
        Assert.Empty(Named("Missile(Clone)"));
    }

    [Theory]
    [MemberData(nameof(Players))]
    public void P3_TargetsAndLockOn(Type type)
    {
        GameObject robot = Mission(type);
        GameObject drone = Find("eyeBot"), sentry = Find("SentryGun");
        // Both enemies start listed, drone first, and F steps the lock to 1 and back to 0.
        Assert.Equal(new[] { drone, sentry }, J3.GetEnemyList());
        Key(KeyCode.F);
        Assert.Equal(1, J3.GetCurrentTarget());
        Key(KeyCode.F);
        Assert.Equal(0, J3.GetCurrentTarget());
        // SetCurrentTarget is called as a static on the type under test; 2 is past the end of the
        // list, and the lock ends on 1.
        type.GetMethod("SetCurrentTarget").Invoke(null, new object[] { 2 });
        Assert.Equal(1, J3.GetCurrentTarget());

        // Moving 200 units back empties the list and returning refills both entries. Hiding the
        // sentry then drops it without a Step.
        robot.transform.position = new Vector3(0, 0, -200);
        EngineHost.Step();
        Assert.Empty(J3.GetEnemyList());
        robot.transform.position = Vector3.zero;
        EngineHost.Step();
        Assert.Equal(2, J3.GetEnemyList().Count);
        EngineHost.SetVisible(sentry.GetComponent<Renderer>(), false);
        Assert.Equal(new[] { drone }, J3.GetEnemyList());
    }

    [Fact]
    public void P3_TargetsAndLockOn_MarkerFliesToTheCurrentTarget()
    {
        Mission();
        Transform sentry = Find("SentryGun").transform, cam = Find("Main Camera").transform;
        // At the start one marker exists, and it reaches the drone after 2.5 seconds. F destroys
        // it and makes a new one for the sentry.
        GameObject droneMarker = Named("LockOn(Clone)").Single();
        Game.Run(2.5f);
        Assert.True(droneMarker.transform.position == Find("eyeBot").transform.position);
        Key(KeyCode.F);
        Assert.False(droneMarker);
        GameObject marker = Named("LockOn(Clone)").Single();
        EngineHost.Step();
        // The new marker's scale starts equal to its distance from the sentry, and it sits no more
        // than 1 unit nearer the sentry than the camera. It shrinks as it flies: over 10 smaller
        // after 0.5 seconds, and on the sentry at scale 0.5 after 2 seconds.
        float start = Vector3.Distance(marker.transform.position, sentry.position);
        Assert.Equal(start, marker.transform.localScale.x, 1);
        Assert.True(Vector3.Distance(cam.position, sentry.position) - start < 1);
        Game.Run(0.5f);
        Assert.True(marker.transform.localScale.x < start - 10);
        Game.Run(1.5f);
        Assert.True(marker.transform.position == sentry.position);
        Assert.Equal(0.5f, marker.transform.localScale.x);
        // Pressing F again removes the marker.
        Key(KeyCode.F);
        Assert.False(marker);
    }

    [Theory]
    [MemberData(nameof(Players))]
    public void P4_Pickups(Type type)
    {
        GameObject robot = Mission(type);
        MonoBehaviour player = Player(robot);
        AudioSource chime = robot.transform.Find("j3EnemyLookPoint").GetComponent<AudioSource>();
        // Each pickup is paired with its getter and gain: health +50, ammo +100, missiles +4.
        foreach (var (pickup, getter, gain) in new[] { ("HealthPickup(Clone)", "GetHealth", 50), ("AmmoPickup(Clone)", "GetAmmo", 100), ("MissilePickup(Clone)", "GetMissleAmmo", 4) })
        {
            GameObject taken = Find(pickup);
            int before = Get(player, getter);
            // Stopping the chime first makes isPlaying prove a new play.
            chime.Stop();
            // One frame on the pickup collects it, and the robot is moved back before the checks.
            robot.transform.position = taken.transform.position;
            EngineHost.Step();
            robot.transform.position = Vector3.zero;
            Assert.Equal(before + gain, Get(player, getter));
            Assert.True(chime.isPlaying);
            // The collected pickup is gone, a new one with the same name exists, and each
            // PowerUpMaker queue reads 1.
            Assert.False(taken);
            Assert.True(Find(pickup));
            Assert.Equal((1, 1, 1), (PowerUpMaker.healthQue, PowerUpMaker.ammoQue, PowerUpMaker.jetPackQue));
        }
    }

    [Theory]
    [MemberData(nameof(Players))]
    public void P5_EnemyFire(Type type)
    {
        GameObject robot = Mission(type);
        // 500 units back, the only damage comes from the bullets made here.
        robot.transform.position = new Vector3(0, 0, -500);
        GameObject shot = Script<EyeBot>().bullet;
        for (int hits = 1; hits <= 2; hits++)
        {
            // Each bullet is the drone's prefab, tagged as enemy fire and aimed at the
            // Bullettarget object. One hit costs 1 health: 399, then 398.
            GameObject b = UnityEngine.Object.Instantiate(shot, robot.transform.position + new Vector3(3, 5, 10), Quaternion.identity);
            b.tag = "bulletEnemy";
            b.GetComponent<Bullet>().SetTarget(Find("Bullettarget"));
            Game.Run(0.5f);
            Assert.Equal(400 - hits, Get(Player(robot), "GetHealth"));
        }
    }

    [Theory]
    [MemberData(nameof(Players))]
    public void P6_BoundsAndHud(Type type)
    {
        GameObject robot = Mission(type);
        MonoBehaviour player = Player(robot);
        EngineHost.Step();
        // Rounds starts at 1000, the Health label is filled only for J3, and the bar starts full.
        Assert.Equal("1000", Find("Rounds").GetComponent<Text>().text);
        Assert.Equal(Get(player, "GetMissleAmmo").ToString(), Find("Missiles").GetComponent<Text>().text);
        Assert.Equal(type == typeof(J3) ? "400" : "", Find("Health").GetComponent<Text>().text);
        Assert.Equal(1, Find("HealthFill").GetComponent<Image>().fillAmount);
        // Five health rewards of 200 would reach 1400, but health is capped at 1000. J3 uses
        // GamePlay's handler, and the others use their own.
        for (int i = 0; i < 5; i++) Click((type == typeof(J3) ? "GamePlay" : type.Name) + ".WatchAdforHealth");
        Assert.Equal(1000, Get(player, "GetHealth"));
        // Firing updates the Rounds label to the new ammo count.
        Game.Do("hold Mouse0 0.5");
        Assert.Equal(Get(player, "GetAmmo").ToString(), Find("Rounds").GetComponent<Text>().text);
    }

    [Theory]
    [MemberData(nameof(Players))]
    public void P7_RefillOffers(Type type)
    {
        GameObject robot = Mission(type);
        MonoBehaviour player = Player(robot);
        GameObject offer = Find("UI").transform.Find("MissileOffer").gameObject;
        robot.transform.position = new Vector3(0, 0, 30);
        // The offer appears once missiles fall to the threshold or one below it: 2 for J3 and 4
        // for the others.
        int threshold = type == typeof(J3) ? 2 : 4;
        for (int round = 0; round < 2; round++)
        {
            // Fires up to five volleys, stopping as soon as time freezes.
            for (int i = 0; i < 5 && Time.timeScale > 0; i++) Key(KeyCode.Mouse1);
            Assert.Equal(0, Time.timeScale);
            Assert.True(offer.activeSelf);
            Assert.InRange(Get(player, "GetMissleAmmo"), threshold - 1, threshold);
            // ok resumes time after a frame, and a missile reward then adds 6.
            Click(type.Name + ".ok");
            EngineHost.Step();
            Assert.Equal(1, Time.timeScale);
            int missiles = Get(player, "GetMissleAmmo");
            Click((type == typeof(J3) ? "GamePlay" : type.Name) + ".WatchAdForMissiles");
            Assert.Equal(missiles + 6, Get(player, "GetMissleAmmo"));
            // The offer is hidden by hand so that the second round can show it appearing again.
            offer.SetActive(false);
        }
    }

    [Theory]
    [MemberData(nameof(Players))]
    public void P8_WinAndLose(Type type)
    {
        GameObject robot = Mission(type);
        robot.transform.position = new Vector3(0, 0, 30);
        // Each volley kills one of the two enemies. After the first the game is still in play, and
        // after the second it is victory with the cursor unlocked.
        Volley(type);
        Game.Run(1);
        Assert.Equal("play", Cam.gameState);
        Volley(type);
        Game.Run(1);
        Assert.Equal("victory", Cam.gameState);
        Assert.False(CFScreen.lockCursor);

        // A fresh mission with music playing is left for up to 60 seconds (30 runs of 2) for the
        // enemies to destroy the robot, with offers dismissed along the way.
        robot = Mission(type);
        GamePlay game = Script<GamePlay>();
        AudioSource music = game.GetComponent<AudioSource>();
        music.Play();
        int banners = Shown("Google banner shown: BottomRight Banner");
        for (int i = 0; i < 30 && robot; i++)
        {
            Game.Run(2);
            if (robot && Time.timeScale == 0) Click(type.Name + ".ok");
        }
        // Losing stops the music, sets gameOver, leaves an explosion and the failed panel, hides
        // the controls and unlocks the cursor.
        Assert.False(robot);
        Assert.False(music.isPlaying);
        Assert.Equal("gameOver", Cam.gameState);
        Assert.True(Find("Explosion(Clone)"));
        Assert.True(Find("UI").transform.Find("FailedPanel").gameObject.activeSelf);
        Assert.False(game.Controls.activeSelf || CFScreen.lockCursor);
        // Only J3 freezes time, sets gameOver and shows one more bottom right banner.
        Assert.Equal(type == typeof(J3) ? 0 : 1, Time.timeScale);
        if (type == typeof(J3)) Assert.True(J3.gameOver && Shown("Google banner shown: BottomRight Banner") == banners + 1);
    }

    [Theory]
    [MemberData(nameof(Players))]
    public void P9_Footsteps(Type type)
    {
        GameObject robot = Mission(type);
        AudioSource steps = robot.GetComponent<AudioSource>();
        foreach (KeyCode key in new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D })
        {
            // Each of W, A, S and D plays the footsteps while held and stops them on release, one
            // frame each.
            EngineHost.Press(key);
            EngineHost.Step();
            Assert.True(steps.isPlaying);
            EngineHost.Release(key);
            EngineHost.Step();
            Assert.False(steps.isPlaying);
        }
    }
}
