/*
 * Checks the launch, the main menu, sound, the character shop and daily rewards. Each test starts
 * from a fresh launch and drives the game with typed commands. It then reads PlayerPrefs, texts,
 * sprites, sound play counts and which objects are active. Pref keys are used exactly as the game
 * spells them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>Jobs 1 to 5: launch, main menu, sound, character shop, daily rewards.</summary>
public class MenuTests
{
    [Fact]
    public void LaunchDoesFirstRunBookkeepingAndShowsTitleSplashAndRewards()
    {
        Launch();
        Run("frames 1");
        // On a first run, character "1" is saved as unlocked and characters "2" to "5" as locked.
        Assert.Equal(Constants.CharacterUnlocked, PlayerPrefs.GetString("1"));
        Assert.Equal(new[] { "CharacterLocked", "CharacterLocked", "CharacterLocked", "CharacterLocked" },
            new[] { "2", "3", "4", "5" }.Select(k => PlayerPrefs.GetString(k)));
        Assert.Equal(100, Pref("DORRETIX_Lanuch"));
        // After one launch and one frame, "sessions" is expected to be 2 and "sessionss" 1.
        Assert.Equal(2, Pref("sessions"));
        Assert.Equal(1, Pref("sessionss"));
        Assert.True(Active("Title"));
        Assert.True(Active("Splash"));
        Assert.False(Active("MenuRoot"));
        Assert.Equal(Vector3.one, Obj("DailyRewardsPanel").transform.localScale);
        Assert.Equal(Vector3.one, Obj("Overlay").transform.localScale);

        // The menu root stays hidden until the splash calls CallMenuRoot.
        Run("call Splash CallMenuRoot");
        Assert.True(Active("MenuRoot"));
    }

    [Fact]
    public void MenuOpensTheMapAndClosesPopUpsAndMutesSound()
    {
        Launch();
        Run("frames 1", "call Splash CallMenuRoot", "call UIMainMenu MenuBottonClick Help_0");
        Assert.True(Active("HelpPopUp"));
        // Escape with a pop-up open closes that pop-up only; QuitRequested must stay false.
        Run("key Escape", "frames 1");
        Assert.False(Active("HelpPopUp"));
        Assert.False(Engine.QuitRequested);

        Run("call UIMainMenu MenuBottonClick About_0", "call UIMainMenu MenuBottonClick About_1");
        // About_1 only starts the disappear animation; the pop-up stays active until its
        // SetActiveFalse event runs.
        Assert.Equal("AboutDissappear", Get<Animator>("AboutPopUp").lastTrigger);
        Run("call AboutPopUp SetActiveFalse");
        Assert.False(Active("AboutPopUp"));

        // The click sound comes from ButtonSound after the toggle has run. Muting first therefore
        // gives 0 plays, while unmuting gives exactly 1.
        Run("call UIMainMenu MenuBottonClick Sound_0", "call UIMainMenu ButtonSound");
        Assert.Equal("SoundOff", Get<Image>("Btn-Sound").sprite.name);
        Assert.Equal("muted", PlayerPrefs.GetString("Sound"));
        Assert.Equal(0, Get<AudioSource>("Audio-Button").playCount);
        Run("call UIMainMenu MenuBottonClick Sound_0", "call UIMainMenu ButtonSound");
        Assert.Equal("SoundOn", Get<Image>("Btn-Sound").sprite.name);
        Assert.Equal("unmuted", PlayerPrefs.GetString("Sound"));
        Assert.Equal(1, Get<AudioSource>("Audio-Button").playCount);

        Run("call UIMainMenu Play", "frames 1");
        Assert.Equal("Levels", Scene);
    }

    [Fact]
    public void SetLevelsTakesOneToFortyNineAndResetLevelsClears()
    {
        Launch();
        Run("set LevelInput InputField.text 49", "call UIMainMenu SetLevels");
        // Level 49 is accepted. SetLevels also sets 400 coins and a best score of 100, and the
        // field's text is replaced by "Done".
        Assert.Equal(49, Pref("level"));
        Assert.Equal(400, Pref("Coins"));
        Assert.Equal(100, Pref("highestScore"));
        Assert.Equal("Done", Get<InputField>("LevelInput").text);
        Run("set LevelInput InputField.text 50", "call UIMainMenu SetLevels");
        // 50 is outside the accepted range and gives level 1 instead.
        Assert.Equal(1, Pref("level"));

        Run("call UIMainMenu ResetLevels");
        // ResetLevels zeroes coins and best score but sets the level back to 1, not 0.
        Assert.Equal((0, 1, 0), (Pref("Coins"), Pref("level"), Pref("highestScore")));
    }

    [Fact]
    public void EscapeWithNoPopUpClearsThePoolsAndQuits()
    {
        Launch();
        Run("frames 1");
        // The pools must already be filled after the first frame, or the later Empty check would
        // prove nothing.
        Assert.NotEmpty(ObjectPoolManager.Instance.objectsPool);
        Run("key Escape", "frames 1");
        Assert.Empty(ObjectPoolManager.Instance.objectsPool);
        Assert.True(Engine.QuitRequested);
        // Quitting from the menu is expected to leave AdsCounter2 at 0.
        Assert.Equal(0, Pref("AdsCounter2"));
    }

    [Fact]
    public void AudioManagerPlaysTheSourceOfEachNameAndNoneWhileMuted()
    {
        Launch();
        var audio = Get<AudioManager>("AudioManager");
        // Each AudioName value must play only the source named "Audio-" plus that name. Any other
        // source hit would show up as a wrong count later.
        foreach (AudioName name in Enum.GetValues(typeof(AudioName)))
        {
            Run("call AudioManager PlayAudio " + name);
            Assert.Equal(1, Get<AudioSource>("Audio-" + name).playCount);
        }
        Run("call AudioManager ForButton");
        // The 2 is one play from the loop above plus one from ForButton.
        Assert.Equal(2, Get<AudioSource>("Audio-OtherBtnAppear").playCount);

        PlayerPrefs.SetString("Sound", "muted");
        // With Sound set to "muted", neither PlayAudio nor ForButton may play: both counts stay
        // where they were.
        Run("call AudioManager PlayAudio Jump", "call AudioManager ForButton");
        Assert.Equal(1, Get<AudioSource>("Audio-Jump").playCount);
        Assert.Equal(2, Get<AudioSource>("Audio-OtherBtnAppear").playCount);
        // The static Instance must be the component on the AudioManager object, not a second copy.
        Assert.Same(audio, AudioManager.Instance);
    }

    [Fact]
    public void BoughtCharacterIsSelectedAndDressesTheBallOnTheMapAndInPlay()
    {
        Launch();
        PlayerPrefs.SetInt(Constants.Coins, 300);
        // The argument is "id,price": character 4 for 150 coins, so 300 − 150 leaves 150.
        Run("frames 1", "call CharacterManager OnCharacterSelect 4,150");
        Assert.Equal(150, Pref(Constants.Coins));
        Assert.Equal("150", Text("ShopCoins"));
        Assert.Equal(Constants.CharacterUnlocked, PlayerPrefs.GetString("4"));
        Assert.Equal("Ball4", Get<Image>("Character4").sprite.name);
        Assert.True(Active("CharacterUnlocked"));
        Assert.Equal("Ball4", Get<Image>("UnlockedCharacter").sprite.name);
        Assert.Equal(4, Pref(Constants.SelectedPlayer));
        // The selection marker is moved by reparenting it under the chosen character's button.
        Assert.Equal("Character4", Obj("Selected").transform.parent.gameObject.name);

        Run("call UIMainMenu Play", "frames 2");
        Assert.Equal("Ball4", Get<MeshRenderer>("PlayerMesh").sharedMaterial.name);
        // The character changes only the material. The mesh stays BallMesh0 both on the map's
        // PlayerMesh and on the play scene's BallMesh.
        Assert.Equal("BallMesh0", Get<MeshFilter>("PlayerMesh").mesh.name);
        Run("call LevelPlayer OnClicked_PopUpPlayBtn", "frames 2");
        Assert.Equal("Ball4", Get<MeshRenderer>("BallMesh").sharedMaterial.name);
        Assert.Equal("BallMesh0", Get<MeshFilter>("BallMesh").mesh.name);
    }

    [Fact]
    public void ShopSelectsAnUnlockedCharacterAndRefusesWithoutCoins()
    {
        Launch();
        PlayerPrefs.SetInt(Constants.Coins, 199);
        Run("frames 1", "call CharacterManager OnCharacterSelect 3,200");
        // 199 coins are one short of the price of 200: the shop shows NotEnoughCoins and changes
        // nothing.
        Assert.True(Active("NotEnoughCoins"));
        Assert.Equal(Constants.CharacterLocked, PlayerPrefs.GetString("3"));
        Assert.Equal(199, Pref(Constants.Coins));
        Assert.Equal("Character0", Obj("Selected").transform.parent.gameObject.name);

        // Character 1 was unlocked on the first run, so it is selected for free despite the price
        // of 200, and the unlock panel stays hidden.
        Run("call CharacterManager OnCharacterSelect 1,200");
        Assert.Equal(1, Pref(Constants.SelectedPlayer));
        Assert.Equal(199, Pref(Constants.Coins));
        Assert.Equal("Character1", Obj("Selected").transform.parent.gameObject.name);
        Assert.False(Active("CharacterUnlocked"));
    }

    [Fact]
    public void DailyRewardClaimAddsTheDaysRewardToTheTotalOnceADay()
    {
        Launch();
        PlayerPrefs.SetInt("MY_REWARD_KEY", 5);
        Run("frames 1");
        // The panel is shrunk by hand so that the check after GDPRAccept shows GDPRAccept itself
        // restored it.
        Obj("DailyRewardsPanel").transform.localScale = Vector3.zero;
        Run("call GameManager GDPRAccept");
        Assert.Equal(Vector3.one, Obj("DailyRewardsPanel").transform.localScale);
        Assert.Equal(100, Pref("GDPR_Lanuch"));
        Assert.Equal("Day 1: 10 coins", Text("RewardText"));

        Run("call DailyRewards ClaimPrize", "call DailyRewards ClaimPrize");
        // Two claims on the same day add the day's 10 only once: 5 + 10 = 15.
        Assert.Equal(15, Pref("MY_REWARD_KEY"));
        Run("call GameManager GDPRAccept");
        // Once claimed, a second GDPRAccept leaves the claim button disabled.
        Assert.False(Get<Button>("Btn-Claim").interactable);
    }
}
