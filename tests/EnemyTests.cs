/*
 * Checks each enemy type inside a running mission. Spawn deletes the level's "Mission1" object and
 * then creates the chosen type through MissionScene's generic Enemy method. Each test lets game
 * time pass and checks that the enemy turned toward the robot, fired, played its gun sound, hurt
 * J3 and joined J3's enemy list. It then shoots the enemy down and checks the explosion, the kill
 * count and the emptied list. LeaveTheList is shared by the drone and sentry tests, and it removes
 * the two entries it adds to the list.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The enemies, each variant in the mission in place of the level's own enemies.</summary>
public class EnemyTests : GameTest
{
    /// <summary>
    /// Unity destroys objects at the end of the frame, so the Step must come before the enemy is
    /// created. The type arrives as a test argument, so Enemy is closed over it by reflection. The
    /// arguments go in this order: name, null, position, a new Prefabs, radius.
    /// </summary>
    static Component Spawn(Type type, string name, Vector3 position, float radius)
    {
        UnityEngine.Object.Destroy(Find("Mission1"));
        EngineHost.Step();
        var spawn = typeof(MissionScene).GetMethod("Enemy").MakeGenericMethod(type);
        return (Component)spawn.Invoke(null, new object[] { name, null, position, new MissionScene.Prefabs(), radius });
    }

    /// <summary>
    /// Matches whole names, so instantiated copies must be looked up with Unity's "(Clone)" suffix.
    /// </summary>
    static int Count(string name) => EngineHost.Objects.Count(g => g.name == name);

    /// <summary>
    /// Degrees between from's forward and the line to the robot, from 0 to 180: 0 means aimed
    /// straight at it and 180 means facing directly away.
    /// </summary>
    static float Aim(Transform from, GameObject robot) => Vector3.Angle(robot.transform.position - from.position, from.forward);

    /// <summary>
    /// With two enemies listed ahead of it, the enemy leaves J3's list out of range while it is
    /// locked, and off screen while the first one is: the lock stays in the list, then on that one.
    /// </summary>
    static void LeaveTheList(Component enemy, GameObject robot)
    {
        // With two placeholders in front, the enemy sits at index 2, which is the index locked
        // next.
        J3.GetEnemyList().InsertRange(0, new[] { Obj("a"), Obj("b") });
        J3.SetCurrentTarget(2);
        // Moving the robot 200 units behind drops the enemy from the list after one frame, leaving
        // [a, b]. The lock then moves from 2 to 1, the last remaining entry.
        robot.transform.position = new Vector3(0, 0, -200);
        EngineHost.Step();
        Assert.Equal(1, J3.GetCurrentTarget());
        robot.transform.position = Vector3.zero;
        EngineHost.Step();
        J3.SetCurrentTarget(0);
        // The check follows SetVisible with no Step, so hiding must update the list and the lock
        // at once; the lock on index 0 stays put.
        EngineHost.SetVisible(enemy.GetComponent<Renderer>(), false);
        Assert.Equal(0, J3.GetCurrentTarget());
        // Removes the placeholders. The enemy is still hidden at this point, so each caller makes
        // it visible again.
        J3.GetEnemyList().RemoveRange(0, 2);
    }

    /// <summary>Holds fire until the enemy is gone or the time runs out.</summary>
    static void Shoot(Component enemy, float seconds)
    {
        // `enemy` uses Unity's destroyed-object check, so the loop ends early once the enemy is
        // gone. Two seconds allow at most 8 quarter-second holds.
        for (float t = 0; t < seconds && enemy; t += 0.25f) Game.Do("hold Mouse0 0.25");
    }

    [Theory]
    [InlineData(typeof(EyeBot))]
    [InlineData(typeof(EyeBot1))]
    [InlineData(typeof(EyeBot2))]
    [InlineData(typeof(EyeBot3))]
    public void N1_Drones(Type type)
    {
        GameObject robot = Mission();
        Component drone = Spawn(type, "eyeBot", new Vector3(0, 4, 15), 1);
        // A yaw of 120 turns the drone's forward well away from the robot, so the first check sees
        // more than 30 degrees and the later check proves that the drone turned.
        drone.transform.rotation = Quaternion.Euler(0, 120, 0);
        Assert.True(Aim(drone.transform, robot) > 30);
        Game.Run(3);
        Assert.True(Aim(drone.transform, robot) < 20);
        Assert.True(Count("EnemyBullet(Clone)") > 0);
        Assert.True(drone.transform.Find("lookAtMesh/gun").GetComponent<AudioSource>().isPlaying);
        // J3 starts at 400 health, so any hit lowers it.
        Assert.True(J3.health < 400);
        Assert.Equal(new[] { drone.gameObject }, J3.GetEnemyList());
        LeaveTheList(drone, robot);
        EngineHost.SetVisible(drone.GetComponent<Renderer>(), true);
        if (type == typeof(EyeBot1) || type == typeof(EyeBot2))
        {
            // These drones hold fire once J3 is above them.
            robot.transform.position = new Vector3(0, 8, 0);
            // The first second is not measured; health is sampled after it and must not change
            // over the next second.
            Game.Run(1);
            int health = J3.health;
            Game.Run(1);
            Assert.Equal(health, J3.health);
            robot.transform.position = Vector3.zero;
        }

        int kills = level.enemycount;
        // 2.5 seconds of fire must leave the drone alive, and at most 2 more seconds must destroy
        // it. This bounds how much fire the drone can take.
        Game.Do("hold Mouse0 2.5");
        Assert.True(drone);
        Shoot(drone, 2);
        Assert.False(drone);
        Assert.Equal(1, Count("Explosion(Clone)"));
        Assert.Equal(kills + 1, level.enemycount);
        Assert.Empty(J3.GetEnemyList());
    }

    [Theory]
    [InlineData(typeof(SentryGunForMechHeavy), false)]
    [InlineData(typeof(SentryGunForMechHeavy), true)]
    [InlineData(typeof(SentryGunForMechSimple), false)]
    [InlineData(typeof(SentryGunForMechSimple), true)]
    [InlineData(typeof(SentryGuntest), false)]
    [InlineData(typeof(SentryGuntest), true)]
    public void N2_SentryGuns(Type type, bool byMissile)
    {
        GameObject robot = Mission();
        Component sentry = Spawn(type, "SentryGun", new Vector3(0, 0, 12), 1.5f);
        // SentryGuntest is handed its target directly.
        if (sentry is SentryGuntest test) test.theTarget = robot.transform;
        Transform head = sentry.transform.Find("lookAtMesh");
        // After one second the sentry has neither fired nor turned, so aiming takes longer than
        // that.
        Game.Run(1);
        Assert.Equal(0, Count("EnemyBullet(Clone)"));
        Assert.True(Aim(head, robot) > 30);
        Game.Run(3);
        Assert.True(Aim(head, robot) < 20);
        int shots = Count("EnemyBullet(Clone)");
        // The count must be positive and even, so shots come in pairs; the count doubles as the
        // failure message.
        Assert.True(shots > 0 && shots % 2 == 0, shots.ToString());
        Assert.True(sentry.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new[] { sentry.gameObject }, J3.GetEnemyList());
        LeaveTheList(sentry, robot);
        if (sentry is SentryGunForMechSimple)
        {
            // Off screen, then out of range: the mech walks again.
            robot.transform.position = new Vector3(0, 0, -50);
            // One frame with the hidden sentry out of range must re-enable its CharterScript.
            EngineHost.Step();
            Assert.True(sentry.GetComponent<CharterScript>().enabled);
            robot.transform.position = Vector3.zero;
        }
        EngineHost.SetVisible(sentry.GetComponent<Renderer>(), true);

        if (byMissile)
        {
            // The right button fires a missile volley; one second later the sentry must be
            // destroyed and the list empty.
            Key(KeyCode.Mouse1);
            Game.Run(1);
            Assert.False(sentry);
            Assert.Empty(J3.GetEnemyList());
            return;
        }
        // 3.5 seconds of fire must leave the sentry alive.
        Game.Do("hold Mouse0 3.5");
        Assert.True(sentry);
        Shoot(sentry, 2);
        Assert.False(sentry);
        Assert.Equal(1, Count("Explosion(Clone)"));
        Assert.Empty(J3.GetEnemyList());
    }

    [Fact]
    public void N3_TurningEnemy()
    {
        // Builds a bare scene rather than a mission: a J3-tagged object at the origin and two
        // turning enemies 100 and 130 units ahead along z. Both face away from the robot, at 180
        // degrees.
        GameObject robot = Obj("J3");
        robot.tag = "J3";
        Transform near = Obj("near", new Vector3(0, 0, 100)).transform, far = Obj("far", new Vector3(0, 0, 130)).transform;
        Add<rotateenemy>(near.gameObject);
        Add<rotateenemy>(far.gameObject);
        // While gameOver is set, neither enemy turns. Once it is cleared, the near enemy turns to
        // within 10 degrees in 3 seconds while the far one stays at 180, so 100 units is close
        // enough to turn and 130 is not.
        J3.gameOver = true;
        Run(1);
        Assert.Equal(180, Aim(near, robot), 1);
        J3.gameOver = false;
        Run(3);
        Assert.True(Aim(near, robot) < 10);
        Assert.Equal(180, Aim(far, robot), 1);
    }
}
