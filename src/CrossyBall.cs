/*
 * Forwards single calls to the main menu, to the character shop's unlock effect and to the audio
 * manager, and can hide its own GameObject.
 */
using UnityEngine;

public class CrossyBall : MonoBehaviour
{
    public void CallMenuRoot()
    {
        UIMainMenu.instance.MenuRootEnable();
    }

    public void PlayCharacterUnlockedParticle()
    {
        CharacterManager.Instance.PlayUnlockedEffects();
    }

    public void SetActiveFalse()
    {
        gameObject.SetActive(false);
    }

    public void PlayBtnAppearSound()
    {
        AudioManager.Instance.PlayAudio(AudioName.PlayBtnAppear);
    }

    public void OtherBtnAppearSound()
    {
        AudioManager.Instance.PlayAudio(AudioName.OtherBtnAppear);
    }

}
