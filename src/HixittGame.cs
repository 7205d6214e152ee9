using System;
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Slots 0 to 5 are the listed words and slot 6 is the key word, which is why 6 appears as a fixed
/// bound below.
/// </summary>
public class HixittGame
{
    // Defines all of the information about the current state of the game and its settings
    public enum GameMode { Standard, Advanced, Tutorial };

    // The background colors for the blocks for each word index
    public static List<Color> BackgroundByWordIndex;    

    // The game mode that the player is playing in.
    public GameMode                 CurrentMode;

    // The puzzle for the current game
    public HixittPuzzle             Puzzle;

    // The index of the word that the player currently has selected (can be -1 for no selection)
    public int                      SelectedWordIndex;

    public int                      TotalMoves;

    // Static constructor
    static HixittGame()
    {
        // Seven colours, one per slot: index 0 to 5 for the listed words and index 6 (white) for
        // the key word.
        BackgroundByWordIndex = new List<Color>();
        BackgroundByWordIndex.Add(new Color(1.0f, 0.0f, 0.0f, 1.0f));
        BackgroundByWordIndex.Add(new Color(1.0f, 0.5f, 0.25f, 1.0f));
        BackgroundByWordIndex.Add(new Color(1.0f, 1.0f, 0.0f, 1.0f));
        BackgroundByWordIndex.Add(new Color(0.0f, 1.0f, 0.0f, 1.0f));
        BackgroundByWordIndex.Add(new Color(0.0f, 0.0f, 1.0f, 1.0f));
        BackgroundByWordIndex.Add(new Color(1.0f, 0.0f, 1.0f, 1.0f));
        BackgroundByWordIndex.Add(new Color(1.0f, 1.0f, 1.0f, 1.0f));
    }

    // Default constructor
    public HixittGame()
        : this(GameMode.Standard)
    {
    }
    
    // Constructor that takes in a mode for the game
    public HixittGame(GameMode Mode)
    {
        // If there is a daily puzzle for today, load that otherwise create the puzzle based off the mode we're playing.
        if (DailyPuzzleManager.IsLoaded && DailyPuzzleManager.PlayDailyPuzzle && HixittPuzzle.IsValidPuzzle(DailyPuzzleManager.TodaysHixittWord, DailyPuzzleManager.TodaysNumberOfShifts, DailyPuzzleManager.TodaysWordList))
        {
            // The daily puzzle is used only when it is loaded, enabled and passes validation;
            // otherwise a generated puzzle is built.
            Puzzle = HixittPuzzle.CreatePuzzleFromData(HixittPuzzle.PuzzleType.Daily, DailyPuzzleManager.TodaysHixittWord, DailyPuzzleManager.TodaysNumberOfShifts, DailyPuzzleManager.TodaysWordList);
        }
        else
        {
            Puzzle = new HixittPuzzle(Mode == GameMode.Tutorial);            
        }
        CurrentMode = Mode;
        TotalMoves = 0;
        SelectedWordIndex = -1;

        // Save the game
        UserPreferences.SaveNeeded = true;

        // Set the current letter case from our preferences.
        Puzzle.SetCurrentLetterCase(UserPreferences.CurrentLetterCase);

        // Check if we're tutorial mode or not and configure
        InfoPanel.IsShown = TutorialManager.IsTutorialActive;
        InfoPanel.CurrentState = TutorialManager.IsTutorialActive ? InfoPanel.DisplayState.Tutorial : InfoPanel.DisplayState.InGameHelp;

        // Let the game manager know we generated the puzzle        
        GameManager.PuzzleGenerated = true;
    }

    // Gets the current letter for the given block index
    public string GetCurrentLetter(int BlockIndex)
    {
        string Letter = "";

        if (BlockIndex >= 0 && BlockIndex < Puzzle.Blocks.Count)
        {
            return Puzzle.Blocks[BlockIndex].CurrentValue;
        }

        return Letter;
    }

