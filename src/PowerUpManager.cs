/*
 * Supplies the pickup and coin prefabs and times each collected pickup. ActivatePowerUpMeter
 * starts a coroutine that drains PowerUpMeter over PowerUpTime seconds and then hides it. It then
 * reverses the pickup's effect on PlayerJump.instance and makes the player blink.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hands out the pickup and coin prefabs, and runs a collected pickup's meter; when the meter has
/// run down, what the pickup did is undone.
/// </summary>
public class PowerUpManager : MonoBehaviour
{
    public GameObject[] PowerUps;
    public GameObject Coins;
    public Image PowerUpMeter;
    public float PowerUpTime = 5f;

    public GameObject GetPowerUpObj()
    {
        // Random.Range with ints leaves out the upper bound, so any pickup can be chosen.
        return PowerUps[Random.Range(0, PowerUps.Length)];
    }

    public GameObject GetCoins()
    {
        return Coins;
    }

    public void ActivatePowerUpMeter(string powerUp)
    {
        ActivatePowerUpMeter(powerUp, null);
    }

    public void ActivatePowerUpMeter(string powerUp, GameObject tile)
    {
        StartCoroutine(RunPowerUpMeter(powerUp, tile));
    }

    IEnumerator RunPowerUpMeter(string powerUp, GameObject tile)
    {
        PowerUpMeter.gameObject.SetActive(true);
        // The fill drops from 1 toward 0 by one frame's time each frame; a PowerUpTime of 0 or
        // less skips the loop.
        for (float timer = PowerUpTime; timer > 0; timer -= Time.deltaTime)
        {
            PowerUpMeter.fillAmount = timer / PowerUpTime;
            yield return null;
        }
        PowerUpMeter.gameObject.SetActive(false);

        PlayerJump player = PlayerJump.instance;
        switch (powerUp)
        {
            case "shield":
                player.EnableSheild(false);
                break;
            case "doublejump":
                player.SetMaxSpeed(0.5f);
                break;
            // The freeze case uses the tile passed in as well as the player's current tile.
            case "freeze":
                player.IsFreezeEnemy = false;
                tile.GetComponent<Tile>().FreezeEnemies(true);
                player.CurrentTile().GetComponent<Tile>().FreezeEnemies(true);
                break;
            case "doublethecoin":
                player.coin2X = 1;
                break;
            case "shieldwithDoublejump":
                player.EnableSheild(false);
                player.SetMaxSpeed(0.5f);
                break;
        }
        player.StartCoroutine(player.BlinkPlayer());
    }
}
