/*
 * Button hooks that load a scene by build index, play the button sound, or hide this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneCaller : MonoBehaviour
{

		public void LevelCaller (int value)
		{
				SceneManager.LoadScene (value);
		}

		public void ButtonSound ()
		{
				AudioManager.Instance.PlayAudio (AudioName.Button);
		}

		public void GameObjectVisibility ()
		{
				gameObject.SetActive (false);
		}
}
