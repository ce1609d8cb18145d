/*
 * Per-level tuning asset; the inspector applies the Range limits to each element of TileCount and
 * TileSpeed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DATA", menuName = "LEVELDATA/DATA", order = 1)]
public class Leveldata : ScriptableObject
{
    public int LevelNo;
    public string BunusStatus ="NONE";
    [Range(1, 30)]
    public float LevelSpeed;
    [Range(0, 85)]
    public int[] TileCount;
    [Range(4, 24)]
    public int[] TileSpeed;
}
