/*
 * Tests level completion, the spin wheel, game over, save-me and the settings level picker by
 * driving the game with the static Game helpers. Each test calls PlayLevel, then feeds Run command
 * strings: "call" names an object and a method on it, "frames" advances time, and "set" writes a
 * field. The tests then assert on UI state, saved PlayerPrefs values, singletons and the loaded
 * scene. Complete, OpenWheel and SpinOnto chain these steps, so the wheel tests depend on the
 * completion path working first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>Jobs 12 to 14: level complete, spin wheel, game over and settings.</summary>
public class RoundTests
{
    /// <summary>
    /// Reports a hit on LevelEnd and then waits, because the level panel appears only after about
    /// 30 frames.
    /// </summary>
    static void Complete() => Run("call Ball OnCollisionEnter LevelEnd", "frames 30");

    [Fact]
    public void CompletedLevelShowsThePanelCollectCountsCoinsUpAndNextAdvances()
    {
        PlayLevel(1);
        Start();
        Hop("MovingTile(Clone)");
        Hop("AlignTile(Clone)");
        Run("call Ball OnCollisionEnter LevelEnd");
        // The progress bar fills as soon as LevelEnd is hit, before the panel shows.
        Assert.Equal(1f, Get<Image>("ProgressFill").fillAmount);
        Assert.False(Active("LevelPanel"));
        Run("frames 30");
        Assert.True(Active("LevelPanel"));
        // Two hops land on tiles, so the score and the collect value are both 2.
        Assert.Equal(("Level 1", "2", "2"), (Text("LevelText"), Text("LevelScore"), Text("CollectValue")));
        Assert.True(Active("Btn-Collect"));
        Assert.False(Active("Btn-Spin"));

        // Coins count up from 400 over several frames, so after 20 frames the display is still at
        // 400 or 401. The total reaches 400 + 2 = 402 only after 40 more frames.
        Run("call NextLevel collectcoin", "frames 20");
        Assert.InRange(int.Parse(Text("CoinText")), 400, 401);
        Run("frames 40");
        Assert.Equal(("402", 402), (Text("CoinText"), Pref("Coins")));
        Assert.True(Get<Button>("Btn-NextLevel").interactable);
        Run("call UIManager NextLevelBtnPressed");
        Assert.Equal(Constants.NextLevelBtnPressed, Get<Animator>("LevelPanel").lastTrigger);

        // Loading the next level from level 1 writes 2 to both the saved level and the current
        // level number, and resets the score text to the new level's value.
        Run("call NextLevel loadNextLevel", "frames 2");
        Assert.Equal(2, Pref("level"));
        Assert.Equal(2, GameManager.Instance.GetLevelNumber());
        Assert.False(Active("LevelPanel"));
        Assert.Equal("2", Text("ScoreText"));
    }

    [Fact]
    public void NextLevelAdvancesOnlyFromTheHighestLevelAndWrapsAfterTheLast()
    {
        PlayLevel(5);
        // With SetLevelData 3, the current level is 3 while the saved highest level stays 5.
        // Advancing then gives 4 and leaves the pref at 5, because only play from the highest
        // level moves the pref.
        Run("call UIManager SetLevelData 3", "frames 2", "call NextLevel loadNextLevel", "frames 2");
        Assert.Equal(5, Pref("level"));
        Assert.Equal(4, GameManager.Instance.GetLevelNumber());

        // Level 80 is the last: loading the next level after it wraps both the pref and the level
        // number to 1.
        Run("set LevelField InputField.text 80", "call UIManager SetLevelScene", "frames 2", "call NextLevel loadNextLevel", "frames 2");
        Assert.Equal(1, Pref("level"));
        Assert.Equal(1, GameManager.Instance.GetLevelNumber());

        // A saved level of 81 with BonusLevel set still reports level 1 and clears BonusLevel to
        // 0.
        PlayerPrefs.SetInt("level", 81);
        PlayerPrefs.SetInt("BonusLevel", 1);
        Assert.Equal(1, GameManager.Instance.GetLevelNumber());
        Assert.Equal(0, Pref("BonusLevel"));
    }

    [Fact]
    public void WheelIsOfferedOnlyOnTheHighestReachedFourthLevel()
    {
        // Level 8 is a multiple of four and the highest level reached, so Spin replaces Collect.
        PlayLevel(8);
        Complete();
        Assert.True(Active("Btn-Spin"));
        Assert.False(Active("Btn-Collect"));

        // The saved level is 9 but the current level is set to 8, so level 8 is no longer the
        // highest and the wheel is not offered.
        PlayLevel(9);
        Run("call UIManager SetLevelData 8", "frames 2");
        Complete();
        Assert.False(Active("Btn-Spin"));
        Assert.True(Active("Btn-Collect"));
    }

    /// <summary>The wheel's segment nearest the needle, which the needle's trigger would report.</summary>
    static string UnderNeedle()
    {
        var needle = Obj("Needle").transform.position;
        var segments = Obj("Spinner").transform;
        return Enumerable.Range(0, segments.childCount).Select(segments.GetChild)
            .OrderBy(s => Vector3.Distance(s.position, needle)).First().gameObject.name;
    }

    static void OpenWheel()
    {
        PlayLevel(4);
        Complete();
        // Collecting 0 coins moves from the level panel to the wheel without changing the coin
        // total.
        Run("call UIManager CollectCoins 0");
    }

    [Fact]
    public void WheelSpinsSlowsAndStopsWithThePrizeUnderTheNeedle()
    {
        OpenWheel();
        Assert.True(Active("SpinWheel"));
        Assert.Equal("Spin", Text("SpinText"));
        Assert.Equal("Ball2", Get<Image>("PlayerPrize").sprite.name);
        var wheel = Get<spinner>("Spinner");
        var start = wheel.transform.rotation;
        Run("call Spinner SpinWheelButton");
        Assert.False(Get<Button>("Btn-SpinWheel").interactable);
        Run("frames 50");
        Assert.NotEqual(start, wheel.transform.rotation);
        // The spin multiplier is checked to one decimal place after 50 frames.
        Assert.Equal(6f, wheel.multiplier, 1);

        // Each frame reports the current nearest segment to the needle until the wheel stops. The
        // 1000-frame cap keeps a wheel that never stops from looping forever.
        for (int f = 0; f < 1000 && !wheel.isStoped; f++) Run("call Needle OnTriggerStay2D " + UnderNeedle(), "frames 1");
        Assert.True(wheel.isStoped);
        var stopped = wheel.transform.rotation;
        // Ten more frames leave the rotation unchanged, which shows the wheel really stopped.
        Run("frames 10");
        Assert.Equal(stopped, wheel.transform.rotation);
        Assert.Equal("Collect", Text("SpinText"));
        Assert.True(Get<Button>("Btn-SpinWheel").interactable);
        string prize = UnderNeedle();
        // The prize image is named "Prize" plus the segment name, except the Player segment, which
        // shows the Ball2 sprite.
        Assert.Equal(prize == "Player" ? "Ball2" : "Prize" + prize, Get<Image>("BonusPrize").sprite.name);
    }

    /// <summary>
    /// Reports the segment once, right after starting the spin, then gives the wheel 500 frames to
    /// stop.
    /// </summary>
    static void SpinOnto(string segment) => Run("call Spinner SpinWheelButton", "call Needle OnTriggerStay2D " + segment, "frames 500");

    [Fact]
    public void WheelPrizeSpinSpinsAgainAndACoinPrizeIsCountedUp()
    {
        OpenWheel();
        SpinOnto("Spin");
        Assert.Equal("PrizeSpin", Get<Image>("BonusPrize").sprite.name);
        // Pressing after a Spin prize restarts the wheel instead of collecting, so the label goes
        // back to Spin.
        Run("call Spinner SpinWheelButton");
        Assert.Equal("Spin", Text("SpinText"));
        SpinOnto("25");
        Assert.Equal("Prize25", Get<Image>("BonusPrize").sprite.name);
        Run("call Spinner SpinWheelButton", "frames 60");
        // The 25-coin prize counts up from 400 to 425 over 60 frames, then the button becomes
        // Close.
        Assert.Equal(425, Pref("Coins"));
        Assert.Equal("Close", Text("SpinText"));
        Run("call Spinner SpinWheelButton");
        Assert.False(Active("SpinWheel"));
    }

    [Fact]
    public void WheelPlayerPrizeUnlocksAndDressesTheNextLockedCharacter()
    {
        OpenWheel();
        SpinOnto("Player");
        Run("call Spinner SpinWheelButton");
        // The Player prize unlocks character 2, selects it and puts its material on the ball.
        // After that, PlayerManager reports 3 as the next character id.
        Assert.Equal(Constants.CharacterUnlocked, PlayerPrefs.GetString("2"));
        Assert.Equal(2, Pref(Constants.SelectedPlayer));
        Assert.Equal("Ball2", Get<MeshRenderer>("BallMesh").sharedMaterial.name);
        Assert.Equal("Close", Text("SpinText"));
        Assert.Equal(3, Obj("PlayerManager").GetComponent<PlayerManager>().getPlayerID());
    }

    [Fact]
    public void GameOverPanelRestartsTheLevelOrGoesHome()
    {
        PlayLevel(3);
        Start();
        Hop("Ground(Clone)");
        Run("call Ball OnTriggerEnter SquareEnemy", "frames 50");
        Assert.True(Active("ResetPanel"));
        // Restarting adds one to the saved session count, reloads GamePlay at the same level with
        // score 0 and refills the object pool with three objects.
        int sessions = Pref("sessions");
        Run("call UIManager RestartGame", "frames 2");
        Assert.Equal(sessions + 1, Pref("sessions"));
        Assert.Equal("GamePlay", Scene);
        Assert.False(Active("ResetPanel"));
        Assert.Equal(0, UIManager.Score);
        Assert.Equal(3, GameManager.Instance.GetLevelNumber());
        Assert.Equal(3, ObjectPoolManager.Instance.objectsPool.Count);

        // Going home loads MainMenu, empties the pool and resets AdsCounter2.
        Run("call UIManager Home", "frames 1");
        Assert.Equal("MainMenu", Scene);
        Assert.Empty(ObjectPoolManager.Instance.objectsPool);
        Assert.Equal(0, Pref("AdsCounter2"));
    }

    [Fact]
    public void SaveMeNoShowsThePanelYesClosesAndTheRewardRevives()
    {
        PlayLevel(3);
        Start();
        // SavemeYes with no reward delivered hides the save-me prompt and leaves the game-over
        // panel showing.
        Run("call Ball OnTriggerEnter SquareEnemy", "frames 50", "call Ball SavemeYes");
        Assert.False(Active("SaveMe"));
        Assert.True(Active("ResetPanel"));
        PlayerPrefs.SetInt("AdsCounter2", 1);
        Run("call Ball SavemeNo");
        Assert.Equal(0, Pref("AdsCounter2"));

        // After rewardSaveme the game resumes, and the ball passes through CircleEnemy without
        // game over or the enemy being disabled. Within 110 frames the power-up ends and the mesh
        // is visible again.
        Run("call Ball rewardSaveme");
        Assert.False(PlayerJump.isGameOver);
        Assert.True(Active("BounceObj"));
        Assert.True(Active("TouchButton"));
        var enemy = Obj("CircleEnemy");
        Run("call Ball OnTriggerEnter CircleEnemy");
        Assert.True(enemy.activeSelf);
        Run("frames 110");
        Assert.False(PlayerJump.instance.isPickupPowerUpActivated);
        Assert.True(Get<MeshRenderer>("BallMesh").enabled);
        Hop("Ground(Clone)");
        Assert.Equal(1, UIManager.Score);
    }

    [Fact]
    public void OnlineFirstDeathDeclinesTheSaveMeAndShowsThePanel()
    {
        PlayLevel(3);
        // Reachability is set to LAN before Start, so the first death shows ResetPanel directly,
        // with no save-me offer.
        Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Start();
        Run("call Ball OnTriggerEnter SquareEnemy", "frames 50");
        Assert.True(Active("ResetPanel"));
        Assert.False(Active("SaveMe"));
        Assert.Equal(0, Pref("AdsCounter2"));
    }

    [Fact]
    public void SettingsLevelSelectUnlocksButtonsAndLoadsTheChosenLevel()
    {
        PlayLevel(3);
        Run("call UIManager SettingsBtn");
        Assert.True(Active("LevelSelectionRoot"));
        // On level 3 only the first three level buttons are clickable, and the header names level
        // 3.
        Assert.Equal(new[] { true, true, true, false }, Get<UIManager>("UIManager").levelBtns.Take(4).Select(b => b.interactable));
        Assert.Equal("LEVEL 3 SELECTED", Text("LevelSelectionText"));
        Run("call UIManager SettingsPanelBackBtn");
        Assert.Equal("LS_CLOSE", Get<Animator>("LevelSelectionRoot").lastTrigger);
        // The close animation's event is called by hand to deactivate the root.
        Run("call LevelSelectionRoot LevelSelectionRootClose");
        Assert.False(Active("LevelSelectionRoot"));

        // SetLevelData changes only the current level (2). SetLevelScene with 6 changes both
        // values, while 81 is rejected and leaves the pref at 6.
        Run("call UIManager SetLevelData 2", "frames 2");
        Assert.Equal((2, 3), (GameManager.Instance.GetLevelNumber(), Pref("level")));
        Run("set LevelField InputField.text 6", "call UIManager SetLevelScene", "frames 2");
        Assert.Equal((6, 6), (GameManager.Instance.GetLevelNumber(), Pref("level")));
        Run("set LevelField InputField.text 81", "call UIManager SetLevelScene", "frames 2");
        Assert.Equal(6, Pref("level"));

        // The coin reward counts up over 60 frames from 400 to 500.
        Run("call UIManager RewardCoins", "frames 60");
        Assert.Equal(500, Pref("Coins"));
    }
}
