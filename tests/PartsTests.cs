/*
 * Checks the object pools, the play camera, the colour manager, the bezier curve and small scene
 * parts. Most tests first play level 1 through PlayLevel. Some read results straight from
 * components or through Commands.Call, which returns a method's value. Each test relies on the
 * fresh launch that PlayLevel or Launch performs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>Jobs 15 to 18: object pools, camera, colours and the small parts.</summary>
public class PartsTests
{
    [Fact]
    public void PoolsAreMadeAtStartAndSpawnDestroyAndResetThroughTheManager()
    {
        PlayLevel(1);
        var pools = ObjectPoolManager.Instance;
        // The pools are keyed by PoolType, and the order of Keys is also checked: Ground,
        // MovingTile, AlignTile.
        Assert.Equal(new[] { PoolType.Ground, PoolType.MovingTile, PoolType.AlignTile }, pools.objectsPool.Keys);
        var first = pools.Spawn(PoolType.MovingTile, new Vector3(0, 0, 100));
        Assert.Equal("MovingTile(Clone)", first.name);
        Assert.True(first.activeInHierarchy);
        Assert.Equal(new Vector3(0, 0, 100), first.transform.position);
        // Destroy only deactivates the object and keeps it in the pool.
        pools.Destroy(PoolType.MovingTile, first);
        Assert.False(first.activeSelf);
        // The next spawn reuses that same deactivated object. The two spawns after it must each
        // make a new one, giving 3 distinct objects.
        Assert.Same(first, pools.Spawn(PoolType.MovingTile, Vector3.zero));
        var second = pools.Spawn(PoolType.MovingTile, Vector3.zero);
        var third = pools.Spawn(PoolType.MovingTile, Vector3.zero);
        Assert.Equal(3, new[] { first, second, third }.Distinct().Count());
        pools.Reset();
        // Reset deactivates every spawned object, including those still in use.
        Assert.All(new[] { first, second, third }, o => Assert.False(o.activeSelf));
        Assert.Same(pools.objectsPool[PoolType.AlignTile], pools.GetPool(PoolType.AlignTile));
        // A PoolType with no pool gives null rather than throwing.
        Assert.Null(pools.GetPool((PoolType)9));
    }

    [Fact]
    public void PoolKeptAcrossALevelReloadStillSpawnsLiveCopies()
    {
        PlayLevel(1);
        var pool = ObjectPoolManager.Instance.GetPool(PoolType.Ground);
        Run("call NextLevel loadNextLevel", "frames 2");
        // The same pool object survives loadNextLevel. Its spawns must still be live, active
        // objects after the old scene is gone.
        Assert.Same(pool, ObjectPoolManager.Instance.GetPool(PoolType.Ground));
        var tile = ObjectPoolManager.Instance.Spawn(PoolType.Ground, Vector3.zero);
        Assert.True(tile != null && tile.activeInHierarchy);
    }

    [Fact]
    public void CameraFollowsTheBallAfterPlayAndTurnsToItsPlayAngle()
    {
        PlayLevel(1);
        var camera = Obj("MainCamera").transform;
        Run("set Ball Transform.position 0,1,20", "frames 20");
        // Before Play the camera keeps its start position (0, 8, −10), although the ball has moved
        // to z 20.
        Assert.Equal(new Vector3(0, 8, -10), camera.position);
        Start();
        Run("frames 300");
        // After Play the camera follows the ball at 10 behind (20 − 10 = 10) and 6 high, with the
        // rotation of the CamPos object.
        Assert.Equal(10, camera.position.z, 2);
        Assert.Equal(6, camera.position.y, 4);
        Assert.Equal(Obj("CamPos").transform.rotation, camera.rotation);
    }

    [Fact]
    public void ColorManagerGivesTheBackgroundAndRandomColoursAndTileTextures()
    {
        Launch();
        Run("frames 1");
        var colors = Get<ColorManager>("ColorManager");
        // The gradient's colour comes from color[1..], so index 0 is never used for it.
        Assert.Contains(Get<Image>("Gradient").color, colors.color[1..]);
        Assert.Equal(Camera.main.backgroundColor, RenderSettings.fogColor);
        Assert.Contains((Color)Commands.Call("ColorManager", "getColor"), colors.color);
        Assert.Contains((Texture2D)Commands.Call("ColorManager", "Gettexture"), colors.TileTexture);

        // With two colours only index 1 can be picked; Start must still end.
        colors.color = colors.color[..2];
        // Start runs on a background thread with a 2-second Join. A Start that never returns then
        // fails the assertion instead of stalling the run, and IsBackground lets the process exit
        // even so.
        var start = new System.Threading.Thread(() => Commands.Call("ColorManager", "Start")) { IsBackground = true };
        start.Start();
        Assert.True(start.Join(2000));
        Assert.Equal(colors.color[1], Get<Image>("Gradient").color);
    }

    [Fact]
    public void BezierCurveGivesPointsVelocityAndDirectionUnderItsTransform()
    {
        Launch();
        Assert.Equal(new Vector3(0, 1, 4), Commands.Call("Curve", "GetPoint", "0"));
        Assert.Equal(new Vector3(0, 1, 2.5f), Commands.Call("Curve", "GetPoint", "0.5"));
        // The expected points are consistent with a straight run from z 4 to z 1: halfway, t 0.5
        // gives 2.5. A t of 1.5 gives the end point, so t past 1 is held at the end.
        Assert.Equal(new Vector3(0, 1, 1), Commands.Call("Curve", "GetPoint", "1.5"));
        // The velocity, −3 in z, equals the end minus the start (1 − 4). The direction is that
        // velocity scaled to length 1.
        Assert.Equal(new Vector3(0, 0, -3), Commands.Call("Curve", "GetVelocity", "0.3"));
        Assert.Equal(new Vector3(0, 0, -1), Commands.Call("Curve", "GetDirection", "0.3"));
        // Changing the last control point and calling Reset must bring the end point back to (0,
        // 1, 1).
        Get<BezierCurve>("Curve").points[3] = new Vector3(4, 3, 0);
        Run("call Curve Reset");
        Assert.Equal(new Vector3(0, 1, 1), Commands.Call("Curve", "GetPoint", "1"));
    }

    [Fact]
    public void CoinTurnsExplosionThrowsItsPiecesAndThePathCleanerHidesGround()
    {
        PlayLevel(1);
        var coin = UnityEngine.Object.Instantiate(Get<PowerUpManager>("PowerUpManager").Coins).transform;
        Run("frames 1");
        var turned = coin.rotation;
        Run("frames 10");
        // Ten frames add a 10-degree turn about y to the coin.
        Assert.Equal(turned * Quaternion.Euler(0, 10, 0), coin.rotation);

        var blast = UnityEngine.Object.Instantiate(Obj("SphereBlast")).GetComponent<AddExplosion>();
        Run("frames 1");
        Assert.All(blast.blast, piece =>
        {
            var v = piece.GetComponent<Rigidbody>().velocity;
            Assert.InRange(v.x, -3.5f, 3.5f);
            Assert.Equal(1, v.y);
            // Each piece gets a random x within ±3.5, an upward speed of exactly 1, and a
            // whole-number z from −1 to 4.
            Assert.True(v.z >= -1 && v.z <= 4 && v.z == Mathf.RoundToInt(v.z));
        });
        var material = new Material { name = "Skin" };
        blast.ApplyMaterial(material);
        // ApplyMaterial gives every piece the same material object, not a copy.
        Assert.All(blast.blast, piece => Assert.Same(material, piece.GetComponent<MeshRenderer>().sharedMaterial));

        var ground = Obj("Ground(Clone)");
        // The path cleaner hides ground that it touches but leaves moving tiles active.
        Run("call PathCleaner OnTriggerEnter MovingTile(Clone)", "call PathCleaner OnTriggerEnter Ground(Clone)");
        Assert.False(ground.activeSelf);
        Assert.True(Active("MovingTile(Clone)"));

        var log = new StringWriter();
        var output = Console.Out;
        // Console output is redirected to read what OnTriggerStay writes. It is restored in
        // finally, so a failing call cannot leave later tests writing into this StringWriter.
        Console.SetOut(log);
        try { Run("call PathCleaner OnTriggerStay Ball"); }
        finally { Console.SetOut(output); }
        Assert.Equal("Ball", log.ToString().Trim());
    }

    [Fact]
    public void SceneCallerAndAnimationEventsPlaySoundsHideAndLoad()
    {
        Launch();
        // These are the animation event methods; each must play its sound once.
        Run("frames 1", "call SceneCaller ButtonSound", "call Splash PlayBtnAppearSound", "call Splash OtherBtnAppearSound", "call Splash PlayCharacterUnlockedParticle");
        Assert.Equal(1, Get<AudioSource>("Audio-Button").playCount);
        Assert.Equal(1, Get<AudioSource>("Audio-PlayBtnAppear").playCount);
        Assert.Equal(1, Get<AudioSource>("Audio-OtherBtnAppear").playCount);
        Assert.True(Get<ParticleSystem>("UnlockEffects").isPlaying);
        Run("call Splash SetActiveFalse", "call SceneCaller GameObjectVisibility");
        Assert.False(Active("Splash"));
        Assert.False(Active("SceneCaller"));
        // LevelCaller 2 loads the GamePlay scene.
        Run("call SceneCaller LevelCaller 2", "frames 1");
        Assert.Equal("GamePlay", Scene);
    }
}
