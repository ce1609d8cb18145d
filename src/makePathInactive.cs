/*
 * Deactivates any object tagged Ground that enters this trigger.
 */
using UnityEngine;

public class makePathInactive : MonoBehaviour
{
		public Transform player;
		void OnTriggerEnter (Collider col)
		{
				if (col.tag == "Ground") {
						col.gameObject.SetActive (false);
				}
		}
}
