/*
 * Drives the game's HUD and end-of-level panels: it tracks score, high score and coins, persists
 * coins and scores in PlayerPrefs, and picks either a spin wheel or a coin-collect button on the
 * level-complete panel. Level flow runs through GameManager: next-level, bonus-level, restart and
 * level-select actions set its level state and then reload the active scene. Awake registers one
 * shared instance. The analytics-style handlers each bump a "sessions" counter in PlayerPrefs. The
 * panel methods depend on order: LevelPanelLoad sets CollectionStatus, CollectCoins reads it, and
 * CountTo finishes by persisting coins and calling FinishOfLevel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Lean.Localization;

public class UIManager : MonoBehaviour

{
    /// <summary>
    /// Set by LevelPanelLoad to "SPIN WHEEL" or "COLLECT" and by CollectCoins to "COLLECTED";
    /// CollectCoins treats any value other than "SPIN WHEEL" as a coin collection.
    /// </summary>
    private string CollectionStatus = "";

    /// <summary>
    /// Coin price of the shield; each purchase in FreezeBtn raises it by 100, and it returns to 100
    /// when the scene reloads and a new instance is created.
    /// </summary>
    private int invinsibleValue = 100;
    private static UIManager instance;
    public static bool isGameOver;
    public GameObject ProgressBar;
    [Header("Touch Screen")]
    public GameObject touchbtn;
    [Header("Reset Panel Text")]
    public GameObject resetpanel;
    public Text Score_Text;
    public Text ResetPanel_Score;
    public Text ResetPanel_HiScore;
    public Text LevelNo;
    [Header("LevelU Panel Text")]
    public Text LevelPanel_Score;
    public Text Leveltext;
    public GameObject LevelPanel;
    public Text cointext;
    public Button CollectCoinBtn;
    public Button NextLevelBtn;
    public Button SpinBtn;
    /// <summary>
    /// Score and Coins are static, so they survive scene reloads; Home, RestartGame and
    /// SetLevelScene zero Score explicitly.
    /// </summary>
    public static int Score;
    public static int Coins;
    int HighScore;
    int CurrentScore;
    [Header("LevelSelectionRoot")]
    public GameObject LevelSelectionRoot;
    public Button freezeBtn;
    private int BonusLevelof;

    public static UIManager Instance
    {

        get
        {
            if(instance==null)
            {
                instance = new UIManager();
                return instance;
            }
           return  instance;
        }
    }

    void Awake()
    {
        isGameOver = false;
        // Unity's overloaded null check treats a destroyed instance from a previous scene load as
        // null, so the copy in a freshly loaded scene registers itself and any later duplicate is
        // destroyed.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    // Use this for initialization
    public void Start()
    {
      
        rewardVideoClose = false;
       
        LevelSelectionRoot.SetActive(false);
        LevelPanel.SetActive(false);
        // A zero score leaves the label's existing text in place, so a carried-over score is only
        // shown when there is one.
        if (Score != 0)
            Score_Text.text = Score.ToString();
        // GetInt returns 0 when "Coins" has never been saved.
        Coins = PlayerPrefs.GetInt("Coins");
        cointext.text = PlayerPrefs.GetInt("Coins").ToString();
        InitHighScore();
        // Caches the player's current tile when the scene starts.
        preobj = FindObjectOfType<PlayerJump>().CurrentTile();
        if (GameManager.IsBonusLevel)
        {
            ProgressBar.SetActive(false);
        }
        else
        {
            ProgressBar.SetActive(true);
        }
        initializeHAds();
    }
    void initializeHAds(){
    }

    void InitHighScore()
    {
        // Without a saved key the high score starts at 0; UpdateScore raises it in memory and
        // UpdateResetPannel writes it back.
        if (PlayerPrefs.HasKey("highestScore"))
        {
            HighScore = PlayerPrefs.GetInt("highestScore");
        }
        else
        {
            HighScore = 0;
        }
    }
    public void StartReward()
    {
    }
    public bool rewardVideoClose = false;



    public string interstitialAdUnit;
    public string rewardedVideoAdUnit;
    public string BannerAdUnit;


    #region Analytics
    /// <summary>
    /// Every event method in this region increments the persisted "sessions" counter whether or not
    /// the network is reachable; the parameters only name the event.
    /// </summary>
    public void OnLaunchOpen(string NAME)
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {


        }
        int sesnow = PlayerPrefs.GetInt("sessions");
        sesnow++;
        PlayerPrefs.SetInt("sessions", sesnow);
    }
    public void OnSpinOpen()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {


        }
        int sesnow = PlayerPrefs.GetInt("sessions");
        sesnow++;
        PlayerPrefs.SetInt("sessions", sesnow);
    }
    public void OnPlayRestartClick()
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {


        }
        int sesnow = PlayerPrefs.GetInt("sessions");
        sesnow++;
        PlayerPrefs.SetInt("sessions", sesnow);
    }
    public void LevelPopUpEvent(string NAME, int Number)
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {



        }
        int sesnow = PlayerPrefs.GetInt("sessions");
        sesnow++;
        PlayerPrefs.SetInt("sessions", sesnow);
    }
    public void SummaryEvent(string sst3, string NAME)
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

        }
        int sesnow = PlayerPrefs.GetInt("sessions");
        sesnow++;
        PlayerPrefs.SetInt("sessions", sesnow);
    }
    public void OnPowerActiveEvent(string sst3, string NAME)
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {



        }
        int sesnow = PlayerPrefs.GetInt("sessions");
        sesnow++;
        PlayerPrefs.SetInt("sessions", sesnow);
    }
    public void FinishOfLevel()
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {


        }
        int sesnow = PlayerPrefs.GetInt("sessions");
        sesnow++;
        PlayerPrefs.SetInt("sessions", sesnow);
    }
    void OnApplicationQuit()
    {
        
        // Both counters are cleared on quit; LoadNextScene, Home and RestartGame clear
        // "AdsCounter2" as well.
        PlayerPrefs.SetInt("AdsCounter2", 0);
        PlayerPrefs.SetInt("HBI_Lanuch", 0);
        Debug.Log("Application ending after " + Time.time + " seconds");
    }
    bool isPaused = false;
    private void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus counts as minimizing and records a session through AppMinimized, while
        // OnApplicationPause below only stores the flag.
        isPaused = !hasFocus;
        if (isPaused)
        {
            AppMinimized();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
    }
    public string sst2;
    public void AppMinimized()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

        }
        int sesnow = PlayerPrefs.GetInt("sessions");
        sesnow++;
        PlayerPrefs.SetInt("sessions", sesnow);
    }
    #endregion
    #region Call from UI


    public void NextLevelBtnPressed()
    {  
        LevelPanel.GetComponent<Animator>().SetTrigger(Constants.NextLevelBtnPressed);
       
        SummaryEvent("completed", "next_lvl_clicked");
    }

    IEnumerator ShowAds()
    {
        // Only waits 0.3 seconds; its callers set sst2 just before starting it.
        yield return new WaitForSeconds(.3f);
    }
    public void GameOverEvent(string sst2)
    {
       
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {


        }
        int sesnow = PlayerPrefs.GetInt("sessions");
        sesnow++;
        PlayerPrefs.SetInt("sessions", sesnow);
    }

    public void LoadNextScene()
    {
        PlayerPrefs.SetInt("AdsCounter2", 0);
        // The current level's data row decides whether a bonus level is inserted before the next
        // normal level.
        int i = GameManager.Instance.GetLevelNumber();
        // Entering a bonus reloads the same scene with IsBonusLevel set; on the following call the
        // flag is already true, so the else branch runs and advances normally.
        if (GameManager.Instance.LEVELDATA[i].BunusStatus == "BONUS" && !GameManager.IsBonusLevel)
        {
            GameManager.IsBonusLevel = true;
            Resources.UnloadUnusedAssets();
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            GameManager.IsBonusLevel = false;
            // PlayerPrefs "level" counts unlocked levels; when the played level equals it, the
            // next one is unlocked, e.g. saved 5 and playing 5 moves to 6, while replaying level 3
            // with 5 saved just loads level 4 without unlocking anything.
            if (PlayerPrefs.GetInt("level") == GameManager.Instance.gettemplevel())
            {
                GameManager.Instance.IncrementLevel();
                GameManager.Instance.Setlevelstring(Constants.NextCall, PlayerPrefs.GetInt("level"));
            }
            else
                GameManager.Instance.Setlevelstring(Constants.RandomCall, GameManager.Instance.gettemplevel() + 1);
              
            Resources.UnloadUnusedAssets();
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

    }

    public void Home()
    {
        Score = 0;
        PlayerPrefs.SetInt("AdsCounter2", 0);
        Resources.UnloadUnusedAssets();
        // The pool is emptied before the scene changes, as RestartGame also does.
        ObjectPoolManager.Instance.objectsPool.Clear();
        SceneManager.LoadScene(0);
    }
    
   

    public void Play()
    {
        touchbtn.SetActive(true);
        FindObjectOfType<CompleteCameraController>().triggerCamera(true);

    }
    #endregion

    public void UpdateScore(int value)
    {
        // HighScore is updated in memory only; it reaches PlayerPrefs when the reset panel is
        // shown.
        Score += value;
        Score_Text.text = Score.ToString();
        if (Score > HighScore)
        {
            HighScore = Score;
        }
    }

    public void UpdateCoins(int value)
    {
        Coins += value;
        cointext.text = Coins.ToString();
        // UpdateCoins persists the new total at once, whereas SetCoins only changes the field and
        // label.
        PlayerPrefs.SetInt("Coins", Coins);
    }


    public void SetCoins(int value)
    {
        Coins = value;
        cointext.text = Coins.ToString();
    }



    public void FreezeBtn(string where)
    {

        // Only the "Button" caller buys a shield, and nothing happens while the shield is already
        // active.
        if (where == "Button")
        {
            if (!PlayerJump.instance.sheild.activeSelf)
            {


                // Reads the saved coin count instead of the Coins field and returns silently if it
                // is below the current price.
                int coinNow = PlayerPrefs.GetInt("Coins");

                if (coinNow < invinsibleValue)
                    return;
                PlayerJump.instance.EnableSheild(true);
                // With 250 coins and a price of 100 the balance drops to 150 and the next shield
                // costs 200, shown on the button's first child label.
                coinNow -= (invinsibleValue);
                cointext.text = coinNow.ToString();
                PlayerPrefs.SetInt("Coins", coinNow);
                Coins = coinNow;
                invinsibleValue = invinsibleValue + 100;
                freezeBtn.transform.GetChild(0).GetComponent<Text>().text = invinsibleValue.ToString();

                
                // Only a current tile that carries a Tile component gets FreezeEnemies(false).
                if (FindObjectOfType<PlayerJump>().CurrentTile().GetComponent<Tile>() != null)
                {
                    FindObjectOfType<PlayerJump>().CurrentTile().GetComponent<Tile>().FreezeEnemies(false);
                }



            }
        }
    }

    int[] coins = { 25, 45, 75 };
    [Header("Sounds______")]
    public GameObject Sound_coinCollect;
    public GameObject Sound_Bonus;
    public GameObject Sound_LevelComplete;
    [Header("SpinWheel")]
    public GameObject SpinWheeler;

    public void HideSpinWheel()
    {

        SpinWheeler.SetActive(false);
    }
    public void CollectCoins(int value)
    {
        // Relies on CollectionStatus from LevelPanelLoad; calling this before the panel is loaded
        // takes the default coin path.
        switch (CollectionStatus)
        {
            case "SPIN WHEEL":

                {
                    // The wheel branch opens the wheel, locks the spin button and sets SpinWheel
                    // so the next collect pays the value passed in rather than the score.
                    SpinWheeler.SetActive(true);
                    SpinBtn.interactable = false;
                    LevelPanel.GetComponent<Animator>().SetTrigger(Constants.CollectBtnPressed);
                    CollectionStatus = "COLLECTED";
                    NextLevelBtn.interactable = true;
                    SpinWheel = true;
                }
                break;
            default:
                {
                    UILevelUpParticle.Stop();
                    AudioManager.Instance.PlayAudio(AudioName.CoinCollect);
                    LevelPanel.GetComponent<Animator>().SetTrigger(Constants.CollectBtnPressed);
                    NextLevelBtn.interactable = true;
                    GameObject.Find("UICoinCollectParticle").GetComponent<ParticleSystem>().Play();
                    if (SpinWheel == false)
                    {
                        // On a plain collect the argument is ignored and the level score is paid
                        // out, so 320 points become 320 coins.
                        value = Score;
                    }
                    StartCoroutine(CountTo(value));
                }
                break;
        }


    }
    
    public void ButtonSound()
    {
        AudioManager.Instance.PlayAudio(AudioName.Button);
    }


    #region Level Screen Data Load
    private GameObject preobj;
   

    public int GetScore()
    {
        return Score;
    }
    bool SpinWheel = false;
    private int coinValue;
    public void UpdateResetPannel()
    {
        UnityEngine.Debug.Log("before ads show");
        // The high score is written here, at game over, so a score beaten during play is kept even
        // if the game is closed on this panel.
        PlayerPrefs.SetInt("highestScore", HighScore);
        ResetPanel_Score.text = Score.ToString();
        if (GameManager.IsBonusLevel)
        {
            // The null-coalescing fallback leaves the label empty when no translation is found.
            LevelNo.text = LeanLocalization.GetTranslationText("BonusLevel") ?? "";
        }
        else
        {
            LevelNo.text = LeanLocalization.GetTranslationText("Level") + " " +   GameManager.Instance.GetLevelNumber().ToString();
        }

        if (PlayerPrefs.HasKey("highestScore"))
        {
            ResetPanel_HiScore.text = LeanLocalization.GetTranslationText("BestScore") + " " + PlayerPrefs.GetInt("highestScore").ToString();
        }
        resetpanel.SetActive(true);
        sst2 = "interstitial_level_failed";
        StartCoroutine(ShowAds());
    }

    public void LevelPanelLoad()
    {
        if (GameManager.IsBonusLevel)
        {
            Leveltext.text = LeanLocalization.GetTranslationText("BonusLevel") ?? "";

        }
        else
        {
            Leveltext.text = LeanLocalization.GetTranslationText("Level") + " " + GameManager.Instance.GetLevelNumber().ToString();
        }
        LevelPanel_Score.text = Score.ToString();

        int levelOn = GameManager.Instance.GetLevelNumber();
        int higLevel = PlayerPrefs.GetInt("level");
        // The spin wheel appears only on a nonzero multiple of 4 that is also the newest unlocked
        // level: level 8 with 8 saved offers the wheel, but replaying 8 with 10 saved offers
        // coins.
        if ((levelOn % 4 == 0) && (levelOn != 0) && (higLevel == levelOn))
        {
            SpinBtn.gameObject.SetActive(true);
            CollectCoinBtn.gameObject.SetActive(false);
            CollectionStatus = "SPIN WHEEL";
            OnSpinOpen();


        }
        else
        {
            // Clearing SpinWheel here makes CollectCoins pay out the score on this panel.
            SpinWheel = false;
            SpinBtn.gameObject.SetActive(false);
            CollectCoinBtn.gameObject.SetActive(true);
            // With integer arguments Random.Range excludes the upper bound, so coinValue is 0, 1
            // or 2.
            coinValue = UnityEngine.Random.Range(0, 3);
            CollectionStatus = "COLLECT";
            CollectCoinBtn.transform.GetChild(0).GetComponent<Text>().text = Score.ToString();
        
        }

        LevelPanel.SetActive(true);
        sst2 = "interstitial_level_completed";
        StartCoroutine(ShowAds());
    }



    IEnumerator CountTo(int incrCoin)
    {
        
        // Coins changes only after the count ends, so an UpdateCoins call during the roughly
        // one-second animation would be overwritten by the final assignment.
        int start = Coins;
       
        incrCoin = incrCoin + Coins;
        
        for (float timer = 0; timer < 1f; timer += Time.deltaTime)
        {
            // Lerp reads timer as a fraction of one second; from 40 coins adding 60, the label
            // shows 70 halfway through.
            cointext.text = ((int)Mathf.Lerp(start, incrCoin, timer)).ToString();
            yield return null;
        }

        // Setting the exact target afterwards covers the last frame, where timer stops just short
        // of 1.
        cointext.text = incrCoin.ToString();
       
        Coins = incrCoin;
        PlayerPrefs.SetInt("Coins", Coins);
        UnityEngine.Debug.Log("coins collected");
        FinishOfLevel();
    }

    public void RestartGame()
    {
      Score = 0;
        PlayerPrefs.SetInt("AdsCounter2", 0);
        // Resets the level counter to the saved unlocked level before reloading, so a restart
        // starts from that saved value.
        GameManager.Instance.resetLevelCount(PlayerPrefs.GetInt("level"));
        SummaryEvent("death", "restart_clicked");
        Resources.UnloadUnusedAssets();
        ObjectPoolManager.Instance.objectsPool.Clear();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    #endregion
    public void checkReward()
    {

    }
    public Button[] levelBtns;
    public Text levelselectionText;
    public void SettingsBtn()
    {
        // Unlocks the first "level" buttons, so levelBtns needs at least that many entries.
        for (int i = 0; i < PlayerPrefs.GetInt("level"); i++)
        {
            levelBtns[i].interactable = true;
        }
        levelselectionText.text = "LEVEL " + GameManager.Instance.gettemplevel() + " SELECTED";
        LevelSelectionRoot.SetActive(true);
       
        
    }

    public void SettingsPanelBackBtn()
    {
        // Only fires the close animation trigger; the root object stays active here.
        LevelSelectionRoot.GetComponent<Animator>().SetTrigger("LS_CLOSE");
    }

   


    /// <summary>
    /// Also goes through CountTo, so a 100-coin reward ends with FinishOfLevel like a level payout.
    /// </summary>
    public void RewardCoins()
    {
        StartCoroutine(CountTo(100));
    }

    public void SetLevelData(int levelNo)
    {
        // The chosen level is set before RestartGame, which then zeroes the score, clears the pool
        // and reloads the scene.
        GameManager.Instance.Setlevelstring(Constants.RandomCall, levelNo);
        levelselectionText.text = "LEVEL " + levelNo + " SELECTED";
        RestartGame();
    }
    public void LoadLevelScene()
    {
        SummaryEvent("death", "level_clicked");
        // Records the current level with the reset call before the "Levels" scene is loaded by
        // name.
        GameManager.Instance.Setlevelstring(Constants.ResetCall, GameManager.Instance.gettemplevel());
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("Levels");
    }

    public void ActivateGame()
    {
        PlayerJump.isGameOver = false;
    }

    public GameObject GameTitle;
    public void EnableTitle()
    {
        GameTitle.SetActive(true);
        // "sessionss" is a separate counter from "sessions", which OnLaunchOpen increments as
        // well, so each call raises both.
        int ses = PlayerPrefs.GetInt("sessionss");
        ses++;
        PlayerPrefs.SetInt("sessionss", ses);
        Instance.OnLaunchOpen("launch_opened");
    }


    public InputField IF;
    public void SetLevelScene()
    {
        // Empty or non-numeric text and levels above 80 are ignored.
        if (int.TryParse(IF.textComponent.text, out int typed) && typed <= 80)
        {
            // Writing "level" also changes how many level buttons SettingsBtn unlocks and which
            // level LoadNextScene treats as the newest.
            PlayerPrefs.SetInt("level", typed);
            Score = 0;
            GameManager.Instance.Setlevelstring(Constants.RandomCall, typed);
            Resources.UnloadUnusedAssets();
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// Stopped when coins are collected on the level-complete panel.
    /// </summary>
    public ParticleSystem UILevelUpParticle;
}
