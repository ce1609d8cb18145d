using UnityEngine;

public class Coin : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Turns 1 degree per frame, so the spin speed depends on frame rate.
        this.transform.rotation *= Quaternion.Euler(0,1, 0);
    }
}
