using UnityEngine;
using UnityEngine.UI;

public class ColorManager : MonoBehaviour
{
    public Camera BGCamera;
    public static ColorManager instance;
    [Header("Environment Colrs")]
    public Color[] color;
    public static bool isColorlerping = false;
    public Image Gradient;
    public Texture2D []TileTexture; 
    int textureinc;
    // Start is called before the first frame update
    void Start()
    {
        // Index 0 is never chosen, and i is only used to make j differ from it.
        int i = Random.Range(1, color.Length);
        int j = Random.Range(1, color.Length);

        RenderSettings.fogColor = Camera.main.backgroundColor;

        // Any i≠j with j<Length-1 still goes to else and resets j to 1. With only two colours
        // there is no other choice, so j stays 1.
        do
        {
            if (i == j && j < color.Length-1)
            {
                j = j + 1;
            }
            else
            {
                j = 1;
            }
        } while (j == i && color.Length > 2);
        Gradient.color = color[j];
    }

    public Color getColor()
    {
        return color[Random.Range(0, color.Length)];
    }
    public Texture2D Gettexture()
    {
        // Works for any non-empty array; taking the value modulo the length keeps the index in
        // range.
        textureinc = UnityEngine.Random.Range(0, 2000);
        return TileTexture[textureinc % TileTexture.Length];
    }
}
