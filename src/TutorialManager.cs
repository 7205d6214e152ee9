/*
 * Runs a five-frame, self-playing tutorial whose whole state lives in static fields that other
 * components read. SetupFrameParameters prepares a frame by setting its title, text and substep
 * count and resetting the puzzle through GameManager. Update then advances one substep every
 * AnimationSpeed seconds, wrapping modulo TotalSubsteps, and UpdateAnimation replays the scripted
 * slot selection or word placement for that substep. Frame changes go through GoToPreviousFrame or
 * GoToNextFrame, which rebuild the new frame at once via FlipToNewFrame. Nothing advances until
 * GameManager.PuzzleGenerated and IsTutorialActive are both true.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialManager : MonoBehaviour {
    /// <summary>
    /// Frames are numbered 0 to 4; GoToNextFrame, IsAtEnd and the bounds check in Update all take
    /// the last index as TotalFrames - 1.
    /// </summary>
    public const int TotalFrames = 5;

    /// <summary>
    /// Static so other components can switch the tutorial on and read its state without a
    /// reference; every step in Update is gated on it.
    /// </summary>
    public static bool IsTutorialActive = false;
    /// <summary>
    /// False means the current frame still needs SetupFrameParameters; Start clears it and
    /// SetupFrameParameters sets it. TutorialPanel hides every pointer while it is false.
    /// </summary>
    public static bool SetupComplete;
    /// <summary>
    /// Index of the frame being shown; any value outside 0 to 4 is sent back to 0 by the bounds
    /// check in Update.
    /// </summary>
    public static int CurrentFrame = 0;
    /// <summary>
    /// Length of the current frame's scripted loop; a value of 0 or 1 means the substep never
    /// advances.
    /// </summary>
    public static int TotalSubsteps;
    /// <summary>
    /// Advanced modulo TotalSubsteps in Update and reset to 0 on every frame setup.
    /// </summary>
    public static int CurrentSubstep;
    /// <summary>
    /// Only frames 0 and 1 turn this on; SetupFrameParameters clears it first for every frame.
    /// </summary>
    public static bool ShowCenterArrow = false;
    /// <summary>
    /// Placeholder title and text until the first SetupFrameParameters call overwrites them.
    /// </summary>
    public static string CurrentFrameTitle = "Tutorial";
    public static string CurrentFrameText = "Thank you for playing Hixitt!";
    /// <summary>
    /// -1 matches no index in TutorialPanel's list, so no pointer shows. The scripted values follow
    /// a pattern: a grid slot's highlight uses the slot index, and a word-list click uses the word
    /// index plus 6, e.g. PlaceWord(3) pairs with 9.
    /// </summary>
    public static int CurrentHandPointerIndex;

    /// <summary>
    /// Seconds between substeps; frame 4's 22 substeps take 22 × 2.5 = 55 seconds per loop.
    /// </summary>
    public const float AnimationSpeed = 2.5f;
    /// <summary>
    /// Time of the last substep change or frame setup; Update measures the interval from here.
    /// </summary>
    private static float _lastUpdateTime;

    /// <summary>
    /// Restarts at frame 0 and forces a fresh setup on the first Update where the tutorial is
    /// active, since static fields otherwise keep whatever an earlier instance left in them.
    /// </summary>
    public void Start() {
        CurrentFrame = 0;
        SetupComplete = false;
        _lastUpdateTime = Time.time;
    }

    public void Update() {
        // Seeing the tutorial once ends the prompt: the flag is cleared and SaveNeeded makes
        // UserPreferences.Update write it to PlayerPrefs on its next frame.
        if (GameManager.PuzzleGenerated && IsTutorialActive && UserPreferences.AskToWatchTutorial) {
            UserPreferences.AskToWatchTutorial = false;
            UserPreferences.SaveNeeded = true;
        }

        if (GameManager.PuzzleGenerated && IsTutorialActive && !SetupComplete) {
            // get the current panel setup ready to go
            SetupFrameParameters();
        }

        // nothing to do during setup time, halt execution until the next update
        if (GameManager.PuzzleGenerated && SetupComplete && IsTutorialActive) {
            // Abs makes the comparison use the size of the gap whichever of the two times is
            // larger.
            float elapsedTime = Mathf.Abs(Time.time - _lastUpdateTime);

            // make sure frame is within bounds
            if (CurrentFrame < 0 || CurrentFrame >= TotalFrames) {
                // An out-of-range frame restarts at frame 0 and is rebuilt at once through
                // FlipToNewFrame, still within this same Update call.
                CurrentFrame = 0;
                FlipToNewFrame();
            }

            // Substeps advance at most once per Update, so a long stall between frames still moves
            // the script only one step.
            if (elapsedTime >= AnimationSpeed) {
                _lastUpdateTime = Time.time;

                // increment current substep if more than one exist in the current frame
                if (TotalSubsteps > 1) {
                    // Wraps after the last substep, e.g. in frame 3 with 6 substeps, 5 + 1 becomes
                    // 0 and the loop replays from highlighting the third slot.
                    CurrentSubstep = (CurrentSubstep + 1) % TotalSubsteps;
                }

                // For frame 1, which has one substep, this call does nothing.
                UpdateAnimation();
            }
        }
    }

    /// <summary>
    /// Builds the current frame from scratch: clears the substep, arrow and pointer, fills in the
    /// frame's title, text and substep count, resets the puzzle, then applies substep 0 at once.
    /// Resetting _lastUpdateTime makes the first advance come a full AnimationSpeed later.
    /// </summary>
    private static void SetupFrameParameters() {
        CurrentSubstep = 0;
        ShowCenterArrow = false;
        CurrentHandPointerIndex = -1;

        switch (CurrentFrame) {
            case 0:
                TotalSubsteps = 2;
                CurrentFrameTitle = "Introduction";
                
                CurrentFrameText = "Welcome!\r\n\r\nHixitt is a fast-paced crossword puzzle game.\r\n\r\nPlayers must correctly place the six Puzzle Words (located on the right-hand side of the screen) into the puzzle grid (located on the left-hand side of the screen) based on the clues provided.\r\n\r\nYou may press the button above the puzzle grid at any time to bring up this In-Game Help window.";
                // Each frame starts from an empty grid, so placements from the previous frame's
                // loop do not carry over.
                GameManager.ResetPuzzle();

                // place all six words at slots zero through five
                for (int i = 0; i < GameManager.CurrentGame.Puzzle.PuzzleWords.Count; i++) {
                    // Writes each puzzle word straight into the slot with the same index instead
                    // of going through PlaceWord; this needs SelectedWords to have at least as
                    // many entries as PuzzleWords.
                    GameManager.CurrentGame.Puzzle.SelectedWords[i] = GameManager.CurrentGame.Puzzle.PuzzleWords[i];
                }

                // Needed after the direct writes above so the puzzle recomputes from the new
                // SelectedWords.
                GameManager.CurrentGame.Puzzle.RefreshPuzzle();
                // Uses -1 here rather than any of the slots 0 to 5 that the scripted steps select.
                GameManager.CurrentGame.SelectedWordIndex = -1;
                ShowCenterArrow = true;

                break;
            case 1:
                // With a single substep, Update never advances it and UpdateAnimation has no
                // action for this frame, so the placed word stays exactly as set up here.
                TotalSubsteps = 1;
                CurrentFrameTitle = "What's a Hixitt?";
                
                CurrentFrameText = "Each puzzle provides a key clue word, known as the Hixitt Word.\r\n\r\nThe Hixitt Word is a six-letter word which will be spelled out clockwise in the center ring of the puzzle grid when the puzzle is correctly solved.\r\n\r\nThe Hixitt Word is shown in the upper right portion of the screen above the Puzzle Words list.\r\n\r\nWith only this clue, players should be able to logically deduce how the six Puzzle Words fit into the puzzle grid.\r\n\r\nPlease note that first letter of the Hixitt Word might be in ANY of the six hexes in the center ring of the puzzle grid.  In a correct solution, it will ALWAYS be spelled clockwise regardless of where the first letter is located.\r\n\r\n";
                GameManager.ResetPuzzle();
                // Places the shifted Hixitt word into slot 6, an index past the slots 0 to 5 the
                // scripted steps use, and then selects that same slot.
                GameManager.CurrentGame.Puzzle.TryPlaceWord(6, GameManager.CurrentGame.Puzzle.ShiftedHixittWord);
                GameManager.CurrentGame.SelectedWordIndex = 6;
                ShowCenterArrow = true;

                break;
            case 2:
                TotalSubsteps = 12;
                CurrentFrameTitle = "Placing Words";
                
                CurrentFrameText = "In order to place Puzzle Words into the puzzle grid, tap one of the colored hexes in the puzzle grid for the word you'd like to change.  Then press the word you'd like to play from the Puzzle Words list.\r\n\r\nThere are three ways to clear a word from the puzzle grid once it has been played:\r\n\r\n1) Simply press the word in the Puzzle Words list\r\n\r\n2) Tap one of the colored hexes corresponding to that word in the puzzle grid, then press the word in the Puzzle List to remove it from that slot\r\n\r\n3) Clear the entire puzzle by pressing the Reset button in the bottom right portion of the screen";
                // Frames 2 to 4 set up only an empty grid here; all their content comes from
                // UpdateAnimation, starting with substep 0 at the end of this method.
                GameManager.ResetPuzzle();

                break;
            case 3:
                TotalSubsteps = 6;
                CurrentFrameTitle = "Extra Clues";
                
                CurrentFrameText = "In Standard Mode, the game will provide additional clues to the player when a word in the puzzle grid is highlighted.\r\n\r\nEach entry in the Puzzle Words list which has already been placed will appear in the color of its corresponding slot in the puzzle grid.\r\n\r\nEntries which have not yet been placed and can fit into the currently selected slot will appear in the color cyan (tropical ocean blue).\r\n\r\nEntries which cannot fit into the currently highlighted slot will appear in italic/strikethrough font.\r\n\r\nThese clues can be turned off by pressing the Advanced Mode button in the upper right portion of the screen (not visible in Tutorial Mode).";
                GameManager.ResetPuzzle();

                break;
            case 4:
                TotalSubsteps = 22;
                CurrentFrameTitle = "Winning!";
                
                CurrentFrameText = "Once all six Puzzle Words have been placed into the puzzle grid, the game board will indicate whether or not the puzzle has been correctly solved.\r\n\r\nA green arrow in the center of the puzzle grid indicates a correct solution.\r\n\r\nA yellow arrow in the center of the puzzle grid indicates that the Hixitt Word is backwards.\r\n\r\nA red set of arrows in the center of the puzzle grid indicates that the Hixitt Word is completely jumbled somehow!\r\n\r\nThere is a definitive strategy to ensure that the Hixitt Word is always placed in the correct clockwise orientation, but you have to figure that out for yourself.  Good luck and have fun playing Hixitt!";
                GameManager.ResetPuzzle();

                break;
            default:
                // Reached only for an out-of-range frame; Update's bounds check then moves back to
                // frame 0 in the same call.
                TotalSubsteps = 0;
                CurrentSubstep = 0;
                ShowCenterArrow = false;
                break;
        }

        _lastUpdateTime = Time.time;
        // Set last so Update skips setup from now on and TutorialPanel may show the pointer.
        SetupComplete = true;

        // Applies substep 0 right away instead of waiting AnimationSpeed seconds for it.
        UpdateAnimation();
    }

    /// <summary>
    /// Navigation rebuilds the frame directly rather than clearing SetupComplete, and also asks
    /// InfoPanel to reset its scroll view for the new text.
    /// </summary>
    private static void FlipToNewFrame() {
        InfoPanel.ResetScrollview = true;
        SetupFrameParameters();
    }

    /// <summary>
    /// Applies the scripted action for CurrentFrame and CurrentSubstep, either selecting a grid
    /// slot or acting through GameManager, and sets the matching hand pointer. Most PlaceWord steps
    /// come right after a step that sets SelectedWordIndex, so reordering cases changes which slot
    /// is current when a word is played; a substep with no case leaves everything as it was.
    /// </summary>
    private static void UpdateAnimation() {
        switch (CurrentFrame) {
            case 0:
                // The two substeps alternate every 2.5 seconds between no pointer and pointer 12,
                // a value outside both the slot range 0 to 5 and the word-list range 6 to 11.
                switch (CurrentSubstep) {
                    case 0:
                        CurrentHandPointerIndex = -1;
                        break;
                    case 1:
                        CurrentHandPointerIndex = 12;
                        break;
                }
                break;
            case 1:
                break;
            case 2:
                switch (CurrentSubstep) {
                    case 0:
                        // highlight third position
                        GameManager.CurrentGame.SelectedWordIndex = 2;
                        CurrentHandPointerIndex = 2;
                        break;
                    case 1:
                        // click 'Tropics' in word list
                        GameManager.PlaceWord(5);
                        CurrentHandPointerIndex = 11;
                        break;
                    case 2:
                        // highlight fifth position
                        GameManager.CurrentGame.SelectedWordIndex = 4;
                        CurrentHandPointerIndex = 4;
                        break;
                    case 3:
                        // click 'Ratio' in word list
                        GameManager.PlaceWord(3);
                        CurrentHandPointerIndex = 9;
                        break;
                    case 4:
                        // click 'Tropics' again in word list
                        GameManager.PlaceWord(5);
                        CurrentHandPointerIndex = 11;
                        break;
                    case 5:
                        // highlight fifth position
                        GameManager.CurrentGame.SelectedWordIndex = 4;
                        CurrentHandPointerIndex = 4;
                        break;
                    case 6:
                        // click 'Ratio' in word list
                        GameManager.PlaceWord(3);
                        CurrentHandPointerIndex = 9;
                        break;
                    case 7:
                        // highlight second position
                        GameManager.CurrentGame.SelectedWordIndex = 1;
                        CurrentHandPointerIndex = 1;
                        break;
                    case 8:
                        // click 'Ratio' in word list
                        GameManager.PlaceWord(3);
                        CurrentHandPointerIndex = 9;
                        break;
                    case 9:
                        // highlight fourth position
                        GameManager.CurrentGame.SelectedWordIndex = 3;
                        CurrentHandPointerIndex = 3;
                        break;
                    case 10:
                        // click 'Tropics' again in word list
                        GameManager.PlaceWord(5);
                        CurrentHandPointerIndex = 11;
                        break;
                    case 11:
                        // click 'Reset' in puzzle pane
                        GameManager.ResetPuzzle();
                        CurrentHandPointerIndex = 13;
                        break;
                }
                break;
            case 3:
                // A shorter loop than frame 2: two placements, then a selection of slot 1 held for
                // one interval, then a reset.
                switch (CurrentSubstep) {
                    case 0:
                        // highlight third position
                        GameManager.CurrentGame.SelectedWordIndex = 2;
                        CurrentHandPointerIndex = 2;
                        break;
                    case 1:
                        // click 'Tropics' in word list
                        GameManager.PlaceWord(5);
                        CurrentHandPointerIndex = 11;
                        break;
                    case 2:
                        // highlight fifth position
                        GameManager.CurrentGame.SelectedWordIndex = 4;
                        CurrentHandPointerIndex = 4;
                        break;
                    case 3:
                        // click 'Ratio' in word list
                        GameManager.PlaceWord(3);
                        CurrentHandPointerIndex = 9;
                        break;
                    case 4:
                        // highlight second position
                        GameManager.CurrentGame.SelectedWordIndex = 1;
                        CurrentHandPointerIndex = 1;
                        break;
                    case 5:
                        // click 'Reset' in puzzle pane
                        GameManager.ResetPuzzle();
                        CurrentHandPointerIndex = 13;
                        break;
                }
                break;
            case 4:
                // Two solving passes, each placing five words and then resetting, at case 10 and
                // case 21.
                switch (CurrentSubstep) {
                    case 0:
                        // highlight first position
                        GameManager.CurrentGame.SelectedWordIndex = 0;
                        CurrentHandPointerIndex = 0;
                        break;
                    case 1:
                        // click 'Tropics' in word list
                        GameManager.PlaceWord(5);
                        CurrentHandPointerIndex = 11;
                        break;
                    case 2:
                        // highlight third position
                        GameManager.CurrentGame.SelectedWordIndex = 2;
                        CurrentHandPointerIndex = 2;
                        break;
                    case 3:
                        // click 'Ratio' in word list
                        GameManager.PlaceWord(3);
                        CurrentHandPointerIndex = 9;
                        break;
                    case 4:
                        // highlight fifth position
                        GameManager.CurrentGame.SelectedWordIndex = 4;
                        CurrentHandPointerIndex = 4;
                        break;
                    case 5:
                        // click 'Folly' in word list
                        GameManager.PlaceWord(0);
                        CurrentHandPointerIndex = 6;
                        break;
                    case 6:
                        // highlight second position
                        GameManager.CurrentGame.SelectedWordIndex = 1;
                        CurrentHandPointerIndex = 1;
                        break;
                    case 7:
                        // click 'Heroes' in word list
                        GameManager.PlaceWord(2);
                        CurrentHandPointerIndex = 8;
                        break;
                    case 8:
                        // highlight fourth position
                        GameManager.CurrentGame.SelectedWordIndex = 3;
                        CurrentHandPointerIndex = 3;
                        break;
                    case 9:
                        // click 'Cauts' in word list
                        GameManager.PlaceWord(1);
                        CurrentHandPointerIndex = 7;
                        break;
                    case 10:
                        // click 'Reset' in puzzle pane
                        GameManager.ResetPuzzle();
                        CurrentHandPointerIndex = 13;
                        break;
                    // The second pass mirrors the first: each word goes to slot 5 minus its
                    // earlier slot, e.g. Tropics moves from slot 0 to slot 5 and Ratio from slot 2
                    // to slot 3.
                    case 11:
                        // highlight sixth position
                        GameManager.CurrentGame.SelectedWordIndex = 5;
                        CurrentHandPointerIndex = 5;
                        break;
                    case 12:
                        // click 'Tropics' in word list
                        GameManager.PlaceWord(5);
                        CurrentHandPointerIndex = 11;
                        break;
                    case 13:
                        // highlight fourth position
                        GameManager.CurrentGame.SelectedWordIndex = 3;
                        CurrentHandPointerIndex = 3;
                        break;
                    case 14:
                        // click 'Ratio' in word list
                        GameManager.PlaceWord(3);
                        CurrentHandPointerIndex = 9;
                        break;
                    case 15:
                        // highlight second position
                        GameManager.CurrentGame.SelectedWordIndex = 1;
                        CurrentHandPointerIndex = 1;
                        break;
                    case 16:
                        // click 'Folly' in word list
                        GameManager.PlaceWord(0);
                        CurrentHandPointerIndex = 6;
                        break;
                    case 17:
                        // highlight fifth position
                        GameManager.CurrentGame.SelectedWordIndex = 4;
                        CurrentHandPointerIndex = 4;
                        break;
                    case 18:
                        // click 'Heroes' in word list
                        GameManager.PlaceWord(2);
                        CurrentHandPointerIndex = 8;
                        break;
                    case 19:
                        // highlight third position
                        GameManager.CurrentGame.SelectedWordIndex = 2;
                        CurrentHandPointerIndex = 2;
                        break;
                    case 20:
                        // click 'Cauts' in word list
                        GameManager.PlaceWord(1);
                        CurrentHandPointerIndex = 7;
                        break;
                    case 21:
                        // click 'Reset' in puzzle pane
                        GameManager.ResetPuzzle();
                        CurrentHandPointerIndex = 13;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Steps back one frame and rebuilds it; at frame 0 it changes nothing and returns false, so
    /// the returned flag is true only when the frame changed.
    /// </summary>
    public static bool GoToPreviousFrame() {
        bool wrapAround = false;
        if (CurrentFrame > 0) {
            CurrentFrame--;
            FlipToNewFrame();
            wrapAround = true;
        }
        return wrapAround;
    }

    /// <summary>
    /// Advances one frame up to frame 4 and rebuilds it; at the last frame it changes nothing and
    /// returns false.
    /// </summary>
    public static bool GoToNextFrame() {
        bool wrapAround = false;
        if (CurrentFrame < (TotalFrames - 1)) {
            CurrentFrame++;
            FlipToNewFrame();
            wrapAround = true;
        }
        return wrapAround;
    }

    /// <summary>
    /// Uses &lt;= here and &gt;= in IsAtEnd, so out-of-range values still count as the beginning or
    /// the end.
    /// </summary>
    public static bool IsAtBeginning() {
        return CurrentFrame <= 0;
    }

    public static bool IsAtEnd() {
        return CurrentFrame >= (TotalFrames - 1);
    }
}
