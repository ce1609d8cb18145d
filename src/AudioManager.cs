/*
 * Plays sound effects through one persistent AudioManager. Each AudioName value, cast to int,
 * indexes the audiosource array, so the array must list its sources in enum order. Whether a sound
 * plays depends on the "Sound" PlayerPrefs string.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public enum AudioName
{
    Collect, Colour, Celebration, Jump, Game_Over, PlayBtnAppear, OtherBtnAppear, Button, CharacterUnlocked, PopUP, Menucoinsclick, totalmenusclick, Coinflip, Playbtnclick,
    LevelUnlocked, CharacterAppear, Rewards, CoinCollect, GameOver, Bonus, JumpFeverMode, CollectPowerUp, LevelComplete
};
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    /// <summary>
    /// Falls back to searching the scene when no Awake has stored an instance yet.
    /// </summary>
    public static AudioManager Instance { get { if (instance == null) { instance = FindObjectOfType<AudioManager>(); } return instance;  } }
    public AudioSource[] audiosource;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // The first instance survives scene loads, and later copies destroy themselves.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyObject(this.gameObject);
        }
    }

    public void PlayAudio(AudioName clip)
    {
        // Plays when Sound is "unmuted" or was never saved (empty); any other value mutes.
        if (PlayerPrefs.GetString("Sound") == "unmuted" || PlayerPrefs.GetString("Sound") == "")
        {
            audiosource[(int)clip].Play();
        }
    }
    public void ForButton()
    {
        if (PlayerPrefs.GetString("Sound") == "unmuted" || PlayerPrefs.GetString("Sound") == "")
        {
            audiosource[(int)AudioName.OtherBtnAppear].Play();
        }
    }
}