    /// <summary>
    /// Hotspots always show their own word colour; other blocks take the selected word's colour
    /// when they belong to it.
    /// </summary>
    public Color GetCurrentBackgroundColor(int BlockIndex)
    {
        // If the index is out of range, just return gray.
        if (BlockIndex < 0 || BlockIndex >= Puzzle.Blocks.Count)
        {
            return new Color(0.5f, 0.5f, 0.5f, 1.0f);
        }

        Color color;

        // Pick the base color from the type of the current block.
        switch (Puzzle.Blocks[BlockIndex].Type)
        {
            // If this is a hotspot, return the background color directly.
            case BlockData.BlockType.Hotspot:
                // Assumes every hotspot has at least one word index; an empty list throws here.
                return BackgroundByWordIndex[Puzzle.Blocks[BlockIndex].WordIndeces[0]];            
            case BlockData.BlockType.Crossover:

                color = new Color(0.8f, 0.8f, 0.8f, 1.0f);

                break;
            default:
                color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                break;
        }

        // Find if the block index passed in is a part of the currently selected word.
        if (SelectedWordIndex >= 0 && SelectedWordIndex < 6 && Puzzle.Blocks[BlockIndex].WordIndeces.Contains(SelectedWordIndex))
        {
            color = BackgroundByWordIndex[SelectedWordIndex];
        }
        
        // Return the color
        return color;
    }

    // Gets the background color for a given word in the puzzle based on the indexes passed in
    public Color GetBackgroundColorForWord(int WordIndex)
    {
        // Create what the color should be.
        Color color = new Color(0.75f, 0.75f, 0.75f, 1.0f);

        string PuzzleWord = "";

        // If the word index is the hixitt word, return its actual color.
        if (WordIndex == 6)
        {            
            // No early return here, so index 6 also goes through the range check below when the
            // sorted list has seven or more entries.
            color = BackgroundByWordIndex[WordIndex];
        }
        if (WordIndex >= 0 && WordIndex < Puzzle.SortedPuzzleWords.Count)
        {
            // In Advanced mode the list stays neutral grey until solved, hiding which words fit.
            if (CurrentMode == GameMode.Advanced && !Puzzle.IsSolved)
            {
                return color;
            }

            // Get the word for this word index.
            PuzzleWord = Puzzle.SortedPuzzleWords[WordIndex];

            // Check if the puzzle word is already selected. If so, show that color.
            if (Puzzle.SelectedWords.Contains(PuzzleWord))
            {
                int Index = Puzzle.SelectedWords.IndexOf(PuzzleWord);
                // A placed word takes the colour of the slot it sits in, not of its position in
                // the sorted list.
                color = BackgroundByWordIndex[Index];
            }
            else
            {
                // Check if we have an index to apply the puzzle word to.
                if (SelectedWordIndex >= 0)
                {
                    // Try to see if we can fit this word on the index we currently have scheduled.
                    if (Puzzle.TryPlaceWord(SelectedWordIndex, PuzzleWord, true))
                    {
                        color = new Color(0.25f, 0.75f, 0.75f, 1.0f);
                    }
                    else
                    {
                        color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                    }
                }
            }            
        }

        // Returns back the color of the word to display.
        return color;
    }
    
    // Gets the selected word index based off of the hotspot block index passed in
    public int GetSelectedWordFromHotpotBlockIndex(int BlockIndex)
    {
        int Index = -1;

        if (BlockIndex >= 0 && BlockIndex < Puzzle.Blocks.Count)
        {
            // Get the word indexes
            if (Puzzle.Blocks[BlockIndex].Type == BlockData.BlockType.Hotspot)
            {
                Index = Puzzle.Blocks[BlockIndex].WordIndeces[0];
            }
            else
            {
                if (Puzzle.Blocks[BlockIndex].WordIndeces.Contains(SelectedWordIndex))
                {
                    Index = SelectedWordIndex;
                }
            }
        }

        return Index;
    }

    // Checks to see if the given block index is a part of the selected word
    public bool IsPartOfSelectedWord(int BlockIndex)
    {
        bool Valid = false;

        if (SelectedWordIndex >= 0)
        {
            // Indexes the blocks without a range check, so callers must pass a valid block index.
            Valid = Puzzle.Blocks[BlockIndex].WordIndeces.Contains(SelectedWordIndex);
        }

        return Valid;
    }

