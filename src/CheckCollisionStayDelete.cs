/*
 * Logs the name of every collider staying inside this trigger, each physics step.
 */
using UnityEngine;

public class CheckCollisionStayDelete : MonoBehaviour
{
    private void OnTriggerStay(Collider Other)
    {
        Debug.Log(Other.gameObject.name);
    }
}
