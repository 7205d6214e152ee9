/*
 * Gameboard buttons. ButtonType, an int compared with ButtonTypes values, picks which label Update
 * writes. The public methods are click handlers that reset AdManager's idle timer before acting on
 * GameManager or changing scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class UserInteraction : MonoBehaviour
{

    #region Public Enums
    public enum ButtonTypes
    {
        ToggleDifficulty,
        ToggleLetterCase,
        ExitTutorial,
        NewPuzzle,
        ResetPuzzle
    }
    #endregion
    
    #region Public Fields
    /// <summary>
    /// Compared as an int. Only ToggleDifficulty and ToggleLetterCase get labels, and any other
    /// value leaves the text unchanged.
    /// </summary>
    public int ButtonType;
    #endregion
    
    #region Inherited MonoBehaviour Methods
    // Update is called once per frame
    public void Update()
    {
        if (GameManager.PuzzleGenerated)
        {
            TMP_Text tmpText = GetComponentInChildren<TMP_Text>();
            if (tmpText != null)
            {
                switch(ButtonType)
                {
                    case (int)ButtonTypes.ToggleDifficulty:
                        // The label names the mode the button switches to: in Advanced mode it
                        // reads "Standard Mode".
                        if (GameManager.CurrentGame.CurrentMode == HixittGame.GameMode.Advanced)
                        {
                            tmpText.text = "Standard\r\nMode";
                        }
                        else
                        {
                            tmpText.text = "Advanced\r\nMode";
                        }
                        break;
                    case (int)ButtonTypes.ToggleLetterCase:
                        // Unlike the difficulty label, this one names the case currently in use.
                        tmpText.text = GameManager.CurrentGame.Puzzle.CurrentLetterCase == HixittPuzzle.LetterCase.LowerCase ? "lower\r\ncase" : "UPPER\r\nCASE";
                        break;
                }
            }
        }
    }
    #endregion
    
    #region Public Methods
    public void ToggleCurrentCase()
    {
        AdManager.TriggerActivity();
        GameManager.ToggleCurrentCase();
    }
    
    public void ResetCurrentGame()
    {
        AdManager.TriggerActivity();
        GameManager.ResetPuzzle();
        // Queues the clean sound for AudioControl to play.
        AudioControl.SoundToPlay = AudioControl.SoundClean;
    }
    
    public void CreateNewPuzzle()
    {
        AdManager.TriggerActivity();
        // In daily or tutorial mode the button goes back to the main menu instead of generating a
        // new puzzle.
        if(DailyPuzzleManager.PlayDailyPuzzle || TutorialManager.IsTutorialActive )
        { 
            SceneManager.LoadScene(SceneNavigation.ScreenMainMenu);
        }
        else
        {
            GameManager.CreateGame();
        }
    }
    
    public void ToggleCurrentDifficulty()
    {
        AdManager.TriggerActivity();
        GameManager.ToggleCurrentDifficulty();
    }    
    public void ExitTutorial()
    {
        AdManager.TriggerActivity();
        TutorialManager.IsTutorialActive = false;
        SceneManager.LoadScene(SceneNavigation.ScreenMainMenu);
    }
    #endregion
}
