/*
 * Component whose one public method, AddCoinsof, does nothing when called.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class AddCoins : MonoBehaviour
{

    public void AddCoinsof()
    {
    }
}
