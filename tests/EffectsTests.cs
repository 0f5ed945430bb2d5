using StartApp;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

/// <summary>Counts the "Explode" messages that reach its object.</summary>
public class ExplodeProbe : MonoBehaviour
{
    public int explosions;
    /// <summary>
    /// Private, so it is reached only by name through a message. The probe on the child part is
    /// counted in E1 as well, so the message reaches children too.
    /// </summary>
    void Explode() => explosions++;
}

public class EffectsTests : EngineTest
{
    [Fact]
    public void E1_ClickOrTapToExplode()
    {
        GameObject crate = Obj("crate");
        Body(crate, 1);
        Add<ClickOrTapToExplode>(crate);
        ExplodeProbe self = Add<ExplodeProbe>(crate), child = Add<ExplodeProbe>(Obj("part", default, crate.transform));
        // The stone starts 5 away from the crate and is then moved beside it. Touching the crate
        // without the "bullet" tag must leave the crate whole.
        GameObject stone = Obj("stone", new Vector3(0, 0, 5));
        Body(stone, 0.5f);
        Run(0.1f);
        Assert.True(crate);

        stone.transform.position = new Vector3(0, 0, 1);
        EngineHost.Step();
        Assert.True(crate);

        GameObject bullet = Obj("bullet", new Vector3(1, 0, 0));
        bullet.tag = "bullet";
        Body(bullet, 0.5f);
        EngineHost.Step();
        // The crate and its child each get exactly one Explode, and the crate is gone after that
        // frame.
        Assert.Equal((1, 1), (self.explosions, child.explosions));
        Assert.False(crate);
    }

    [Fact]
    public void E2_DeathParts()
    {
        GameObject piece = Obj("piece");
        Rigidbody body = Add<Rigidbody>(piece);
        Add<DeathParts>(piece);
        EngineHost.Step();
        Vector3 v = body.velocity;
        // All three axes get the same speed, at least 100 and below 200.
        Assert.True(v.x == v.y && v.y == v.z && v.x >= 100 && v.x < 200, v.ToString());
        // The piece is still there after 8.8 s but gone 0.3 s later, so it is destroyed somewhere
        // between those two times.
        Run(8.8f);
        Assert.True(piece);
        Run(0.3f);
        Assert.False(piece);
    }

    [Fact]
    public void E3_DestroyAfterTime()
    {
        GameObject effect = Obj("effect");
        Add<DestroyAfterTime>(effect).waitTime = 2;
        Run(1.9f);
        Assert.True(effect);
        // With timeScale 0 the extra second adds no game time, so only 1.9 of the 2 seconds have
        // passed. The next 0.2 s at scale 1 makes 2.1 and destroys the object.
        Time.timeScale = 0;
        Run(1);
        Assert.True(effect);
        Time.timeScale = 1;
        Run(0.2f);
        Assert.False(effect);
    }

    [Fact]
    public void E4_DestroyOnFadeCompletion()
    {
        GameObject effect = Obj("effect");
        Add<DestroyOnFadeCompletion>(effect);
        Obj("smoke", default, effect.transform);
        EngineHost.Step();
        // FadeCompleted leads to a destroy that only takes effect when the frame runs. The object
        // therefore survives until the next Step, which also removes its child "smoke".
        effect.SendMessage("FadeCompleted");
        Assert.True(effect);
        EngineHost.Step();
        Assert.False(effect);
        Assert.Null(GameObject.Find("smoke"));
    }

    [Theory]
    [InlineData("Concrete", "concrete")]
    [InlineData("Body", "body")]
    [InlineData("Enemy", "body")]
    [InlineData("Water", "water")]
    [InlineData("Wet", "water")]
    [InlineData("Box", "box")]
    [InlineData("Carpet", "box")]
    [InlineData("Metal", "metal")]
    [InlineData("Wood", "wood")]
    [InlineData("concrete", null)]
    [InlineData(null, null)]
    public void E5_TPSA_HitParticle(string surface, string effect)
    {
        TPSA_HitParticle hits = Add<TPSA_HitParticle>(Obj("hits"));
        hits.ConcreteParticle = Obj("concrete");
        hits.BodyParticle = Obj("body");
        hits.WaterParticle = Obj("water");
        hits.BoxParticle = Obj("box");
        hits.MetalParticle = Obj("metal");
        hits.WoodParticle = Obj("wood");
        EngineHost.Step();
        Assert.Same(hits, TPSA_HitParticle.Instance);
        // Names match case-sensitively, and several map to one effect: Enemy gives body, Wet gives
        // water, Carpet gives box. A lowercase "concrete" or a null surface gives no effect, hence
        // the ?.
        Assert.Equal(effect, TPSA_HitParticle.Instance.SelectHitParticle(surface)?.name);
    }

