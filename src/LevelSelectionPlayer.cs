/*
 * Drives the player marker on the level map. Awake reskins each unlocked level node from the saved
 * "level" count. Start places the marker according to GameManager.levelstring, and then either
 * opens the play pop-up straight away (menu or reset) or runs LevelJump to animate first. The
 * pop-up's level lives in maplevelno, which is set by OnClicked_Levels or LevelJump and read by
 * the play and close buttons. NextPlayerPosition is stored by StoreNextPlayerPosition and applied
 * later by RestoreNextPlayerPosition.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LevelSelectionPlayer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; a later awakened instance replaces an earlier one.
    /// </summary>
    public static LevelSelectionPlayer instance;
    public Animator levelplayer;
    /// <summary>
    /// Map nodes in level order: node i belongs to level i + 1.
    /// </summary>
    public Transform[] Levels;
    public Mesh locked;
    /// <summary>
    /// Node meshes repeat every 10 levels.
    /// </summary>
    public Mesh[] stages;
    public Material[] stageMat;
    [SerializeField]
    Vector3 NextPlayerPosition;
    public ParticleSystem levelunlocked, levelup;
    /// <summary>
    /// Unlocked level count from PlayerPrefs "level"; LevelJump also uses it to pick the node it
    /// unlocks.
    /// </summary>
    int levels;
    public Transform Arrowpos;

    [Header("PlayPopUp in Map")]
    public GameObject PopUp_Play;
    public Text preLevelText, NextLevelText;
    /// <summary>
    /// False while the play pop-up is open; true by default and again after play or close.
    /// </summary>
    public static bool ismapenable { get; set; } = true;
    int maplevelno;

    private void Awake()
    {
        instance = this;
        levels = PlayerPrefs.GetInt("level");
        // Each unlocked node gets its stage look. For example, i = 13 uses stages[3] and
        // stageMat[0] because 3 < 5, while i = 17 uses stages[7] and stageMat[1]. Levels needs at
        // least `levels` entries.
        for (int i = 0; i < levels; i++)
        {
            Levels[i].GetComponent<MeshFilter>().mesh = stages[i % 10];
            Levels[i].GetComponent<Renderer>().material = stageMat[i % 10 < 5 ? 0 : 1];
        }
    }
    void Start()
    {
        GameManager.IsBonusLevel = false;
        // The marker child takes the player's chosen material and mesh from GameManager.
        transform.GetChild(0).GetComponent<MeshRenderer>().material = GameManager.Instance.SetplayerMaterial();
        transform.GetChild(0).GetComponent<MeshFilter>().mesh = GameManager.Instance.SetPlayerMesh();
        levelplayer.SetTrigger(Constants.LevelPlayerAppear);
        if (GameManager.levelstring == Constants.MenuCall)
        {
            // With no saved level (0), the marker sits on the first node and the pop-up opens for
            // level 1. Otherwise it sits on node currlevel - 1, the last unlocked one.
            int currlevel = PlayerPrefs.GetInt("level");
            if (currlevel == 0)
            {
                transform.position = Levels[currlevel].position;
                currlevel = 1;
            }
            else
            {
                transform.position = Levels[currlevel - 1].position;
            }
            // The arrow and the stored target start on the marker, so a later restore leaves it in
            // place.
            Arrowpos.position = transform.position;
            NextPlayerPosition = transform.position;

            OnClicked_Levels(currlevel);
        }
        else if (GameManager.levelstring == Constants.RandomCall || GameManager.levelstring == Constants.NextCall)
        {
            // The player starts one node behind the temp level and LevelJump moves it forward, so
            // level 1, with no node behind it, starts on its own node.
            transform.position = Levels[Mathf.Max(GameManager.Instance.gettemplevel() - 2, 0)].position;
            NextPlayerPosition = transform.position;

            StartCoroutine("LevelJump");
        }
        else if (GameManager.levelstring == Constants.ResetCall)
        {
            // A reset returns to the temp level's own node and reopens its pop-up without any
            // unlock animation.
            transform.position = Levels[GameManager.Instance.gettemplevel() - 1].position;
            Arrowpos.position = transform.position;
            NextPlayerPosition = transform.position;
            OnClicked_Levels(GameManager.Instance.gettemplevel());
        }
    }

    /// <summary>
    /// Stores the temp level's node as the marker's next position without moving the marker. Under
    /// NextCall it waits 1.2 s, plays the unlock effect on node levels - 1 and reskins that node,
    /// then waits 0.5 s. In every case it then hides the marker, waits 0.6 s, focuses the camera on
    /// the marker's current position and opens the pop-up for the temp level.
    /// </summary>
    IEnumerator LevelJump()
    {
        StoreNextPlayerPosition(Levels[GameManager.Instance.gettemplevel() - 1].position);
        if (GameManager.levelstring == Constants.NextCall)
        {
            yield return new WaitForSeconds(1.2f);
            AudioManager.Instance.PlayAudio(AudioName.LevelUnlocked);
            levelunlocked.gameObject.transform.position = Levels[levels - 1].position;
            levelunlocked.Play();
            Levels[levels - 1].GetComponent<MeshFilter>().mesh = stages[(levels - 1) % 10];
            Levels[levels - 1].GetComponent<Renderer>().material = stageMat[(levels - 1) % 10 < 5 ? 0 : 1];
            yield return new WaitForSeconds(0.5f);
        }
        AudioManager.Instance.PlayAudio(AudioName.CharacterAppear);
        levelplayer.SetTrigger(Constants.LevelPlayerDisAppear);
        yield return new WaitForSeconds(0.6f);
        cameradragger.instance.ActivateCamera(this.transform.position);
        ismapenable = false;
        NextLevelText.text = (GameManager.Instance.gettemplevel()).ToString();
        preLevelText.text = (GameManager.Instance.gettemplevel() - 1).ToString();
        maplevelno = GameManager.Instance.gettemplevel();
        PopUp_Play.SetActive(true);
    }



    /// <summary>
    /// Opens the play pop-up for a level; level 5, for example, shows 4 and 5. It then reports the
    /// window opening with that level.
    /// </summary>
    public void OnClicked_Levels(int level)
    {

        ismapenable = false;
        maplevelno = level;
        preLevelText.text = (level - 1).ToString();
        NextLevelText.text = (level).ToString();
        PopUp_Play.SetActive(true);
        UIManager.Instance.LevelPopUpEvent("window_opened", maplevelno);
    }

    /// <summary>
    /// Re-enables the map, records maplevelno as a RandomCall level and loads the gameplay scene.
    /// </summary>
    public void OnClicked_PopUpPlayBtn()
    {
        AudioManager.Instance.PlayAudio(AudioName.Button);
        ismapenable = true;
        GameManager.Instance.Setlevelstring(Constants.RandomCall, maplevelno);
        UIManager.Instance.LevelPopUpEvent("play_clicked", maplevelno);
        SceneManager.LoadScene(Constants.GamePlay);
    }

    public void OnClicked_PopUpCloseBtn()
    {
        ismapenable = true;
        PopUp_Play.SetActive(false);
        UIManager.Instance.LevelPopUpEvent("window_closed", maplevelno);
    }

    /// <summary>
    /// Returns the stored target with x forced to 0; the marker's own position is not read.
    /// </summary>
    public Vector3 getplayerposition()
    {
        Vector3 pos = NextPlayerPosition;
        pos.x = 0f;
        return pos;
    }

    public void SetPlayerPosition(Vector3 value)
    {
        transform.position = value;
    }

    public void CallAppearAnimation()
    {
        levelplayer.SetTrigger(Constants.LevelPlayerAppear);
    }

    public void CallDissAppearAnimation()
    {
        levelplayer.SetTrigger(Constants.LevelPlayerDisAppear);
    }
    public void StoreNextPlayerPosition(Vector3 value)
    {
        NextPlayerPosition = value;
    }

    /// <summary>
    /// Moves the marker and arrow to the stored target, playing the level-up burst there first
    /// under NextCall.
    /// </summary>
    public void RestoreNextPlayerPosition()
    {
        if (GameManager.levelstring == Constants.NextCall)
        {
            levelup.gameObject.transform.position = NextPlayerPosition;
            levelup.Play();
        }

        transform.position = NextPlayerPosition;
        Arrowpos.position = transform.position;
        AudioManager.Instance.PlayAudio(AudioName.CharacterAppear);
    }
}
