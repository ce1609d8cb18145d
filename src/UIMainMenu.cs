/*
 * Runs the main menu. Button clicks open the help and about popups or animate them away, toggle
 * the saved sound setting, load the level scene and write progress values into PlayerPrefs. The
 * static instance is set in Awake, and Start matches the sound button sprite to the saved setting.
 * In the MainMenu scene, Escape first closes any open popup and quits the application only when
 * none is showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMainMenu : MonoBehaviour
{
	public static UIMainMenu instance;
	GameObject GropuPopUp;
    public GameObject PopUp_HelpBtn;
    public GameObject PopUp_AboutBtn;

	[Header("PopUp________")]
	public GameObject Playbtn              ;
    public GameObject Helpbtn               ;
    public GameObject Aboutbtn              ;
    public GameObject Soundbtn              ;
    public GameObject HelpPopUp            ;
    public GameObject AboutPopUp           ;
                                           
    public Sprite[] soundButtonTexs        ;
    public InputField inputValue;

    public GameObject SplashObj;

    public GameObject MenuRootObj;


    void Awake()
    {

		instance = this;
    }

	void Start ()
    {
		CheckSoundSprite();
    }
                                           
                                           
	void Update()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (PopUp_HelpBtn.activeInHierarchy || PopUp_AboutBtn.activeInHierarchy)
                {
                    PopUp_HelpBtn.SetActive(false);
                    PopUp_AboutBtn.SetActive(false);
                }
                else
                {
                    Debug.Log("escape key pressed");

                    Resources.UnloadUnusedAssets();
                    ObjectPoolManager.Instance.objectsPool.Clear();

                    Application.Quit();
                }
            }
        }
    }

    public void Showsplash()
    {
    }
	void CheckSoundSprite()
	{
		// A missing Sound key reads as an empty string, which shows the unmuted sprite at index 0.
		if (PlayerPrefs.GetString("Sound") == "muted")
		{
			Soundbtn.GetComponent<Image>().sprite = soundButtonTexs[1];
		}
		else
		{
			Soundbtn.GetComponent<Image>().sprite = soundButtonTexs[0];
		}
	}

	public void Play ()
    {
        //select level
        SceneManager.LoadScene(Constants.Levels);
    }

	/// <summary>
	/// A _0 suffix shows a popup and _1 fires its closing animation trigger; names that match no
	/// case do nothing.
	/// </summary>
	public void MenuBottonClick(string buttonName)
    {
		switch (buttonName)
        {
			case "About_0":
				AboutPopUp.SetActive(true);
				break;
			case "About_1":
                AboutPopUp.GetComponent<Animator>().SetTrigger("AboutDissappear");
				break;
			case "Help_0":
				HelpPopUp.SetActive(true);
				break;
			case "Help_1":
                HelpPopUp.GetComponent<Animator>().SetTrigger("HelpDissappear");
				break;
			case "Sound_0":
        		// The current sprite holds the toggle state. It is compared by reference to sprite
        		// 0, and the sprite and the saved string are flipped together.
        		if(GameObject.Find("Btn-Sound").GetComponent<Image>().sprite == soundButtonTexs[0])
				{
					GameObject.Find("Btn-Sound").GetComponent<Image>().sprite = soundButtonTexs[1];
					PlayerPrefs.SetString("Sound" , "muted");
				}
				else
				{
					GameObject.Find("Btn-Sound").GetComponent<Image>().sprite = soundButtonTexs[0];
					PlayerPrefs.SetString("Sound" , "unmuted");					
				}
				break;
            
		}
		
	} 

   public void ResetLevels()
    {
        PlayerPrefs.SetInt("Coins", 0);
        PlayerPrefs.SetInt("level", 1);
        PlayerPrefs.SetInt("highestScore", 0);
    }

    /// <summary>
    /// Writes a fixed coin balance and high score plus the chosen level, then shows Done in the
    /// input field.
    /// </summary>
    public void SetLevels()
    {
        PlayerPrefs.SetInt("Coins", 400);
        
        int level;
        // Only 1 to 49 is accepted: "12" saves 12, while "50" or "abc" saves 1.
        if (int.TryParse(inputValue.text, out level) && level > 0 && level < 50)
            PlayerPrefs.SetInt("level", level);
        else
            PlayerPrefs.SetInt("level", 1);

        PlayerPrefs.SetInt("highestScore", 100);
        inputValue.text = "Done";
    }

    public void ButtonSound()
    {
        AudioManager.Instance.PlayAudio(AudioName.Button);
    }
    
    public void SpalshScreen()
    {
        SplashObj.SetActive(true);
    }

    public void MenuRootEnable()
    {
        MenuRootObj.SetActive(true);
    }
    public void MenuRootDisable()
    {
        MenuRootObj.SetActive(false);
    }
}
