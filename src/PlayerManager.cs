using UnityEngine;

/// <summary>
/// The spin wheel's character prize: the first locked character, unlocked and put on the ball.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// With no character left locked, the selected one is returned.
    /// </summary>
    public int getPlayerID()
    {
        for (int i = 0; i < GameManager.Instance.playerSprite.Length; i++)
        {
            if (PlayerPrefs.GetString(i.ToString()) == Constants.CharacterLocked)
            {
                return i;
            }
        }
        return PlayerPrefs.GetInt(Constants.SelectedPlayer);
    }

    public void UnlockPlayer()
    {
        int id = getPlayerID();
        PlayerPrefs.SetString(id.ToString(), Constants.CharacterUnlocked);
        PlayerPrefs.SetInt(Constants.SelectedPlayer, id);
        PlayerJump.instance.ResetClaimedPlayer();
    }
}
