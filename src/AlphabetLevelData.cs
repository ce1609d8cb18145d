/*
 * Asset whose level name is its asset object name, not LevelName.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AlphabetData", menuName = "Alphabet/DATA", order = 1)]
public class AlphabetLevelData : ScriptableObject
{
    string LevelName;
    public string GetLevelName()
    {
        return this.name;
    }
}
