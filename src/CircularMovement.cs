/*
 * Moves an object in a horizontal circle around center, using its starting offset as the radius;
 * it moves only while isEnemyRunning is set.
 */
using UnityEngine;
using UnityEngine.Playables;

public class CircularMovement : MonoBehaviour
{
    public Transform center;
    [SerializeField]
    float degreesPerSecond;
    [SerializeField]
    bool isEnemyRunning;

    Vector3 v;
    void Start()
    {
        v = transform.position - center.position;
    }

    void Update()
    {
        if (!isEnemyRunning)
        {
            return;
        }
        // Turns the offset about world Y by twice degreesPerSecond each second.
        v = Quaternion.AngleAxis(degreesPerSecond * Time.deltaTime * 2, new Vector3(0, 1, 0)) * v;
        transform.position = center.position + v;


    }
    public void ChangeDirection()
    {
        degreesPerSecond *= -1;
    }
    public void activateEnemy(float Value)
    {
        isEnemyRunning = true;
        // The random sign picks the direction. For example, Value 4 gives ±20, which Update turns
        // into 40 degrees per second.
        degreesPerSecond = Value*5 * ((Random.Range(-1f, 1f) > 0 ? 1 : -1));
    }
    public void FreezeEnemies(bool value)
    {
        isEnemyRunning = value;
    }
    public void SlowDownEnemies()
    {
        // Divides the current rate by three and keeps its sign.
        degreesPerSecond /= 3;
    }
}
