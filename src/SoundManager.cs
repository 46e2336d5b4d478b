using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the game's clips, and applies the saved sound setting ("Sound": 1 on, the default, or 0
/// off) to the audio and to the sound button's sprite.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource audioSource;
    public AudioClip jumpClip, gameOverClip, pillarLightClip, boomClip, electricClip, buttonClip, popUpClip;
    public Image soundButton;
    public Sprite soundOnImg, soundOffImg;

    public void PlayJumpSound()
    {
        audioSource.PlayOneShot(jumpClip);
    }

    public void PlayGameOverSound()
    {
        audioSource.PlayOneShot(gameOverClip);
    }

    public void PlayPillarLightSound()
    {
        audioSource.PlayOneShot(pillarLightClip);
    }

    public void PlayBoomSound()
    {
        audioSource.PlayOneShot(boomClip);
    }

    public void PlayElectriceSound()
    {
        audioSource.PlayOneShot(electricClip);
    }

    public void PlayButtonSound()
    {
        audioSource.PlayOneShot(buttonClip);
    }

    public void PlayPopUpSound()
    {
        audioSource.PlayOneShot(popUpClip);
    }

    public void CheackSoundAndButtonDisplay()
    {
        bool soundOn = PlayerPrefs.GetInt("Sound", 1) == 1;
        audioSource.mute = !soundOn;
        soundButton.sprite = soundOn ? soundOnImg : soundOffImg;
    }
}
