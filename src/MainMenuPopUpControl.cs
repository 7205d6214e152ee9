/*
 * Keeps main-menu widgets in step with UserPreferences every frame: the tutorial prompt's
 * visibility, the mute button's sprite and the theme song's mute flag. ToggleSound flips the sound
 * preference and flags it for saving, and the next Update applies the change.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPopUpControl : MonoBehaviour
{
    #region Public Fields
    public GameObject AskForTutorialPanel;
    public GameObject MuteButton;
    public AudioSource ThemeSong;
    #endregion

    #region Inherited MonoBehavior Methods
    // Update is called once per frame
    void Update()
    {
        if (AskForTutorialPanel != null)
        {
            AskForTutorialPanel.SetActive(UserPreferences.AskToWatchTutorial);
        }

        if (MuteButton != null)
        {
            Image buttonImage = MuteButton.GetComponent<Image>();
            if (buttonImage != null)
            {
                // Sprite 0 is used while sound is off and sprite 1 while it is on.
                buttonImage.sprite = SpriteManager.MuteButtons[UserPreferences.SoundOff ? 0 : 1];
            }
        }

        if (ThemeSong != null)
		{
            ThemeSong.mute = UserPreferences.SoundOff;
        }
    }
    #endregion
    
    #region Public Methods
    public void ToggleSound()
    {
        UserPreferences.SoundOff = !UserPreferences.SoundOff;
        UserPreferences.SaveNeeded = true;
    }
    #endregion
}
