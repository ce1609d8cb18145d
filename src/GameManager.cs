/*
 * Persistent manager for level progress and player appearance. The current level is saved under
 * the "level" PlayerPrefs key and wraps back to 1 when it reaches LEVELDATA.Length. Setlevelstring
 * records a call mode and a level number, and GetLevelNumber uses that mode to return either the
 * saved level or the stored number. Awake also handles first-launch setup. The material and mesh
 * getters pick assets for the selected player.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.SceneManagement;
using NiobiumStudios;

public class GameManager : MonoBehaviour
{
    public Leveldata[] LEVELDATA;
    public AlphabetLevelData[] ALD;
    public static GameManager instance;
    public bool gameLaunch = false;
    public Material[] playermat;
    public Mesh[] playerMesh;
    public  Sprite[] playerSprite;
    public Gradient[] playerFire;
    public static GameManager Instance { get { if (instance == null) instance = new GameManager(); return instance; } }
    int levelCount = 1;
    int templevel = 1;
    public static string levelstring;
    public static bool IsBonusLevel;
    public GameObject GDRPPanel;
    public GameObject DailyRewardedPanel;
    public GameObject Overlay;


    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyObject(gameObject);
        }

        //for puting new criteria in launch in game  
        if (PlayerPrefs.GetInt("DORRETIX_Lanuch") == 0)
        {
            UIManager.Instance.OnLaunchOpen("launch");
            PlayerPrefs.SetInt("DORRETIX_Lanuch", 100);
            Debug.Log("launchedd  ................    " + PlayerPrefs.GetInt("DORRETIX_Lanuch"));
        }
        
        // Locks characters 2 through playerSprite.Length - 1 once; a flag guards it so later
        // unlocks survive restarts.
        if (PlayerPrefs.GetInt("CharacterDate") == 0)
        {

            for (int i = 2; i < playerSprite.Length; i++)
            {
                PlayerPrefs.SetString(i.ToString(), Constants.CharacterLocked);
            }
            PlayerPrefs.SetInt("CharacterDate", 1);
        }
       
            levelCount = PlayerPrefs.GetInt("level");
    
        gameLaunch = true;
        PlayerJump.isGameOver = false;
    }

    private void Start()
    {
        UIManager.Instance.EnableTitle();
        levelstring = Constants.MenuCall;
        // Starts in menu mode, with the saved level as the stored number.
        Setlevelstring(levelstring, PlayerPrefs.GetInt("level"));

        UIMainMenu pl = FindObjectOfType<UIMainMenu>();
        if (pl != null)
        {
            pl.SpalshScreen();
            pl.MenuRootDisable();
        }
        // Both panels are set to full scale here and again in GDPRAccept.
        DailyRewardedPanel.transform.localScale = Vector3.one;
        Overlay.transform.localScale = Vector3.one;
    }
    public void OnGDPROpen(string NAME)
    {
        // Adds one to the session count in PlayerPrefs on each call.
        int s = PlayerPrefs.GetInt("sessions");
        s++;
        PlayerPrefs.SetInt("sessions", s);
    }
    public void GDPRAccept()
    {
        PlayerPrefs.SetInt("GDPR_Lanuch", 100);

        DailyRewardedPanel.transform.localScale = Vector3.one;
        Overlay.transform.localScale = Vector3.one;

        FindObjectOfType<DailyRewardsInterface>().UpdateUI();
        FindObjectOfType<DailyRewardsInterface>().SnapToReward();
    }



    //Get current level number
    public int GetLevelNumber()
    {
        // A saved level of 0 (never set), or one equal to LEVELDATA.Length such as 20 of 20,
        // resets to level 1 and clears BonusLevel.
        if (PlayerPrefs.GetInt("level") == 0 || PlayerPrefs.GetInt("level") == LEVELDATA.Length)
        {
            PlayerPrefs.SetInt("level", 1);
            PlayerPrefs.SetInt("BonusLevel", 0);
        }

        // Resyncs the in-memory counter that IncrementLevel builds on.
        levelCount = PlayerPrefs.GetInt("level");


        //Play current level
        if (levelstring == Constants.NextCall || levelstring == Constants.MenuCall)
        {
            return PlayerPrefs.GetInt("level");
        }
        else if (levelstring == Constants.RandomCall)
        {
            // LevelInput uses RandomCall for map picks, so the picked level plays without changing
            // saved progress.
            return templevel;
        }
        else
        {
            return PlayerPrefs.GetInt("level");
        }
    }
    //Return templevel
    public int gettemplevel()
    {
        return templevel;
    }

    //Set callback and level
    public void Setlevelstring(string value, int levelNo)
    {
        levelstring = value;
        templevel = levelNo;
    }

    

    //Log levels for playerpref
    public void IncrementLevel()
    {
        levelCount++;
        // With 20 entries, a levelCount of 19 becomes 20 and saves 1, so saved levels stay between
        // 1 and 19.
        if (levelCount >= LEVELDATA.Length)
        {
            PlayerPrefs.SetInt("level", 1);
        }
        else
        {
            PlayerPrefs.SetInt("level", levelCount);
        }

        if (PlayerPrefs.GetInt("level") == 0 || PlayerPrefs.GetInt("level") == LEVELDATA.Length)
        {
            levelCount = 1;
            PlayerPrefs.SetInt("level", 1);
        }
    }

    //Reset levels for playerpref
    public void resetLevelCount(int value)
    {
        levelCount = value;
        PlayerPrefs.SetInt("level", value);
    }
    public Material SetplayerMaterial()
    {
        // The selected index reads playermat directly, so the array needs an entry for every
        // character index.
        return playermat[PlayerPrefs.GetInt(Constants.SelectedPlayer)];
    }

    public Mesh SetPlayerMesh()
    {
       // Ids 25 to 32 use mesh 1 and ids 34 and above use mesh 2; all other ids, including 33, use
       // mesh 0.
       if(PlayerPrefs.GetInt(Constants.SelectedPlayer) > 24 && PlayerPrefs.GetInt(Constants.SelectedPlayer) < 33)
        {
            return playerMesh[1];
        }
        else if(PlayerPrefs.GetInt(Constants.SelectedPlayer) > 33)
        {
            return playerMesh[2];
        }
        else
        {
            return playerMesh[0];
        }
    }
    public Sprite firstLockedplayer()
    {
        // Indexes playerSprite by the id that PlayerManager reports.
        return playerSprite[FindObjectOfType<PlayerManager>().getPlayerID()];
    }

    
}
