/*
 * Button hook that hides the object this component sits on.
 */
using UnityEngine;

public class LevelSelectionRoot : MonoBehaviour
{
		public void LevelSelectionRootClose ()
		{
				gameObject.SetActive (false);
		}
}
