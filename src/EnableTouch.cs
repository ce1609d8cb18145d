using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

/// <summary>
/// Holds only empty methods.
/// </summary>
public class EnableTouch : MonoBehaviour
{
    public GameObject touchinput;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void EnabletouchInput()
    {
    }
}
