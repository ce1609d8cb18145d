using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows how far the ball has come from where it started to the level end.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public Image Fill;
    float startZ;

    void Start()
    {
        startZ = PlayerJump.instance.transform.position.z;
        Fill.fillAmount = 0;
    }

    public void UpdateProgressBar()
    {
        float endZ = PoolManager.Instance.LevelEnd.position.z;
        Fill.fillAmount = (PlayerJump.instance.transform.position.z - startZ) / (endZ - startZ);
    }

    public void FillPrograssBar()
    {
        Fill.fillAmount = 1;
    }
}