    // Gets the font style for the given cell in the table
    public FontStyles GetFontStyle(int WordIndex)
    {
        FontStyles FontStyling = FontStyles.Normal;
        string Value = "";
        if (Puzzle.IsSolved)
        {
            bool HighlightWord = false;
            // Once solved, the key word is bold only while slot 6 is selected.
            if (WordIndex == 6 && WordIndex == SelectedWordIndex)
            {
                HighlightWord = true;
            }
            if (WordIndex >= 0 && WordIndex < Puzzle.SortedPuzzleWords.Count)
            {
                if (SelectedWordIndex == Puzzle.PuzzleWords.IndexOf(Puzzle.SortedPuzzleWords[WordIndex]))
                {
                    HighlightWord = true;
                }
            }
            if (HighlightWord)
            {
                FontStyling = FontStyles.Bold;
            }
        }
        else
        {
            if (CurrentMode == GameMode.Advanced)
            {
                return FontStyling;
            }

            // Uses <= so that index 6 reaches the key-word branch when the sorted list holds six
            // words.
            if (WordIndex >= 0 && WordIndex <= Puzzle.SortedPuzzleWords.Count && SelectedWordIndex >= 0)
            {
                string CurrentHover = "";
                if (WordIndex == 6)
                {
                    Value = GameManager.CurrentGame.Puzzle.HixittWord;
                }
                else
                {
                    Value = Puzzle.SortedPuzzleWords[WordIndex];
                }
                // Slot indices past the listed words stand for the key word slot.
                if (SelectedWordIndex >= Puzzle.SortedPuzzleWords.Count)
                {
                    CurrentHover = GameManager.CurrentGame.Puzzle.HixittWord;
                }
                else
                {
                    CurrentHover = Puzzle.SelectedWords[SelectedWordIndex];
                }
                if (Value == CurrentHover)
                {
                    FontStyling = FontStyles.Bold;
                }
                else
                {
                    // Words that cannot fit the selected slot are struck through; the key word is
                    // never struck.
                    if (!Puzzle.TryPlaceWord(SelectedWordIndex, Value, true) && WordIndex < 6)
                    {
                        FontStyling = FontStyles.Italic | FontStyles.Strikethrough;
                    }
                }
            }
        }

        return FontStyling;
    }

    // Places the word in the table to the given index (as long as the word is valid)
    public bool PlaceWord(int WordIndex)
    {
        bool Valid = false;
        string PuzzleWord = "";

        // With no slot selected, clicking a placed word removes it; with a slot selected, clicking
        // its current word clears it.
        if (!Puzzle.IsSolved && WordIndex >= 0 && WordIndex < Puzzle.SortedPuzzleWords.Count)
        {
            // Get the puzzle word for the given word index
            PuzzleWord = Puzzle.SortedPuzzleWords[WordIndex];

            if (SelectedWordIndex < 0)
            {
                if (Puzzle.SelectedWords.Contains(PuzzleWord))
                {
                    int Index = Puzzle.SelectedWords.IndexOf(PuzzleWord);
                    
                    Puzzle.SelectedWords[Index] = "";

                    TotalMoves += 1;

                    Puzzle.RefreshPuzzle();

                    Valid = true;
                }
            }
            else
            {
                if (Puzzle.SelectedWords[SelectedWordIndex] == PuzzleWord)
                {
                    Puzzle.SelectedWords[SelectedWordIndex] = "";

                    TotalMoves += 1;

                    Puzzle.RefreshPuzzle();
                }
                else
                {
                    // A move counts only when the placement passes; failed attempts leave the move
                    // count unchanged.
                    Valid = Puzzle.TryPlaceWord(SelectedWordIndex, PuzzleWord);

                    if (Valid)
                    {
                        // Increase the total moves
                        TotalMoves += 1;

                        // A word can occupy only one slot, so its old slot is cleared before the
                        // new one is set.
                        if (Puzzle.SelectedWords.Contains(PuzzleWord))
                        {
                            int Index = Puzzle.SelectedWords.IndexOf(PuzzleWord);
                            Puzzle.SelectedWords[Index] = "";
                        }

                        // This call already checks if the puzzle word is in the selected index.
                        Puzzle.SelectedWords[SelectedWordIndex] = PuzzleWord;

                        Puzzle.RefreshPuzzle();

                        // Reset out previous word
                        SelectedWordIndex = -1;
                        
                        // Check if only one word is remaining to be placed
                        int NumPlaceHolders = Puzzle.SelectedWords.Where(w => w == "").Count();

                        if (NumPlaceHolders == 1)
                        {
                            // Get the un-used puzzle word
                            string UnusedPuzzleWord = Puzzle.SortedPuzzleWords.Where(w => !Puzzle.SelectedWords.Contains(w)).FirstOrDefault();
                            
                            // Place on the placehodler index
                            int Index = Puzzle.SelectedWords.IndexOf("");

                            // Place inside the puzzle table;                    
                            if (Puzzle.TryPlaceWord(Index, UnusedPuzzleWord))
                            {
                                // Add to total moves                        
                                TotalMoves += 1;
                                Puzzle.SelectedWords[Index] = UnusedPuzzleWord;
                                GameManager.GameEndTime = Time.time;
                                Puzzle.RefreshPuzzle();
                            }
                        }
                    }
                }                
            }
        }

        return Valid;
    }

