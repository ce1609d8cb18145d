/*
 * Checks the level map and the shop's page slider. Each test starts from Launch or PlayLevel,
 * drives the game with typed commands and frame steps, and then compares positions, texts, meshes
 * and saved prefs. Map nodes are objects named by their level number, and the player token is the
 * object LevelPlayer. Positions are compared exactly, so any easing must have fully settled within
 * the frames given.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>Jobs 6 and 7: the level map and the shop's level pager.</summary>
public class MapTests
{
    /// <summary>
    /// Node(3), for example, is the position of the object named "3".
    /// </summary>
    static Vector3 Node(int level) => Obj(level.ToString()).transform.position;

    static Vector3 Player => Obj("LevelPlayer").transform.position;

    [Fact]
    public void MapStandsOnTheSavedLevelAndTapsMoveThenStart()
    {
        Launch();
        // The saved level is set between the launch and the first frame, so the map opens with 3
        // as the reached level.
        PlayerPrefs.SetInt("level", 3);
        Run("frames 1", "call UIMainMenu Play", "frames 2");
        Assert.Equal(Node(3), Player);
        Assert.Equal(Node(3), Obj("Arrow").transform.position);
        Assert.True(Active("PopUpPlay"));
        Assert.Equal(("2", "3"), (Text("PreLevelText"), Text("NextLevelText")));
        // Node meshes run one below their level: with level 3 reached, node 3 shows Stage2. Node
        // 4, beyond it, shows Locked.
        Assert.Equal("Stage2", Get<MeshFilter>("3").mesh.name);
        Assert.Equal("Stage0", Get<MeshRenderer>("3").sharedMaterial.name);
        Assert.Equal("Locked", Get<MeshFilter>("4").mesh.name);

        // Tapping a locked node must not bring the pop-up back.
        Run("call LevelPlayer OnClicked_PopUpCloseBtn", "call 4 OnMouseDown");
        Assert.False(Active("PopUpPlay"));
        Run("call 1 OnMouseDown");
        Assert.True(Active("PopUpPlay"));
        Assert.Equal("1", Text("NextLevelText"));
        // The move to node 1 starts with the disappear trigger. The token only lands when
        // RestoreNextPlayerPosition runs, which the test calls itself.
        Assert.Equal(Constants.LevelPlayerDisAppear, Get<Animator>("LevelPlayer").lastTrigger);
        Run("call LevelPlayer RestoreNextPlayerPosition");
        Assert.Equal(Node(1), Player);

        // A second tap on the node the token already stands on starts that level. The saved level
        // stays 3, so replaying an earlier level does not lower it.
        Run("call LevelPlayer OnClicked_PopUpCloseBtn", "call 1 OnMouseDown", "frames 1");
        Assert.Equal("GamePlay", Scene);
        Assert.Equal(1, GameManager.Instance.GetLevelNumber());
        Assert.Equal(3, Pref("level"));
    }

    [Fact]
    public void PopUpPlayStartsTheOfferedLevel()
    {
        Launch();
        PlayerPrefs.SetInt("level", 2);
        Run("frames 1", "call UIMainMenu Play", "frames 2", "call LevelPlayer OnClicked_PopUpPlayBtn", "frames 1");
        Assert.Equal("GamePlay", Scene);
        Assert.Equal(2, GameManager.Instance.GetLevelNumber());
        // After starting from the pop-up, the static map flag is expected to be set.
        Assert.True(LevelSelectionPlayer.ismapenable);
    }

    [Fact]
    public void ReturningFromPlayJumpsThePlayerOnFromThePreviousNode()
    {
        PlayLevel(3);
        Run("call UIManager Home", "frames 1", "call UIMainMenu Play", "frames 2");
        // Coming back from level 3, the token starts one node back, on node 2. The pop-up only
        // opens about 40 frames later.
        Assert.Equal(Node(2), Player);
        Assert.False(Active("PopUpPlay"));
        Run("frames 40");
        Assert.True(Active("PopUpPlay"));
        Assert.Equal(("2", "3"), (Text("PreLevelText"), Text("NextLevelText")));
        Run("call LevelPlayer RestoreNextPlayerPosition");
        Assert.Equal(Node(3), Player);
    }

    [Fact]
    public void ReturningAfterACompletedLevelUnlocksTheNextNodeAndJumpsOnToIt()
    {
        PlayLevel(1);
        // CollectCoins 0, the 60 frames and loadNextLevel complete level 1. The return then has to
        // replay the unlock of node 2.
        Run("call UIManager CollectCoins 0", "frames 60", "call NextLevel loadNextLevel", "frames 2");
        Run("call UIManager Home", "frames 1", "call UIMainMenu Play", "frames 2");
        Assert.Equal(Node(1), Player);
        Run("frames 120");
        // The unlock sound must play exactly once within the 120 frames, not once per frame.
        Assert.Equal(1, Get<AudioSource>("Audio-LevelUnlocked").playCount);
        Assert.Equal(Node(2), Obj("LevelUnlocked").transform.position);
        Assert.Equal(("1", "2"), (Text("PreLevelText"), Text("NextLevelText")));
        Run("call LevelPlayer RestoreNextPlayerPosition");
        Assert.Equal(Node(2), Player);
        Assert.True(Get<ParticleSystem>("LevelUp").isPlaying);
    }

    [Fact]
    public void ReturningFromLevelOneStartsOnItsOwnNode()
    {
        PlayLevel(1);
        Run("call UIManager Home", "frames 1", "call UIMainMenu Play", "frames 45");
        // Level 1 has no node before it, so the token starts on node 1 itself rather than one node
        // back.
        Assert.Equal(Node(1), Player);
        Assert.Equal("1", Text("NextLevelText"));
    }

    [Fact]
    public void BackToTheMapStandsOnTheReplayedLevel()
    {
        PlayLevel(5);
        Run("call UIManager SetLevelData 2", "frames 2", "call UIManager LoadLevelScene", "frames 2");
        Assert.Equal("Levels", Scene);
        Assert.Equal(Node(2), Player);
        Assert.Equal("2", Text("NextLevelText"));
        // The saved level is still 5 from PlayLevel, so node 5 keeps Stage4 (5 − 1) even though
        // the map returns to node 2.
        Assert.Equal("Stage4", Get<MeshFilter>("5").mesh.name);
    }

    [Fact]
    public void MapCameraGlidesToThePlayerFollowsDragsWithinBoundsAndEasesAfterASwipe()
    {
        Launch();
        PlayerPrefs.SetInt("level", 2);
        Run("frames 1", "call UIMainMenu Play", "frames 700");
        var camera = Obj("MainCamera").transform;
        // After 700 frames, the camera is expected to rest 40 above and 34 behind node 2.
        Assert.True(Vector3.Distance(new Vector3(0, 40, Node(2).z - 34), camera.position) < 0.1f);

        Run("call LevelPlayer OnClicked_PopUpCloseBtn", "touch Began 500 0", "frames 1", "touch Moved 500 1920", "frames 1");
        // A full-screen drag would carry the camera past its bound. It stops at z −25 and stays
        // there after release.
        Assert.Equal(-25, camera.position.z);
        Run("frames 20", "touch Ended 500 1920", "frames 70");
        Assert.Equal(-25, camera.position.z);

        Run("touch Began 500 1000", "frames 1", "touch Moved 500 616", "frames 1");
        Assert.Equal(-5, camera.position.z, 2);
        Run("touch Ended 500 616", "frames 1");
        // The expected z assumes a speed starting at 3, dropping by 0.05 each frame and added to z
        // each frame. That is 60 steps of 3 + 2.95 + … + 0.05 = 91.5, so z ends near −5 + 91.5 =
        // 86.5.
        float eased = -5;
        for (float speed = 3; speed > 0; speed -= 0.05f) eased += speed;
        Run("frames 70");
        Assert.Equal(eased, camera.position.z, 1);
    }

    [Fact]
    public void PagerSlidesBySwipesAndButtonsAndStopsAtBothEnds()
    {
        Launch();
        Run("frames 1");
        var stage = Obj("Stage").transform;
        // A mostly vertical swipe (400 pixels down, none across) must not turn the page.
        Run("touch Began 500 500", "frames 1", "touch Ended 500 100", "frames 20");
        Assert.Equal(0, stage.localPosition.x);
        Run("touch Began 800 500", "frames 1", "touch Ended 300 500", "frames 20");
        // A 500-pixel leftward swipe moves the stage one page, 1080 units.
        Assert.Equal(-1080, stage.localPosition.x);
        Run("call ShopPager SwipeLeft", "frames 20");
        Assert.Equal(-1080, stage.localPosition.x);
        // At −1080 SwipeLeft does nothing and the right button is disabled, so the stage has pages
        // at 0 and −1080 only.
        Assert.False(Get<Button>("Btn-Right").interactable);

        Run("touch Began 300 500", "frames 1", "touch Ended 800 500", "frames 20");
        Assert.Equal(0, stage.localPosition.x);
        Assert.True(Get<Button>("Btn-Right").interactable);
        Run("call ShopPager SwipeRight", "frames 20");
        Assert.Equal(0, stage.localPosition.x);
        Assert.False(Get<Button>("Btn-Left").interactable);

        // A SwipeLeft cut off after 5 frames by SwipeRight must still end on page 0, not between
        // pages.
        Run("call ShopPager SwipeLeft", "frames 5", "call ShopPager SwipeRight", "frames 20");
        Assert.Equal(0, stage.localPosition.x);
    }
}
