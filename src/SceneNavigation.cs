/*
 * Button handlers for the menus that set mode flags and load scenes by build index. Each route to
 * the gameboard sets both DailyPuzzleManager.PlayDailyPuzzle and TutorialManager.IsTutorialActive
 * before loading, so no stale mode from an earlier visit carries over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class SceneNavigation : MonoBehaviour
{

    #region Public Constants
    // Build Indicies for Scenes
    public const int ScreenSplash = 0;
    public const int ScreenMainMenu = 1;
    public const int ScreenGameboard = 2;
    #endregion

    #region Public Methods
    public void PlayDailyPuzzle()
    {
        // Does nothing until DailyPuzzleManager has accepted today's puzzle.
        if ( DailyPuzzleManager.IsLoaded)
		{
            DailyPuzzleManager.PlayDailyPuzzle = true;
            TutorialManager.IsTutorialActive = false;
            GoToScene(ScreenGameboard);
		}
    }

    public void PlaySinglePlayerMode()
    {
        DailyPuzzleManager.PlayDailyPuzzle = false;
        TutorialManager.IsTutorialActive = false;
        GoToScene(ScreenGameboard);
    }

    /// <summary>
    /// Tutorial mode turns the daily flag off, so the two modes are never both set from here.
    /// </summary>
    public void ShowTutorial()
    {
        DailyPuzzleManager.PlayDailyPuzzle = false;
        TutorialManager.IsTutorialActive = true;
        GoToScene(ScreenGameboard);
    }
    
    /// <summary>
    /// Expects a build index such as the constants above.
    /// </summary>
    public void GoToScene(int SceneNumber)
    {
        SceneManager.LoadScene(SceneNumber);
    }
    
    public void ExitApp()
    {
        Application.Quit();
    }
    #endregion

}
