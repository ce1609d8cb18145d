/*
 * Shared string keys. They cover scene names used for scene loading, the level call modes
 * GameManager compares against levelstring, the unlock-state values stored per character, and
 * PlayerPrefs keys for coins, selection and purchases.
 */
using UnityEngine;

public static class Constants
{
    public static readonly string PlayerTag = "Player";

    public static readonly string CollectBtnPressed = "collectpressed";
    public static readonly string NextLevelBtnPressed= "NextPressed";


    public static readonly string MainMenu = "MainMenu";
    public static readonly string GamePlay = "GamePlay";

    public static readonly string Levels= "Levels";

    /// <summary>
    /// NextCall and MenuCall make GetLevelNumber return the saved level; RandomCall makes it return
    /// the level picked on the map.
    /// </summary>
    public static readonly string NextCall = "NextCall";
    public static readonly string RandomCall = "RandomCall";
    public static readonly string MenuCall = "MenuCall";

    public static readonly string PowerUp = "PowerUp";

    public static readonly string ResetCall = "ResetCall";


    //Level Selection scene
    public static readonly string LevelPlayerInvisible = "LPInvisible";
    public static readonly string LevelPlayerAppear = "LPAppear";
    public static readonly string LevelPlayerDisAppear = "LPDisappear";

    public static readonly string CharacterSelectionAppear = "CSAppear";
    public static readonly string CharacterSelectionDisppear = "CSDisappear";

    //Character Scene
    public static readonly string CharacterUnlocked = "CharacterUnlocked";
    public static readonly string CharacterLocked = "CharacterLocked";

    //Variables
    public static readonly string Coins = "Coins";
    public static readonly string SelectedPlayer = "SelectedPlayer";
    public static readonly string BallBought = "BallBought";
}
