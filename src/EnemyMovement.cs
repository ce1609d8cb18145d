/*
 * Moves an enemy either around a loop of target points or in a horizontal circle around center;
 * issquare chooses the mode.
 */
using UnityEngine;

/// <summary>
/// The kind of an EnemyMovement; no script names a kind yet.
/// </summary>
public enum EnemyType
{
};

public class EnemyMovement : MonoBehaviour
{
    public EnemyType enemytype;

    [SerializeField]
    bool isEnemyRunning = true;
    public bool ispingpong;
    public bool issquare;
    public bool iscircle;
    public Transform[] target;
    [SerializeField]
    float speed;
    int index;

    public Transform center;
    [SerializeField]
    float degreesPerSecond;

    Vector3 v;
    void Start()
    {
        // Runs in both modes, so center must be assigned even for square movement.
        v = transform.position - center.position;
    }

    void Update()
    {
        if (issquare)
        {
            if (transform.position != target[index].transform.position && isEnemyRunning)
            {
                Vector3 pos = Vector3.MoveTowards(transform.position, target[index].position, speed * Time.deltaTime);
                transform.position = pos;
            }
            else if(isEnemyRunning)
            {
                // Reaching a point advances the index cyclically; with four targets the order is
                // 0, 1, 2, 3, 0.
                index = (index + 1) % target.Length;
            }
        }
        else
        {
            // The circle path ignores isEnemyRunning and always turns by twice degreesPerSecond
            // each second.
            v = Quaternion.AngleAxis(degreesPerSecond * Time.deltaTime * 2, new Vector3(0, 1, 0)) * v;
            transform.position = center.position + v;
        }


    }
}
