/*
 * Moves an object around a closed loop of target transforms at a set speed, going on to the next
 * target on arrival, but only while the running flag set by the activate and freeze calls is on.
 */
using UnityEngine;

public class SquareMovement : MonoBehaviour
{
    public Transform[] target;
    [SerializeField] private float speed;
    [SerializeField] private int index;
    [SerializeField] private bool isEnemyRunning;

    public float speedbydistance = 1;

    void Update()
    {
        if (transform.position != target[index].transform.position && isEnemyRunning)
        {
            Vector3 pos = Vector3.MoveTowards(transform.position, target[index].position, speed * Time.deltaTime);

            transform.position = pos;
        }
        else if (isEnemyRunning)
        {
            // The index wraps to target 0 after the last one; with 3 targets the order is 0, 1, 2,
            // 0.
            index = (index + 1) % target.Length;
        }
    }

    public void activateEnemy(float Value)
    {
        isEnemyRunning = true;
        speed = Value / speedbydistance;
    }

    public void FreezeEnemies(bool value)
    {
        isEnemyRunning = value;
    }

    public void SlowDownEnemies()
    {
        speed = speed / 3;
    }
}
