/*
 * Level button on the selection map. Its GameObject name is its level number, which is also shown
 * on the child TextMesh. Clicking an unlocked level starts it when the player marker already
 * stands on this button; otherwise the marker and camera move to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelInput : MonoBehaviour
{
    bool Clicked = true;
    int levelNo;
    // Start is called before the first frame update
    void Start()
    {
        // int.Parse throws unless the object name is a whole number.
        levelNo = int.Parse(this.gameObject.name);
        transform.GetChild(0).GetComponent<TextMesh>().text = this.gameObject.name;
    }

    private void OnMouseDown()
    {
        if (!LevelSelectionPlayer.ismapenable)
        {
            return;
        }

        AudioManager.Instance.PlayAudio(AudioName.Button);

        if (PlayerPrefs.GetInt("level") == 0)
        {
            PlayerPrefs.SetInt("level", 1);
        }
        // Levels above saved progress are locked: with level 5 saved, clicking button "7" does
        // nothing.
        if(PlayerPrefs.GetInt("level") < int.Parse(this.gameObject.name))
        {
            return;
        }
       
        if (Clicked && FindObjectOfType<LevelSelectionPlayer>().transform.position == transform.position)
        {
            // RandomCall makes GetLevelNumber return this button's number once the gameplay scene
            // loads.
            GameManager.Instance.Setlevelstring(Constants.RandomCall, levelNo);
            LevelPopUpEvent("play_clicked", levelNo);
            SceneManager.LoadScene(Constants.GamePlay);
            
        }
        else
        {
            LevelSelectionPlayer.instance.CallDissAppearAnimation();
            LevelSelectionPlayer.instance.StoreNextPlayerPosition(transform.position);
            Vector3 PlayerPos = transform.position;
            // The camera targets this button's y and z, with x fixed at 0.
            PlayerPos.x = 0;
            cameradragger.instance.ActivateCamera(PlayerPos);
            FindObjectOfType<LevelSelectionPlayer>().OnClicked_Levels(levelNo);
        }
    }
    public void LevelPopUpEvent(string NAME, int Number)
    {
        int s = PlayerPrefs.GetInt("sessions");
        s++;
        PlayerPrefs.SetInt("sessions", s);
    }
}
