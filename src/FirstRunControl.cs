/*
 * Backs the first-run prompt. Update tints the background with ColorMorpher's shared colour each
 * frame, and WatchTutorial records the player's answer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FirstRunControl : MonoBehaviour
{

    #region Public Fields
    public GameObject BackgroundImage;
    #endregion
    #region Inherited MonoBehavior Methods
    // Update is called once per frame
    void Update()
    {
        if(BackgroundImage != null)
        {
            Image imageObject = BackgroundImage.GetComponent<Image>();
            if (imageObject != null)
            {
                imageObject.color = ColorMorpher.CurrentColor;
            }
        }
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// Either answer stops the prompt from being asked again and flags preferences for saving. Only
    /// a yes starts the tutorial and loads the gameboard scene.
    /// </summary>
    public void WatchTutorial(bool YesOrNo)
    {
        UserPreferences.AskToWatchTutorial = false;
        UserPreferences.SaveNeeded = true;

        if (YesOrNo)
        {
            TutorialManager.IsTutorialActive = true;
            SceneManager.LoadScene(SceneNavigation.ScreenGameboard);
        }
    }
    #endregion
}
