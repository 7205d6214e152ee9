/*
 * Fills the pop-up information panel every frame from static state: a loading message, context
 * help for the current play state, or the current tutorial frame from TutorialManager. Other code
 * controls it only through the static IsShown, CurrentState and ResetScrollview fields, and
 * MainPanel activates the object from IsShown. The panel can also slide one step left or right of
 * center, and that step is stored in Position so a new instance restores it in Start. Button
 * handlers report activity to AdManager before acting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Linq;

public class InfoPanel : MonoBehaviour
{
    public GameObject TitleText;
    public RectTransform ContentPanel;
    public GameObject InfoText;
    public GameObject ButtonLeft;
    public GameObject ButtonRight;
    public GameObject ButtonOK;
    public GameObject ButtonPrev;
    public GameObject ButtonNext;
    public GameObject ButtonDone;

    /// <summary>
    /// Horizontal distance in UI units moved by each MoveLeft or MoveRight call.
    /// </summary>
    public const float ShiftAmountX = 225f;

    /// <summary>
    /// Steps from center for this instance; the guards in MoveLeft and MoveRight keep it between -1
    /// and 1.
    /// </summary>
    private int _offset = 0;

    public enum DisplayState {
        GameLoading = 0,
        InGameHelp = 1,
        Tutorial = 2
    };

    public static bool IsShown = true;
    public static DisplayState CurrentState = DisplayState.GameLoading;
    public static bool ResetScrollview = true;

    /// <summary>
    /// Looked up by SelectedWordIndex in GetInGameHelpText, so there must be an entry for every
    /// index from 0 to 6.
    /// </summary>
    public static List<string> ColorNames = new List<string>() {
        "red", "orange", "yellow", "green", "blue", "purple", "white"
    };

    // Allows us to remember where the player left off the last time they were there
    public static int Position = 0;

    public void Start() {
        _offset = 0;
        // Makes at most one move from a fresh offset of 0, so a saved Position of -1 or 1 is
        // restored exactly; the move also sets SaveNeeded again.
        if (Position < 0) {
            MoveLeft();
        }
        if (Position > 0) {
            MoveRight();
        }
    }

    void Update()
    {
        // One-shot flag set by other scripts before showing the panel, cleared once the content is
        // scrolled back to the top.
        if (ResetScrollview) {
            ResetScrollviewPosition();
        }
        UpdateBackgroundColor();
        UpdateTitleText();
        UpdateInfoText();
        UpdateButtonStates();
    }

    private void ResetScrollviewPosition() {
        ContentPanel.localPosition = new Vector2(0f, 0f);
        ResetScrollview = false;
    }

    private void UpdateBackgroundColor() {
        Image InfoPanelImage = GetComponent<Image>();
        if (InfoPanelImage != null) {
            InfoPanelImage.color = ColorMorpher.CurrentColor;
        }
    }

    /// <summary>
    /// Any state outside the three enum values falls through to a fixed fallback title.
    /// </summary>
    private void UpdateTitleText() {
        TMP_Text InfoTitle = TitleText.GetComponent<TMP_Text>();
        if (InfoTitle != null) {
            switch (CurrentState)
            {
                case DisplayState.GameLoading:
                    InfoTitle.text = "Game Loading";
                    break;
                case DisplayState.InGameHelp:
                    InfoTitle.text = "In-Game Help";
                    break;
                case DisplayState.Tutorial:
                    InfoTitle.text = GetTutorialTitle();
                    break;
                default:
                    InfoTitle.text = "Hixitt is stuck!";
                    break;
            }
        }
    }

    private void UpdateInfoText() {
        TMP_Text InfoText = this.InfoText.GetComponent<TMP_Text>();
        if (InfoText != null) {
            switch (CurrentState)
            {
                case DisplayState.GameLoading:
                    InfoText.text = "Generating\r\na new Hixitt...\r\n\r\nGive us time to\r\nmake and mixitt!";
                    break;
                case DisplayState.InGameHelp:
                    InfoText.text = GetInGameHelpText();
                    break;
                case DisplayState.Tutorial:
                    InfoText.text = GetTutorialText();
                    break;
                default:
                    InfoText.text = "Please play Skibbitt!";
                    break;
            }
        }
    }

    public string GetInGameHelpText() {
        string Text = "Sorry, I can't help right now.";

        if (GameManager.PuzzleGenerated) {
            // WordCount counts empty slots and GuessesLeft filled ones; with seven entries of
            // which three are empty, WordCount is 3 and GuessesLeft is 4.
            int WordCount = GameManager.CurrentGame.Puzzle.SelectedWords.Where(w => w == "").Count();
            int GuessesLeft = GameManager.CurrentGame.Puzzle.SelectedWords.Count - WordCount;

            // With no empty slot the puzzle is either solved or has a wrong center word, and a
            // non-negative result from CheckForCounterclockwiseHixitt selects the
            // counter-clockwise message.
            if (WordCount == 0) {
                if (GameManager.IsSolved()) {
                    Text = "Congratulations!\r\n\r\nYou have correctly solved this Hixitt puzzle!\r\n\r\nTap the New button to make a new puzzle.\r\n\r\nTap the Reset button to redo this puzzle.\r\n\r\nTap the Menu button to return to the main menu.";

                } else {
                    int IHixitt = GameManager.CurrentGame.CheckForCounterclockwiseHixitt();
                    if (IHixitt < 0) {
                        Text ="Even though you were able to place all six Puzzle Words, the Hixitt word is not spelled out in the center ring of the puzzle grid.";
                    } else {
                        Text = "The Hixitt word is counter-clockwise in this solution.\r\n\r\nPlease reset the puzzle and try to solve it so that the Hixitt word is clockwise in the center ring of the puzzle grid.";
                    }
                }
            } else {
                // A selected slot adds clear, cancel and switch hints; the word-list color legend
                // is left out in Advanced mode.
                if (GameManager.CurrentGame.SelectedWordIndex >= 0) 
                {
                    Text = "Tap a word from the Puzzle Words list to place it into this slot.\r\n";
                    if (GameManager.CurrentGame.Puzzle.SelectedWords[GameManager.CurrentGame.SelectedWordIndex] != "") {
                        Text += "\r\nPress \"" + GameManager.CurrentGame.Puzzle.SelectedWords[GameManager.CurrentGame.SelectedWordIndex] + "\" again in the Puzzle Words list to clear it from this slot.\r\n";
                    }
                    Text += "\r\nTap any " + ColorNames[GameManager.CurrentGame.SelectedWordIndex] + " hex in the puzzle grid to cancel the word selection process.\r\n\r\nTap any other colored hex in the puzzle grid to change that word instead.\r\n";
                    if (GameManager.CurrentGame.CurrentMode != HixittGame.GameMode.Advanced) {
                        Text += "\r\nEntries in the Words List will appear as follows:\r\n\r\n- In color cyan if they have not yet been placed into the puzzle grid and can fit into the current slot\r\n";
                        // A positive GuessesLeft means at least one word is placed, so hints about
                        // placed words appear only then.
                        if (GuessesLeft > 0) {
                            Text += "\r\n- In the color of the corresponding slot in the puzzle grid if already placed\r\n";
                        }
                        Text += "\r\n- In italic/strikethrough font if they do not fit in the currently selected puzzle grid slot\r\n";
                    }
                } else {
                    Text = "Tap a colored hex in the puzzle grid to place a word into that slot.\r\n";
                    if (GuessesLeft > 0) {
                        Text += "\r\nTap an entry in the Puzzle Words list which has already been played to clear it from the puzzle grid.";
                    }
                }
            }
        }
        return Text;
    }

    public string GetTutorialTitle() {
        return TutorialManager.CurrentFrameTitle;
    }

    public string GetTutorialText() {
        return TutorialManager.CurrentFrameText;
    }

    /// <summary>
    /// The left arrow hides at offset -1 and the right arrow at 1, and both show at 0. Outside
    /// tutorials only OK is shown; in a tutorial Prev, Next and Done follow the frame position.
    /// </summary>
    private void UpdateButtonStates() {
        ButtonLeft.SetActive(_offset >= 0);
        ButtonRight.SetActive(_offset <= 0);


        if (!GameManager.PuzzleGenerated) {
            ButtonOK.SetActive(false);
            ButtonPrev.SetActive(false);
            ButtonNext.SetActive(false);
            ButtonDone.SetActive(false);
        } else {
            if (GameManager.CurrentGame.CurrentMode != HixittGame.GameMode.Tutorial) {
                ButtonOK.SetActive(true);
                ButtonPrev.SetActive(false);
                ButtonNext.SetActive(false);
                ButtonDone.SetActive(false);
            } else {
                ButtonOK.SetActive(false);
                ButtonPrev.SetActive(!TutorialManager.IsAtBeginning());
                ButtonNext.SetActive(!TutorialManager.IsAtEnd());
                ButtonDone.SetActive(TutorialManager.IsAtEnd());
            }
        }
    }

    public void CloseInfoPanel()
    {
        AdManager.TriggerActivity();
        IsShown = false;
    }

    public void TutorialPrevFrame()
    {
        AdManager.TriggerActivity();
        TutorialManager.GoToPreviousFrame();
    }

    public void TutorialNextFrame()
    {
        AdManager.TriggerActivity();
        TutorialManager.GoToNextFrame();
    }

    /// <summary>
    /// Clears IsShown before loading the main menu scene, so the static flag is false for whatever
    /// reads it next.
    /// </summary>
    public void TutorialDone()
    {
        AdManager.TriggerActivity();
        IsShown = false;
        SceneManager.LoadScene(SceneNavigation.ScreenMainMenu);
    }

    /// <summary>
    /// Moves one ShiftAmountX step left and does nothing at offset -1 or without a RectTransform;
    /// the new step is saved through Position and SaveNeeded.
    /// </summary>
    public void MoveLeft()
    {
        AdManager.TriggerActivity();
        if (_offset >= 0) {
            RectTransform rt = GetComponent<RectTransform>();
            if (rt != null) {
                _offset--;
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x - ShiftAmountX, rt.anchoredPosition.y);
                Position = _offset;
                UserPreferences.SaveNeeded = true;
            }    
        }
    }

    public void MoveRight()
    {
        AdManager.TriggerActivity();
        if (_offset <= 0) {
            RectTransform rt = GetComponent<RectTransform>();
            if (rt != null) {
                _offset++;
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x + ShiftAmountX, rt.anchoredPosition.y);
                Position = _offset;
                UserPreferences.SaveNeeded = true;
            }    
        }
    }
}
