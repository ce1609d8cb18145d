/*
 * Runs the character shop. Unlock state lives in PlayerPrefs under keys "1", "2", and so on, each
 * holding Constants.CharacterUnlocked or CharacterLocked. The chosen index is stored under
 * SelectedPlayer and the balance under Coins. Awake forces character 1 unlocked, then refreshes
 * the grid: it swaps in unlocked sprites and parents the selected marker to the chosen image.
 * OnCharacterSelect buys or selects a character, then writes the coins back and refreshes the
 * counter text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterManager : MonoBehaviour
{
    private static CharacterManager instance;
    public static CharacterManager Instance { get { if (instance == null) instance = new CharacterManager(); return instance; } }
    public Image[] Characters;
    public Sprite[] UnlockedSprite;
   
    public Text CointCount;
    public GameObject CharacterUnlockedPanel;
    public GameObject notEnoughCoins;
    public RectTransform selected;
    public ParticleSystem CharacterUnlockedEffects;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyObject(gameObject);
        }
        // Character 1 is unlocked on every Awake, so it is always available as a choice.
        PlayerPrefs.SetString(1.ToString(), Constants.CharacterUnlocked);
        SetCharacterSelectData();
    }

    private void ResetCharacterSelectData()
    {
        PlayerPrefs.SetInt(Constants.SelectedPlayer, 1);
       
        // Relocks keys 2 through Characters.Length and selects character 1; the keys count from 1
        // while the array counts from 0.
        for (int i = 2; i <= Characters.Length; i++)
        {
            PlayerPrefs.SetString(i.ToString(), Constants.CharacterLocked);
        }
    }

    private void SetCharacterSelectData()
    {
        // The loop starts at 1, so Characters[0] never gets an unlocked sprite. An unset
        // SelectedPlayer reads as 0 and puts the marker on Characters[0].
        for (int i = 1; i < Characters.Length; i++)
        {
            if (PlayerPrefs.GetString(i.ToString()) == Constants.CharacterUnlocked)
            {
                Characters[i].sprite = UnlockedSprite[i];
            }
        }
        selected.SetParent(Characters[PlayerPrefs.GetInt(Constants.SelectedPlayer)].rectTransform);
        selected.localPosition = Vector3.zero;
    }

    public void OnCharacterSelect(string NumberandAmount)
    {
        Debug.Log("isclicked" + NumberandAmount);
        // Expects "index,price". For "3,200" with 250 coins and character 3 locked, character 3
        // unlocks, coins drop to 50 and 3 becomes selected. If 3 was already unlocked, it is only
        // selected and coins stay at 250.
        string[] CharacterValues = NumberandAmount.Split(',');
        int Number = int.Parse(CharacterValues[0]);
        int BallPrice =int.Parse( CharacterValues[1]);

        int coins = PlayerPrefs.GetInt(Constants.Coins);

        Debug.Log("Character Selected : "+Number+"\n Ball Price : "+BallPrice +" Coins : "+ coins);
        if (coins >= BallPrice && PlayerPrefs.GetString(Number.ToString()) != Constants.CharacterUnlocked)
        {
            PlayerPrefs.SetString(Number.ToString(), Constants.CharacterUnlocked);
            coins -= BallPrice;

            AudioManager.Instance.PlayAudio(AudioName.CharacterUnlocked);

            Debug.Log("Character Bought");
            SetCharacterSelectData();
            CharacterUnlockedPanel.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = UnlockedSprite[Number];
            CharacterUnlockedPanel.SetActive(true);

            PlayerPrefs.SetInt(Constants.SelectedPlayer, Number);
            selected.SetParent(Characters[Number].rectTransform);
            selected.localPosition = Vector3.zero;

        }

        else if (PlayerPrefs.GetString(Number.ToString()) == Constants.CharacterUnlocked && Number <= Characters.Length)
        {
            selected.SetParent(Characters[Number].rectTransform);
            selected.localPosition = Vector3.zero;
            PlayerPrefs.SetInt(Constants.SelectedPlayer, Number);

        }
        else
        {
            // Reached when the character is locked and the balance can't cover the price, and also
            // when an unlocked index exceeds Characters.Length.
            notEnoughCoins.SetActive(true);
        }
        // Written in every branch, but the value changes only after a purchase.
        PlayerPrefs.SetInt(Constants.Coins, coins);
        UpdateCoinText();
    }

    public void UpdateCoinText()
    {
        CointCount.text = PlayerPrefs.GetInt(Constants.Coins).ToString();
    }

    public void PlayUnlockedEffects()
    {
        CharacterUnlockedEffects.Play();
    }
}
