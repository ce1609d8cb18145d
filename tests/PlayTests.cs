/*
 * Checks level building, play, enemies and pickups. Levels are entered through PlayLevel, play
 * starts through Start, and Hop taps and lands the ball on a named object. Helpers read private
 * fields by reflection and find enemies under each tile's Enemies child. The expected numbers rely
 * on a track step of 3.5 and on a level entered through SetLevels, which also sets 400 coins and a
 * best score of 100.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>Jobs 8 to 11: level build, playing, enemies, pickups.</summary>
public class PlayTests
{
    /// <summary>
    /// The flags find only fields declared on the object's own type, not private fields of a base
    /// class. A wrong name gives null from GetField, and GetValue then throws. The value comes back
    /// boxed, so Assert.Equal with a float only passes if the field is a float too.
    /// </summary>
    static object Private(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    static Transform Enemy(GameObject tile, string name) => tile.transform.Find("Enemies").Find(name);

    [Fact]
    public void LevelPlacesItsTilesOneAfterAnotherWithEnemiesAtTheTileSpeedAndTheEndAfterTheLast()
    {
        PlayLevel(4);
        var data = GameManager.Instance.LEVELDATA[4];
        var tiles = Tiles();
        // TileCount holds 1-based indexes into pathObjects: an entry of 1 names the first path
        // object's clone.
        Assert.Equal(data.TileCount.Select(t => ObjectPoolsInitializers.Instance.pathObjects[t - 1].name + "(Clone)"), tiles.Select(t => t.name));
        Assert.Same(tiles[0], PlayerJump.instance.CurrentGround);
        // The first tile starts at z 10.5. Each later one starts TileSteps × 3.5 further: after a
        // 3-step tile, the next starts at 10.5 + 10.5 = 21.
        float z = 10.5f;
        for (int i = 0; i < tiles.Length; i++)
        {
            var tile = tiles[i].GetComponent<Tile>();
            Assert.Equal(z, tiles[i].transform.position.z, 3);
            Assert.Equal((float)data.TileSpeed[i], Private(Enemy(tiles[i], "SquareEnemy").GetComponent<SquareMovement>(), "speed"));
            Assert.Equal((float)data.TileSpeed[i], Private(Enemy(tiles[i], "PingPongEnemy").GetComponent<pingpongMovement>(), "speed"));
            // The circling enemy's angular speed is 5 × the tile speed, in either turning
            // direction, hence Abs.
            Assert.Equal(data.TileSpeed[i] * 5f, System.Math.Abs((float)Private(Enemy(tiles[i], "CircleEnemy").GetComponent<CircularMovement>(), "degreesPerSecond")));
            // NextTileLength looks one tile ahead: it is the next tile's length, not its own.
            if (i + 1 < tiles.Length) Assert.Equal(tiles[i + 1].GetComponent<Tile>().TileSteps * 3.5f, tile.NextTileLength);
            var pickup = tiles[i].transform.Find("Collectable").GetChild(0);
            Assert.Equal(new Vector3(0, 0.6f, 0), pickup.localPosition);
            Assert.StartsWith("PowerUp-" + pickup.gameObject.tag, pickup.gameObject.name);
            z += tile.TileSteps * 3.5f;
        }
        // After the loop z is where a further tile would start. For two 3-step tiles that is 31.5,
        // so the end stands one step back, at 28.
        Assert.Equal(z - 3.5f, Obj("LevelEnd").transform.position.z, 3);
    }

    [Fact]
    public void BonusLevelIsReplayedFirstWithTilesSpellingTheWordAndDimLetters()
    {
        PlayLevel(2);
        // Reaching the end of level 2 and loading on enters the bonus level. The saved level stays
        // 2 until the bonus is done.
        Run("call Ball OnCollisionEnter LevelEnd", "frames 30", "call NextLevel loadNextLevel", "frames 2");
        Assert.True(GameManager.IsBonusLevel);
        Assert.Equal(2, Pref("level"));
        var tiles = Tiles();
        Assert.Equal(new[] { "F", "U", "N" }, tiles.Select(t => t.name));
        // Each letter tile is 10.5 long, so they start at 10.5, 21 and 31.5.
        Assert.Equal(new[] { 10.5f, 21f, 31.5f }, tiles.Select(t => t.transform.position.z));
        Assert.Equal(new[] { 0, 1, 2 }, tiles.Select(t => t.GetComponent<Tile>().ID));
        // Every material slot of every letter tile must have a _MainTex texture.
        Assert.All(tiles, t => Assert.All(t.GetComponent<MeshRenderer>().sharedMaterials, m => Assert.NotNull(m.GetTexture("_MainTex"))));
        Assert.Equal(52.5f, Obj("LevelEnd").transform.position.z);
        Assert.False(Active("ProgressBar"));
        var letters = Enumerable.Range(0, 3).Select(i => Obj("NameRoot").transform.GetChild(i).GetComponent<Text>()).ToArray();
        Assert.Equal(new[] { "F", "U", "N" }, letters.Select(l => l.text));
        // Letters start dim: half grey at a quarter alpha.
        Assert.All(letters, l => Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.25f), l.color));
    }

    [Fact]
    public void BonusLandingsLightTheLettersAndItsEndMovesOnToTheNextLevel()
    {
        PlayLevel(2);
        Run("call Ball OnCollisionEnter LevelEnd", "frames 30", "call NextLevel loadNextLevel", "frames 2");
        Start();
        var letters = Enumerable.Range(0, 3).Select(i => Obj("NameRoot").transform.GetChild(i).GetComponent<Text>()).ToArray();
        Hop("F");
        Hop("U");
        Assert.Contains(letters[0].color, Get<PoolManager>("PoolManager").textColor);
        // After landings on F and U, only the first letter has a lit colour from the pool's
        // textColor; the second keeps alpha 0.25.
        Assert.Equal(0.25f, letters[1].color.a);
        Assert.Equal(1, Get<AudioSource>("Audio-Bonus").playCount);
        Run("call Ball OnCollisionEnter LevelEnd", "frames 30");
        // Finishing the bonus lights every letter fully and counts one finished bonus word in the
        // BonusLevel pref.
        Assert.All(letters, l => Assert.Equal(1f, l.color.a));
        Assert.Equal("Bonus Level", Text("LevelText"));
        Assert.Equal(1, Pref("BonusLevel"));
        Run("call NextLevel loadNextLevel", "frames 2");
        Assert.False(GameManager.IsBonusLevel);
        // Loading on from the bonus advances the saved level from 2 to 3.
        Assert.Equal(3, Pref("level"));
        Assert.Equal(3, GameManager.Instance.GetLevelNumber());
    }

    [Fact]
    public void SecondBonusWordLeavesNoTileForItsSpaceButKeepsItsLetter()
    {
        PlayLevel(2);
        // With one bonus word already done, the next word is the one played here.
        PlayerPrefs.SetInt("BonusLevel", 1);
        Run("call Ball OnCollisionEnter LevelEnd", "frames 30", "call NextLevel loadNextLevel", "frames 2");
        var tiles = Tiles();
        Assert.Equal(new[] { "G", "O", "U", "P" }, tiles.Select(t => t.name));
        // ID 2 has no tile, since it is the space, so IDs jump from 1 to 3.
        Assert.Equal(new[] { 0, 1, 3, 4 }, tiles.Select(t => t.GetComponent<Tile>().ID));
        // Positions follow tile order, not ID: the fourth tile is at 4 × 10.5 = 42. It would be
        // 52.5 if the space took a tile's length.
        Assert.Equal(42f, tiles[3].transform.position.z);
        // NameRoot still has five letters, the space included.
        Assert.Equal(5, Obj("NameRoot").transform.childCount);
    }

    [Fact]
    public void TapJumpsAndLandingsScoreMoveTheProgressAndRideOrRecentreTheBall()
    {
        PlayLevel(1);
        Start();
        Assert.True(Active("TouchButton"));
        // Start counts one game played.
        Assert.Equal(1, Pref("GamesCount"));
        // Level 1 has no fever meter.
        Assert.False(Active("FeverMeter"));
        var ball = Obj("Ball").transform;
        var tiles = Tiles();
        Run("touch Began 1 1", "frames 2");
        // The jump's y speed, 12, has already lost 40 × 0.02 = 0.8 by the check, giving 11.2. The
        // forward speed is 5.
        Assert.Equal(new Vector3(0, 12 - 40 * 0.02f, 5), Get<Rigidbody>("Ball").velocity);
        Assert.Equal(1, Get<AudioSource>("Audio-Jump").playCount);

        Run("set Ball Transform.position 0,1,10.5", "call Ball OnCollisionEnter MovingTile(Clone)");
        Assert.Equal("1", Text("ScoreText"));
        // Progress is the ball's z over the end's z: 10.5 / LevelEnd z.
        Assert.Equal(10.5f / Obj("LevelEnd").transform.position.z, Get<Image>("ProgressFill").fillAmount, 4);
        // Landing on a moving tile parents the ball to it, so the ball rides along.
        Assert.Same(tiles[0].transform, ball.parent);

        Run("set Ball Transform.position 0.8,1,21");
        Hop("AlignTile(Clone)");
        // An align tile unparents the ball instead.
        Assert.Null(ball.parent);
        Assert.Equal(2, UIManager.Score);
        Run("frames 30");
        // After 30 frames the ball, landed at x 0.8, is back on the centre line, x 0.
        Assert.Equal(new Vector3(0, 1, 21), ball.position);
    }

    [Fact]
    public void TenQuickLandingsFromLevelTwoStartTheFireballWhichBurnsEnemies()
    {
        PlayLevel(2);
        Start();
        Assert.True(Active("FeverMeter"));
        // Each quick landing adds 0.1 (three give 0.3 in the next test), so ten fill the meter to
        // 1.
        for (int i = 0; i < 10; i++) Hop("Ground(Clone)");
        Assert.Equal(1f, Get<Image>("FeverMeter").fillAmount);
        Assert.True(Active("FeverCover"));
        Assert.True(Active("FeverParticle"));
        Hop("Ground(Clone)");
        // The landing after the meter is full uses the fever jump sound.
        Assert.Equal(1, Get<AudioSource>("Audio-JumpFeverMode").playCount);

        var enemy = Obj("SquareEnemy");
        Run("call Ball OnTriggerEnter SquareEnemy");
        Assert.False(enemy.activeSelf);
        // During fever, touching an enemy removes it instead of ending the run.
        Assert.False(PlayerJump.isGameOver);
        Run("frames 190");
        // The full meter drains to 0 within 190 frames. The power-up flag only clears 110 frames
        // after that.
        Assert.Equal(0f, Get<Image>("FeverMeter").fillAmount);
        Assert.False(Active("FeverCover"));
        Run("frames 110");
        Assert.False(PlayerJump.instance.isPickupPowerUpActivated);
    }

    [Fact]
    public void LingeringOnATileResetsTheFeverAndLevelOneBuildsNone()
    {
        PlayLevel(1);
        Start();
        for (int i = 0; i < 3; i++) Hop("Ground(Clone)");
        // Level 1 builds no fever, however quick the landings.
        Assert.Equal(0f, Get<Image>("FeverMeter").fillAmount);

        // PlayLevel relaunches, so level 2 starts with an empty meter.
        PlayLevel(2);
        Start();
        for (int i = 0; i < 3; i++) Hop("Ground(Clone)");
        Assert.Equal(0.3f, Get<Image>("FeverMeter").fillAmount, 4);
        // Eight stays on the same ground clear the meter and play the bounce's contact state.
        for (int i = 0; i < 8; i++) Run("call Ball OnCollisionStay Ground(Clone)");
        Assert.Equal(0f, Get<Image>("FeverMeter").fillAmount);
        Assert.Equal("playerContact", Get<Animator>("BounceObj").state);
        Hop("Ground(Clone)");
        // The fever builds again from zero: one landing gives 0.1.
        Assert.Equal(0.1f, Get<Image>("FeverMeter").fillAmount, 4);
    }

    [Fact]
    public void EnemiesMoveAndTheDirectionChangerTurnsACirclingEnemy()
    {
        PlayLevel(1);
        var tile = Tiles()[0];
        string[] movers = { "SquareEnemy", "CircleEnemy", "PingPongEnemy", "MoverEnemy" };
        var before = movers.Select(m => Enemy(tile, m).position).ToArray();
        Run("frames 5");
        // Each of the four enemy types must have moved within 5 frames.
        Assert.All(movers.Zip(before), m => Assert.NotEqual(m.Second, Enemy(tile, m.First).position));

        var circle = Enemy(tile, "CircleEnemy");
        var center = circle.GetComponent<CircularMovement>().center.position;
        float Turn()
        {
            Vector3 a = circle.position - center;
            Run("frames 1");
            Vector3 b = circle.position - center;
            // This is the y part of the cross product of two successive offsets from the centre.
            // Its sign gives the turning direction about the vertical.
            return a.z * b.x - a.x * b.z;
        }
        float turn = Turn();
        Run("call DirectionChanger OnTriggerEnter CircleEnemy");
        // A negative product means the turning direction reversed after the direction changer was
        // touched.
        Assert.True(turn * Turn() < 0);
    }

    [Fact]
    public void PingPongMoverVisitsItsTargetsForwardThenBack()
    {
        PlayLevel(1);
        var mover = Enemy(Tiles()[0], "PingPongEnemy").GetComponent<pingpongMovement>();
        var visited = new List<int> { mover.index };
        // Only changes of index are recorded, and the loop ends once seven are recorded or 1000
        // frames have passed.
        for (int f = 0; f < 1000 && visited.Count < 7; f++)
        {
            Run("frames 1");
            if (mover.index != visited.Last()) visited.Add(mover.index);
        }
        // The targets are visited 0, 1, 2 and then back through 1 to 0, not wrapping from 2 to 0.
        Assert.Equal(new[] { 0, 1, 2, 1, 0, 1, 2 }, visited);
    }

    [Fact]
    public void HittingAnEnemyEndsTheRunWithBlastShakeAndTheGameOverPanel()
    {
        PlayLevel(3);
        Start();
        Hop("Ground(Clone)");
        var camera = Obj("MainCamera").transform.position;
        var enemy = Obj("CircleEnemy");
        Run("call Ball OnTriggerEnter CircleEnemy");
        Assert.True(PlayerJump.isGameOver);
        Assert.False(enemy.activeSelf);
        // A hit hides the bounce object and the touch button and disables the ball's mesh, leaving
        // only the blast.
        Assert.False(Active("BounceObj"));
        Assert.False(Active("TouchButton"));
        Assert.False(Get<MeshRenderer>("BallMesh").enabled);
        Assert.True(Active("Blast(Clone)"));
        // A camera that moved proves the shake ran.
        Assert.NotEqual(camera, Obj("MainCamera").transform.position);
        var ballMaterial = Get<MeshRenderer>("BallMesh").sharedMaterial;
        // " (Instance)" is the suffix the Renderer class adds to the copies it makes when material
        // or materials is read.
        Assert.Equal("Ball0 (Instance)", ballMaterial.name);
        // The blast pieces share that exact material instance.
        Assert.All(Get<AddExplosion>("SphereBlast(Clone)").blast, p => Assert.Same(ballMaterial, p.GetComponent<MeshRenderer>().sharedMaterial));
        // The reset panel opens only after a delay, within 50 frames.
        Assert.False(Active("ResetPanel"));

        Run("frames 50");
        Assert.True(Active("ResetPanel"));
        Assert.True(Active("SaveMe"));
        // The best score of 100 is the one SetLevels set.
        Assert.Equal(("1", "Best Score 100", "Level 3"), (Text("ResetScore"), Text("ResetBestScore"), Text("ResetLevel")));
    }

    [Fact]
    public void FallingBelowTheTrackEndsTheRunOnce()
    {
        PlayLevel(1);
        Start();
        Run("set Ball Transform.position 0,-25,0", "frames 1");
        Assert.True(Active("ResetPanel"));
        // Falling to y −25 ends the run on the next frame and makes the ball kinematic.
        Assert.True(Get<Rigidbody>("Ball").isKinematic);
        Run("frames 5");
        // Five more frames below the track still give one game-over sound, not one per frame.
        Assert.Equal(1, Get<AudioSource>("Audio-GameOver").playCount);
    }

    [Fact]
    public void PickupsGiveShieldDoubleJumpFreezeDoubleScoreAndCoins()
    {
        PlayLevel(3);
        Start();
        var player = PlayerJump.instance;
        Collect("shield");
        Assert.True(player.sheild.activeSelf);
        Assert.True(player.isPickupPowerUpActivated);
        Assert.True(Active("PowerUpMeter"));
        Assert.False(Active("Pickup"));
        Collect("doublejump");
        // Double jump doubles maxSpeed from 5 to 10. The combined pickup doubles it again to 20.
        Assert.Equal(10, player.maxSpeed);
        Collect("shieldwithDoublejump");
        Assert.Equal(20, player.maxSpeed);
        Collect("doublethecoin");
        Hop("Ground(Clone)");
        // With double score, one landing scores 2.
        Assert.Equal(2, UIManager.Score);

        var square = Enemy(player.CurrentTile(), "SquareEnemy");
        Collect("freeze");
        // Freezing makes the current tile's enemies nearly transparent (alpha 0.1) and turns off
        // their colliders.
        Assert.Equal(0.1f, square.GetComponent<MeshRenderer>().sharedMaterial.color.a);
        Assert.False(square.GetComponent<SphereCollider>().enabled);
        var at = square.position;
        Run("frames 5");
        // A frozen enemy stays in place.
        Assert.Equal(at, square.position);
        var next = Tiles()[1];
        Hop(next.name);
        // Enemies on a tile landed on during the freeze are frozen too.
        Assert.False(Enemy(next, "SquareEnemy").GetComponent<SphereCollider>().enabled);

        Collect("coins");
        // A coin adds 1 to the 400 from SetLevels.
        Assert.Equal(401, Pref("Coins"));
        Collect("coinpowerup");
        // The coin power-up adds 25: 401 + 25 = 426.
        Assert.Equal(426, Pref("Coins"));
        Assert.True(Get<ParticleSystem>("UICoinCollectParticle").isPlaying);
    }

    [Theory]
    [InlineData("shield")]
    [InlineData("doublejump")]
    [InlineData("freeze")]
    [InlineData("doublethecoin")]
    [InlineData("shieldwithDoublejump")]
    public void PowerUpMeterRunsDownThenUndoesThePickup(string pickup)
    {
        PlayLevel(3);
        Start();
        var player = PlayerJump.instance;
        var enemy = Enemy(player.CurrentTile(), "SquareEnemy");
        Collect(pickup);
        // After 125 frames the meter is half full, so it runs about 250 frames in all.
        Run("frames 125");
        Assert.Equal(0.5f, Get<Image>("PowerUpMeter").fillAmount, 1);
        // At 255 frames the meter is gone and each pickup's effect is undone.
        Run("frames 130");
        Assert.False(Active("PowerUpMeter"));
        Assert.False(player.sheild.activeSelf);
        Assert.Equal(5, player.maxSpeed);
        Assert.Equal(1, player.coin2X);
        Assert.False(player.IsFreezeEnemy);
        // The collider and full alpha of the enemy frozen at the start must return.
        Assert.True(enemy.GetComponent<SphereCollider>().enabled);
        Assert.Equal(1f, enemy.GetComponent<MeshRenderer>().sharedMaterial.color.a);
        Run("frames 110");
        Assert.False(player.isPickupPowerUpActivated);
    }

    [Fact]
    public void ShieldButtonCostsOneHundredMoreEachTimeAndRefusesWithoutCoins()
    {
        PlayLevel(3);
        var enemy = Enemy(PlayerJump.instance.CurrentTile(), "SquareEnemy");
        var blue = new Color(0, 0, 1);
        // A non-default colour lets the check at the end show that each enemy gets its own colour
        // back.
        enemy.GetComponent<MeshRenderer>().sharedMaterial.color = blue;
        Run("call UIManager FreezeBtn Button");
        Assert.True(Active("Shield"));
        // The first shield costs 100 (400 − 100 = 300), and the next price shown is 200.
        Assert.Equal((300, "300", "200"), (Pref("Coins"), Text("CoinText"), Text("ShieldPrice")));
        // The shield button also turns off the enemies' colliders.
        Assert.False(enemy.GetComponent<SphereCollider>().enabled);
        Collect("coins");
        Assert.Equal((301, "301"), (Pref("Coins"), Text("CoinText")));
        Run("call UIManager FreezeBtn Button");
        // While a shield is active, a second press neither charges nor changes anything.
        Assert.Equal(301, Pref("Coins"));
        Run("call Ball EnableSheild false", "call UIManager FreezeBtn Button");
        // With the shield off, the press costs 200 (301 − 200 = 101), and the price rises to 300.
        Assert.Equal((101, "300"), (Pref("Coins"), Text("ShieldPrice")));
        Run("call Ball EnableSheild false", "call UIManager FreezeBtn Button");
        Assert.False(Active("Shield"));
        // 101 coins are short of 300: no shield, no charge.
        Assert.Equal(101, Pref("Coins"));

        // Frozen twice by the button, then by a freeze pickup that runs out: each enemy gets its own
        // colour back, opaque.
        Collect("freeze");
        // 260 frames outlast the roughly 255 frames the power-up meter takes to run out.
        Run("frames 260");
        Assert.Equal(blue, enemy.GetComponent<MeshRenderer>().sharedMaterial.color);
        // The other enemy on the tile goes back to opaque red, not to the blue set on the first.
        Assert.Equal(new Color(1, 0, 0), Enemy(PlayerJump.instance.CurrentTile(), "MoverEnemy").GetComponent<MeshRenderer>().sharedMaterial.color);
    }
}
