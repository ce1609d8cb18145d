/*
 * Builds the gameplay track once on Start by chaining tiles forward along z. Each tile is placed
 * TileSteps * 3.5 units past the previous one, which CurrentObj holds. A normal level instantiates
 * the tiles that LEVELDATA lists for the current level. A bonus level instead spawns one letter
 * tile per character of a saved level name and mirrors that name as faint UI letters.
 * MakeTextVisible later colours those letters in order up to a given count. The Instance getter
 * finds the scene's PoolManager on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PoolManager : MonoBehaviour
{
		public GameObject CurrentObj;
		public Transform LevelEnd;
		/// <summary>
		/// preobstacles is the tile count; randomIndex and nextindex are the zero-based pathObjects
		/// indices of the current tile and the next one.
		/// </summary>
		int preobstacles, randomIndex, nextindex;
		Vector3 factor;
		GameObject obj;
		static PoolManager instance;
		int LevelNo;
		float PreviousTileLength;
		public RectTransform NameRoot;
		public GameObject Letter;
		string[] splitName;
		int k;
		public Color[] textColor;
		List<Text> thisText = new List<Text> ();
		public static PoolManager Instance {
				get {
						if (instance == null) {
								instance = FindObjectOfType<PoolManager> ();
						}
						return instance;
				}
		}

		void Start ()
		{
				if (GameManager.IsBonusLevel) {
						PlayerJump.isGameOver = false;
						LevelNo = GameManager.Instance.GetLevelNumber ();
						int index = PlayerPrefs.GetInt ("BonusLevel");
						setDisplayText (index);
						// The bonus level end sits 21 units past the last letter tile.
						LevelEnd.position = CurrentObj.transform.position + new Vector3 (0f, 0f, 21f);
				} else {
						LevelNo = GameManager.Instance.GetLevelNumber ();
						preobstacles = GameManager.Instance.LEVELDATA [LevelNo].TileCount.Length;
						for (int i = 0; i < preobstacles; i++) {
								SpawnObjs (i);
						}
						// The level end lands on the last tile's final step; with TileSteps 4,
						// that is 4 * 3.5 - 3.5 = 10.5 units past the tile's start.
						LevelEnd.position = CurrentObj.transform.position + new Vector3 (0f, 0f, (CurrentObj.GetComponent<Tile> ().TileSteps * 3.5f) - 3.5f);
				}
		}


		/// <summary>
		/// TileCount entries are one-based prefab numbers, so entry 3 spawns pathObjects[2]. The
		/// following entry, if there is one, gives this tile its NextTileLength, and -22 marks the
		/// last tile. The first tile spawned becomes the player's current ground.
		/// </summary>
		public void SpawnObjs (int i)
		{
				randomIndex = GameManager.Instance.LEVELDATA [LevelNo].TileCount [i] - 1;
				if (GameManager.Instance.LEVELDATA [LevelNo].TileCount.Length > i + 1)
						nextindex = GameManager.Instance.LEVELDATA [LevelNo].TileCount [i + 1] - 1;
				else 
						nextindex = -22;

				obj = Instantiate (ObjectPoolsInitializers.Instance.pathObjects[randomIndex]);
				if (i == 0)
						PlayerJump.instance.CurrentGround = obj;
				obj.transform.position = CurrentObj.transform.position + new Vector3 (0f, 0f, CurrentObj.GetComponent<Tile> ().TileSteps * 3.5f);
				obj.GetComponent<Tile> ().SetTileSpeed (GameManager.Instance.LEVELDATA [LevelNo].TileSpeed [i]);
				if (nextindex != -22)
				obj.GetComponent<Tile> ().NextTileLength = ObjectPoolsInitializers.Instance.pathObjects[nextindex].GetComponent<Tile> ().TileSteps * 3.5f;
				
				obj.SetActive (true);
				CurrentObj = obj;
		}

		/// <summary>
		/// Spaces are skipped. Any other character loads a same-named prefab from Resources, gets a
		/// random speed of 5 to 11, and takes its position in the name as ID, with spaces counted.
		/// </summary>
		public void SpawnAlphabets (string value, int intvalue)
		{
				if (value == " ")
						return;
				obj = Instantiate (Resources.Load (value) as GameObject);
				obj.name = value;
				obj.transform.position = CurrentObj.transform.position + new Vector3 (0f, 0f, CurrentObj.GetComponent<Tile> ().TileSteps * 3.5f);
				obj.GetComponent<Tile> ().SetTileSpeed (Random.Range (5, 12));
				obj.GetComponent<Tile> ().ID = intvalue;
				CurrentObj = obj;
		}

		/// <summary>
		/// Letters are upper-cased before loading and display, and the UI copies start as grey at
		/// alpha 0.25.
		/// </summary>
		void setDisplayText (int value)
		{
				string levelName = GameManager.Instance.ALD [value].GetLevelName ();
				preobstacles = levelName.Length;
				splitName = new string[levelName.Length];
				for (int i = 0; i < levelName.Length; i++) {
						splitName [i] = levelName [i].ToString ().ToUpper ();
						SpawnAlphabets (splitName [i], i);
				}
				Resources.UnloadUnusedAssets ();
				foreach (string letterText in splitName) {
						GameObject letterObj = Instantiate (Letter);
						thisText.Add (letterObj.GetComponent<Text> ());
						letterObj.GetComponent<Text> ().text = letterText;
						letterObj.GetComponent<Text> ().color = new Color (0.5f, 0.5f, 0.5f, 0.25f);
						letterObj.GetComponent<RectTransform> ().SetParent (NameRoot);
						letterObj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
						letterObj.GetComponent<RectTransform> ().localScale = Vector3.one;
				}
		}

		/// <summary>
		/// Plays TextBlast on the first uncoloured letter, then colours letters from k up to
		/// intValue - 1. For example, with k at 2 and intValue 4, letters 2 and 3 are coloured. k
		/// only ever increases.
		/// </summary>
		public void MakeTextVisible (int intValue)
		{
				ParticleSystem textBlast = GameObject.Find ("TextBlast").GetComponent<ParticleSystem> ();
				textBlast.GetComponent<RectTransform> ().position = thisText [k].GetComponent<RectTransform> ().position;
				textBlast.Play ();
				while (k < intValue) {
						thisText [k].color = textColor [Random.Range (0, textColor.Length)];
						k++;
				}
		}
}
