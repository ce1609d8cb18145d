using UnityEngine;

public class CreateCollectable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Needs exactly one PowerUpManager in the scene.
        GameObject PowerUp = Instantiate(FindObjectOfType<PowerUpManager>().GetPowerUpObj(), transform.position, Quaternion.identity);
        PowerUp.transform.SetParent(transform);
        PowerUp.transform.localPosition = new Vector3(0, 0.6f, 0);
    }
}
