/*
 * Trigger that reverses the circling direction of any "Enemy"-tagged collider that carries a
 * CircularMovement.
 */
using UnityEngine;

public class Changedirection : MonoBehaviour
{
    private void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag == "Enemy")
        {
            if (Other.gameObject.GetComponent<CircularMovement>())
            {
                Other.gameObject.GetComponent<CircularMovement>().ChangeDirection();
            }
        }
    }
}