    [Fact]
    public void E6_WaterBasic()
    {
        var water = new Material();
        water.SetVector("WaveSpeed", new Vector4(1, 2, -1, 0.5f));
        water.SetFloat("_WaveScale", 0.3f);
        GameObject pond = Obj("pond");
        Add<Renderer>(pond).sharedMaterial = water;
        Add<WaterBasic>(pond);
        Run(50);
        Vector4 offset = water.GetVector("_WaveOffset");
        // Each offset is the matching WaveSpeed component times t, wrapped into [0, 1). At
        // Time.time 50, t is 0.75 and the offsets are 0.75, 0.5, 0.25 and 0.375; the negative
        // speed wraps from -0.75 to 0.25.
        float t = Time.time / 20 * 0.3f;
        Assert.Equal(Mathf.Repeat(t, 1), offset.x, 3);
        Assert.Equal(Mathf.Repeat(2 * t, 1), offset.y, 3);
        Assert.Equal(Mathf.Repeat(-t, 1), offset.z, 3);
        Assert.Equal(Mathf.Repeat(0.5f * t, 1), offset.w, 3);
        Assert.InRange(offset.z, 0, 1);
    }

    [Theory]
    [InlineData("PedestrianNode", true)]
    [InlineData("Car", false)]
    public void E7_waveonoff(string visitor, bool shows)
    {
        GameObject shore = Obj("shore");
        Body(shore, 2, trigger: true);
        waveonoff wave = Add<waveonoff>(shore);
        wave.wave = Obj("wave");
        wave.wave.SetActive(false);
        GameObject walker = Obj(visitor, new Vector3(10, 0, 0));
        Body(walker, 0.5f);
        EngineHost.Step();
        // The walker starts 10 away so the overlap begins only on this move, which makes it a
        // trigger enter. Only the visitor named PedestrianNode turns the wave on.
        walker.transform.position = Vector3.zero;
        EngineHost.Step();
        Assert.Equal(shows, wave.wave.activeSelf);
        Run(2.4f);
        Assert.Equal(shows, wave.wave.activeSelf);
        // The wave stays on through 2.4 s and is off by 2.6 s.
        Run(0.2f);
        Assert.False(wave.wave.activeSelf);
    }

    [Fact]
    public void E8_RCC_CameraOrbit()
    {
        GameObject cam = Obj("camera");
        cam.transform.rotation = Quaternion.Euler(85, 30, 0);
        RCC_CameraOrbit orbit = Add<RCC_CameraOrbit>(cam);
        orbit.target = Obj("car", new Vector3(5, 0, 5)).transform;
        Run(1);
        Vector3 angles = cam.transform.eulerAngles;
        // The camera starts at pitch 85 and ends at 80. Its yaw is 30 + 250 × 0.05 = 42.5, and it
        // sits 10 behind the target along its own rotation.
        Assert.Equal(80, angles.x, 2);
        Assert.Equal(30 + 250 * 0.05f, angles.y, 1);
        Vector3 expected = Quaternion.Euler(80, angles.y, 0) * new Vector3(0, 0, -10) + orbit.target.position;
        Assert.True(cam.transform.position == expected, cam.transform.position.ToString());
        Assert.Equal(10, Vector3.Distance(cam.transform.position, orbit.target.position), 3);
    }

    [Fact]
    public void E9_ReloadScene()
    {
        int loads = 0;
        EngineHost.RegisterScene(3, () => { loads++; Add<ReloadScene>(Obj("reloader")); });
        // This first load counts as 1, so the button click makes 2.
        EngineHost.LoadScene(3);
        EngineHost.Step();
        EngineHost.ClickButton("Reload");
        EngineHost.Step();
        Assert.Equal((2, 3), (loads, Application.loadedLevel));
        EngineHost.Step();
        // The R key is pressed and never released. A reload on the next frame (3) but none on the
        // frame after shows the reload follows the press, not the held key.
        EngineHost.Press(KeyCode.R);
        EngineHost.Step();
        Assert.Equal(3, loads);
        EngineHost.Step();
        Assert.Equal(3, loads);
    }

    [Fact]
    public void E10_StartAppBackPlugin()
    {
        Add<StartAppBackPlugin>(Obj("back"));
        EngineHost.Step();
        EngineHost.Press(KeyCode.Escape);
        EngineHost.Release(KeyCode.Escape);
        // Press and Release both land before the Step, making a full tap. The first tap shows a
        // StartApp ad without quitting, and the second requests quit.
        EngineHost.Step();
        Assert.Contains("StartApp ad shown", EngineHost.Log);
        Assert.False(EngineHost.QuitRequested);
        EngineHost.Press(KeyCode.Escape);
        EngineHost.Release(KeyCode.Escape);
        EngineHost.Step();
        Assert.True(EngineHost.QuitRequested);
    }
}
