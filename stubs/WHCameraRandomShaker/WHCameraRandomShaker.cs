// Stand-in for the camera shake asset (WHCameraRandomShaker): doRandomShake moves its object by a
// random offset each frame for a moment, then puts it back.
using System.Collections;
using UnityEngine;

public class WHCameraRandomShaker : MonoBehaviour
{
    public float magnitude = 0.3f;
    public float duration = 0.3f;

    public void doRandomShake()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            Vector3 offset = new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0);
            transform.position += offset;
            yield return null;
            transform.position -= offset;
        }
    }
}
