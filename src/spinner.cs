/*
 * Runs a prize wheel that one button drives through three stages kept in spinstr. SPIN starts a
 * spin, COLLECT awards the prize the needle reports, and CLOSE hides the wheel. FixedUpdate turns
 * the wheel by multiplier degrees each physics step, speeding up to about 15 and then slowing by a
 * random reducer until it stops. Stopping shows the bonus panel and picks its sprite. Each button
 * stage also adds one to the sessions count saved in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class spinner : MonoBehaviour
{
    public needle needles;
    public float multiplier = 1;
    public float reducer;
    private float smoothrot;
    private bool round1;
    public bool isStoped;
    private bool IsSpinning;

    public ParticleSystem Coin;

    public Button SpinWheel;
    public Text spintext;
    public Color SpinColor;
    public Color CollectColor;
    public string spinstr = "";
    public Image playersprite;

    //bonus
    public GameObject spinBonus;
    public Image bonus;
    Animator spinAnim;

    public Sprite[] Options;

    void Start()
    {
        this.GetComponent<RectTransform>().rotation = Quaternion.Euler(0f, 0f, Random.Range(0, 360));
        smoothrot = reducer;
        spinAnim = spinBonus.GetComponent<Animator>();
        playersprite.sprite = GameManager.Instance.firstLockedplayer();

        spintext.text = Lean.Localization.LeanLocalization.GetTranslationText("SPIN") ?? "";
        spinstr = "SPIN";
    }

    private void OnEnable()
    {
        playersprite.sprite = GameManager.Instance.firstLockedplayer();

        spintext.text = Lean.Localization.LeanLocalization.GetTranslationText("SPIN") ?? "";
        spinstr = "SPIN";
    }

    private void FixedUpdate()
    {
        if (IsSpinning)
        {
            // The stop branch runs on the step after multiplier has dropped to zero or below,
            // because the speed update comes after it.
            if (multiplier > 0)
            {
                transform.Rotate(Vector3.forward, multiplier);
            }
            else
            {
                SpinWheel.interactable = true;
                AudioManager.Instance.PlayAudio(AudioName.Rewards);
                spinBonus.SetActive(true);
                spinAnim.SetTrigger("startspin");
                spintext.text = Lean.Localization.LeanLocalization.GetTranslationText("COLLECT") ?? "";
                spinstr = "COLLECT";
                Coin.Stop();
                isStoped = true;
                IsSpinning = false;
                setCollectedItem();
            }

            // Starting from 1 and adding 0.1 per step, multiplier reaches 15 after roughly 140
            // steps; round1 then stays set for the rest of the spin.
            if (multiplier < 15 && !round1)
            {
                multiplier += 0.1f;
            }
            else
            {
                round1 = true;
            }

            if (round1 && multiplier > 0)
            {
                // At 2 and below the slowdown is halved. With reducer 0.1, a speed of 15 falls to
                // 2 in about 130 steps and reaches 0 in about 40 more.
                if (multiplier > 2)
                {
                    multiplier -= reducer;
                }
                else
                {
                    multiplier -= (reducer / 2);
                }
            }
        }
    }

    public void setCollectedItem()
    {
        // Each needle result maps to one sprite. Player shows the first locked player instead of
        // an Options entry, and a result that matches nothing leaves the sprite unchanged.
        string sp = needles.getSpin();
        if (sp == "Spin")
        {
            bonus.sprite = Options[0];
        }
        else if (sp == "5")
        {
            bonus.sprite = Options[1];
        }
        else if (sp == "Player")
        {
            bonus.sprite = GameManager.Instance.firstLockedplayer();
        }
        else if (sp == "25")
        {
            bonus.sprite = Options[3];
        }
        else if (sp == "10")
        {
            bonus.sprite = Options[4];
        }
        else if (sp == "50")
        {
            bonus.sprite = Options[5];
        }
        else if (sp == "15")
        {
            bonus.sprite = Options[6];
        }
    }


    public void ClickOnSpin()
    {
        // A missing key reads as 0, so the first click stores 1.
        int sessions = PlayerPrefs.GetInt("sessions");
        sessions = sessions + 1;
        PlayerPrefs.SetInt("sessions", sessions);
    }


    public void ClickOnCollect(int ClaimValue, string claim)
    {
        int sessions = PlayerPrefs.GetInt("sessions");
        sessions = sessions + 1;
        PlayerPrefs.SetInt("sessions", sessions);

    }

    public void ClickOnClose()
    {
        int sessions = PlayerPrefs.GetInt("sessions");
        sessions = sessions + 1;
        PlayerPrefs.SetInt("sessions", sessions);

    }

    public void SpinWheelButton()
    {
        // The stage is checked on spinstr rather than on the button text, because the text is
        // localized.
        if (spinstr == "COLLECT")
        {
            spinAnim.SetTrigger("spinBouns");
            string sp = needles.getSpin();

            if (sp == "Spin")
            {
                spintext.text = Lean.Localization.LeanLocalization.GetTranslationText("SPIN") ?? "";
                spinstr = "SPIN";
                ClickOnCollect(0, sp);
            }
            else if (sp == "Player")
            {
                FindObjectOfType<PlayerManager>().UnlockPlayer();
                spintext.text = Lean.Localization.LeanLocalization.GetTranslationText("CLOSE") ?? "";
                spinstr = "CLOSE";
                ClickOnCollect(0, sp);
            }
            else
            {
                // Any other result must be a whole-number string, since int.Parse throws on
                // anything else.
                UIManager.Instance.CollectCoins(int.Parse(sp));
                ClickOnCollect(int.Parse(sp), sp);
                spintext.text = Lean.Localization.LeanLocalization.GetTranslationText("CLOSE") ?? "";
                spinstr = "CLOSE";
            }
        }
        else if (spinstr == "CLOSE")
        {
            UIManager.Instance.HideSpinWheel();
            ClickOnClose();
        }
        else
        {
            Reset();
            Coin.Play();
            SpinWheel.interactable = false;

            ClickOnSpin();
        }
    }

    private void Reset()
    {
        IsSpinning = true;
        multiplier = 1;
        // A smaller reducer gives a longer slowdown, so the wheel stops at a different angle from
        // spin to spin.
        reducer = Random.Range(0.06f, 0.15f);
        round1 = false;
        isStoped = false;
    }
}
