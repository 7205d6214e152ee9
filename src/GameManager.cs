using UnityEngine;
using TMPro;
using System.Threading.Tasks;
using System;

// This is a static, global class because only a single Hixitt game should exist at any time

public static class GameManager
{
    public static bool PuzzleGenerated;
    public static HixittGame CurrentGame;
    public static float GameStartTime;
    public static float GameEndTime;

    // This handles the async process of creating a new game
    // * Call this from the PuzzleLoader.AWAKE method
    // * Uncheck the GameGenerated flag
    // * Set the InformationPanel object to GameLoading state
    // * Start a new thread to create a new HixittGame object via HixittGame constructor
    //   ** When the constructor is done, check the GameGenerated flag
    //   ** When the game is ready, make the InformationPanel disappear 
    // * Until the game is ready, update the UI panels to display "Loading" messages
    public static async void CreateGame()
    {
        // This is cleared first so every wrapper below returns its default while the new game is
        // built on a worker thread.
        PuzzleGenerated = false;        
        TutorialManager.SetupComplete = false;
        TutorialManager.ShowCenterArrow = false;
        InfoPanel.CurrentState = InfoPanel.DisplayState.GameLoading;
        InfoPanel.ResetScrollview = true;
        InfoPanel.IsShown = true;

        // The tutorial overrides the saved mode for this game only;
        // UserPreferences.CurrentGameMode is left unchanged.
        HixittGame.GameMode _gameMode = UserPreferences.CurrentGameMode;
        if (TutorialManager.IsTutorialActive) {
            _gameMode = HixittGame.GameMode.Tutorial;
        }

        // The constructor runs on a worker thread. Time.time is read only after the await, which
        // resumes on Unity's main thread.
        await Task.Run(() => CurrentGame = new HixittGame(_gameMode));

        // End time starts equal to start time, so a solved clock reads 00:00.000 until GameEndTime
        // is set.
        GameStartTime = Time.time;
        GameEndTime = GameStartTime;
    }

    // The following Wrapper methods make sure nobody is trying to call the game too soon
    // While the game is not ready, these just return default values (usually white) 
    // once the game is ready, these return the calue returned from the HixittGame
    public static Color GetCurrentBackgroundColor(int BlockIndex)
    {
        if (!PuzzleGenerated)
            return Color.white;
        else
            return CurrentGame.GetCurrentBackgroundColor(BlockIndex);
    }

    public static Color GetBackgroundColorForWord(int WordIndex)
    {
        if (!PuzzleGenerated)
            return Color.white;
        else
            return CurrentGame.GetBackgroundColorForWord(WordIndex);
    }

    public static int GetSelectedWordFromHotpotBlockIndex(int BlockIndex)
    {
        if (!PuzzleGenerated)
            return -1;
        else
            return CurrentGame.GetSelectedWordFromHotpotBlockIndex(BlockIndex);
    }

    public static bool IsPartOfSelectedWord(int BlockIndex)
    {
        if (!PuzzleGenerated)
            return false;
        else
            return CurrentGame.IsPartOfSelectedWord(BlockIndex);
    }

    public static FontStyles GetFontStyle(int WordIndex)
    {
        if (!PuzzleGenerated)
            return FontStyles.Normal;
        else
            return CurrentGame.GetFontStyle(WordIndex);
    }

    public static bool IsSolved()
    {
        if (!PuzzleGenerated)
            return false;
        else
            return CurrentGame.Puzzle.IsSolved;
    }

    public static bool PlaceWord(int WordIndex)
    {
        if (!PuzzleGenerated)
            return false;
        else
            return CurrentGame.PlaceWord(WordIndex);
    }

    public static void ResetPuzzle()
    {
        if (PuzzleGenerated) CurrentGame.ResetPuzzle();
    }

    public static void ToggleCurrentCase()
    {
        if (PuzzleGenerated) CurrentGame.ToggleCurrentCase();
    }

    public static void ToggleCurrentDifficulty() {
        if (PuzzleGenerated) {
            // This is refused during the tutorial so Tutorial mode is never written into the saved
            // preference.
            if (CurrentGame.CurrentMode != HixittGame.GameMode.Tutorial) {
                CurrentGame.ToggleCurrentDifficulty();
                UserPreferences.CurrentGameMode = CurrentGame.CurrentMode;
                UserPreferences.SaveNeeded = true;
            }
        }
    }

    /// <summary>
    /// The clock freezes at GameEndTime - GameStartTime once solved and runs from GameStartTime
    /// otherwise. Abs keeps the span non-negative; for example, start 10.0 and now 75.5 gives
    /// 00:01:05.5.
    /// </summary>
    public static TimeSpan GetGameElapsedTime()
    {
        if (!PuzzleGenerated) {
            return TimeSpan.FromSeconds(0.0f);
        } else {
            if (CurrentGame.Puzzle.IsSolved) {
                return TimeSpan.FromSeconds(Mathf.Abs(GameEndTime - GameStartTime));
            } else {
                return TimeSpan.FromSeconds(Mathf.Abs(Time.time - GameStartTime));
            }
        }
    }

    public static void UpdateTotalMoves() {
        UpdateTotalMoves(1);
    }

    /// <summary>
    /// Moves count only while unsolved, so the counter holds still after a win. A zero or negative
    /// NumberOfMoves adds nothing.
    /// </summary>
    public static void UpdateTotalMoves(int NumberOfMoves) {
        if (PuzzleGenerated) {
            if (!IsSolved()) {
                for (int i=0; i < NumberOfMoves; i++) {
                    CurrentGame.TotalMoves++;
                }
            }
        }
    }

    public static int GetTotalMoves() {
        if (!PuzzleGenerated) {
            return 0;
        } else {
            return CurrentGame.TotalMoves;
        }
    }
}