    // Resets the puzzle table and puts it into editing mode
    public void ResetPuzzle()
    {
        if (Puzzle.IsSolved)
        {
            // After a solved game, moves restart while the elapsed time is kept by moving the
            // start time back by the solve duration; e.g. solved in 90 s, start becomes now minus
            // 90 s.
            TimeSpan TimeDifference = TimeSpan.FromSeconds(Mathf.Abs(GameManager.GameEndTime - GameManager.GameStartTime));
            GameManager.GameStartTime = Time.time - (float)TimeDifference.TotalSeconds;
            TotalMoves = 0;
        }
        else
        {
            // Unsolved resets add one move per word removed, e.g. three placed words add 3.
            TotalMoves += Puzzle.SelectedWords.Where(w => w != "").Count();
        }
        // Clearing the end time marks the game as unfinished again.
        GameManager.GameEndTime = GameManager.GameStartTime;
        for (int i = 0; i < Puzzle.SelectedWords.Count; i++)
        {
            Puzzle.SelectedWords[i] = "";
        }
        Puzzle.RefreshPuzzle();

        SelectedWordIndex = -1;
    }

    // Toggles the current case that we're in
    public void ToggleCurrentCase()
    {
        // Toggle the state of the current letter case
        if (Puzzle.CurrentLetterCase == HixittPuzzle.LetterCase.LowerCase)
        {
            Puzzle.SetCurrentLetterCase(HixittPuzzle.LetterCase.UpperCase);
        }
        else
        {
            Puzzle.SetCurrentLetterCase(HixittPuzzle.LetterCase.LowerCase);
        }

        // Save the current letter case to our Preferences class.
        UserPreferences.CurrentLetterCase = Puzzle.CurrentLetterCase;
        // The preference is stored so new games start in the chosen case.
        UserPreferences.SaveNeeded = true;
    }

    // Toggles the difficulty for the current game and puzzle
    public void ToggleCurrentDifficulty()
    {
        // Tutorial mode is left unchanged by the toggle.
        if (CurrentMode == GameMode.Standard)
        {
            // Increase the difficulty
            CurrentMode = GameMode.Advanced;

            // Save the current game difficulty
            UserPreferences.SaveNeeded = true;            
        }
        else if (CurrentMode == GameMode.Advanced)
        {
            // Decrease the difficulty
            CurrentMode = GameMode.Standard;

            // Save the current game difficulty
            UserPreferences.SaveNeeded = true;
        }
    }

    // Checks for the counter clockwise hixitt word
    public int CheckForCounterclockwiseHixitt()
    {
        int Shift = -1;
        string ReversedHixittWord = HixittPuzzle.ReverseWord(Puzzle.HixittWord);

        string PuzzleWord;
        for (int Times = 0; Times < Puzzle.HixittWord.Length; Times++)
        {
            PuzzleWord = HixittPuzzle.ShiftWord(ReversedHixittWord, Times);
            if (Puzzle.TryPlaceWord(6, PuzzleWord, true))
            {
                Shift = Times;
            }            
        }

        return Shift;
    }
}
