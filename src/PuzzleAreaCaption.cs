/*
 * Shows a one- or two-line status hint above the puzzle each frame, and its ToggleInfoPanel
 * handler opens or closes the in-game help.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class PuzzleAreaCaption : MonoBehaviour
{
    void Update()
    {
        TMP_Text Text = GetComponentInChildren<TMP_Text>();
        if (Text != null) {
            if (!GameManager.PuzzleGenerated) {
                Text.text = "Please wait -- generating new puzzle";
            } else {
                // guessesLeft counts empty slots; at 0 every slot is filled, so the text reports
                // either a solve or a misplaced center word.
                int guessesLeft = GameManager.CurrentGame.Puzzle.SelectedWords.Where(w => w == "").Count();
                if (guessesLeft == 0) {
                    if (GameManager.IsSolved())
                        Text.text = "Congratulations! You have solved this Hixitt!";
                    else {
                        Text.text = "Hixitt word is not correctly placed";
                        int IHixitt = GameManager.CurrentGame.CheckForCounterclockwiseHixitt();
                        if (IHixitt >= 0) {
                            Text.text += "\r\n(must be clockwise)";
                        }
                    }
                } else {
                    if (GameManager.CurrentGame.SelectedWordIndex < 0) {
                        // Six empty slots count as nothing placed yet, so the hint about clearing
                        // a word is left out.
                        if (guessesLeft == 6)
                            Text.text = "Tap a colored hex to place a word";
                        else
                            Text.text = "Tap either a colored hex to place a word\r\nor a previously selected word to clear it";
                    } else {
                        Text.text = "Tap a word to swap it into/out of this slot";

                    }
                }
            }
        }        
    }

    public void ToggleInfoPanel()
    {
        if (GameManager.PuzzleGenerated) {

            if (GameManager.CurrentGame.CurrentMode != HixittGame.GameMode.Tutorial) {
                InfoPanel.CurrentState = InfoPanel.DisplayState.InGameHelp;

                // A scroll reset is requested only when opening; tutorial games and loading ignore
                // the toggle entirely.
                if (!InfoPanel.IsShown) InfoPanel.ResetScrollview = true;
                InfoPanel.IsShown = !InfoPanel.IsShown;

            }
        }
    }
}
