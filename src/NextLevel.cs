/*
 * Button hooks that load the next scene or collect 5 coins.
 */
using UnityEngine;

public class NextLevel : MonoBehaviour
{
		public void loadNextLevel ()
		{
				UIManager.Instance.LoadNextScene ();
		}

		public void collectcoin ()
		{
				UIManager.Instance.CollectCoins (5);
		}
}
