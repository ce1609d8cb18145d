/*
 * Asset holding one ball's mesh, material, price and bought flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BALL", menuName = "BALLDATA/BALL", order = 1)]
public class BALL : ScriptableObject
{
    public Mesh BallMesh;
    public Material BallMaterial;
    public float BallPrice;
    public bool BallBought;

}
