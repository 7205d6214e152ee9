/*
 * Shows one word of the current puzzle as text and handles clicks on it. Update picks the text by
 * WordIndex: 6 shows the Hixitt word, and indices within SortedPuzzleWords show that word, with
 * markers once the puzzle is solved. GameManager chooses the font style, and bold text gets the
 * larger size. OnPointerClick asks GameManager.PlaceWord to toggle the word, then queues one sound
 * on AudioControl. The sound depends on whether the board filled, the puzzle was solved, or a word
 * was removed or rejected.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class WordBlock : MonoBehaviour, IPointerClickHandler
{
    #region Public Constants
    /// <summary>
    /// The win sound plays only if no ad is loaded or the next ad is more than 2 s away.
    /// </summary>
    public const float SoundWinPlayTime = 2.0f;
    #endregion
    
    #region Public Fields
    public int WordIndex;
    #endregion
    
    #region Inherited MonoBehaviour Methods
    private void Update()
    {
        if(GameManager.PuzzleGenerated)
        {
            string blockText = "";
            TMP_Text tmpText = GetComponent<TMP_Text>();
            if (tmpText != null)
            {
                // Index 6 shows the Hixitt word. It is wrapped in markers when selected and the
                // puzzle is solved or the tutorial is running.
                if (WordIndex == 6)
                {
                    blockText = GameManager.CurrentGame.Puzzle.HixittWord;
                    if (GameManager.CurrentGame.SelectedWordIndex == WordIndex && (GameManager.IsSolved() || TutorialManager.IsTutorialActive))
                    {
                        blockText = "> " + blockText + " <";
                    }
                }
                
                // Any index outside both cases shows empty text.
                if ((WordIndex >= 0) && (WordIndex < GameManager.CurrentGame.Puzzle.SortedPuzzleWords.Count))
                {
                    blockText = GameManager.CurrentGame.Puzzle.SortedPuzzleWords[WordIndex];
                    if (GameManager.IsSolved())
                    {
                        // The marker lands on the sorted entry whose text equals the puzzle word
                        // at SelectedWordIndex.
                        if ((GameManager.CurrentGame.SelectedWordIndex < GameManager.CurrentGame.Puzzle.SortedPuzzleWords.Count) && 
                            (blockText == GameManager.CurrentGame.Puzzle.PuzzleWords[GameManager.CurrentGame.SelectedWordIndex]))
                        {
                            blockText = ">" + blockText + "<";
                        }
                    }
                }
                
                tmpText.text = blockText;
                
                tmpText.fontStyle = GameManager.GetFontStyle(WordIndex);
                // Bold text is drawn at 24 and every other style at 20.
                if (tmpText.fontStyle == FontStyles.Bold)
                {
                    tmpText.fontSize = 24.0f;
                }
                else
                {
                    tmpText.fontSize = 20.0f;
                }
            }
        }
    }
    #endregion
    
    #region Public Methods
    #region Interface IPointerClickHandler
    public void OnPointerClick(PointerEventData eventData)
    {
        // Every click resets the idle timer, even one that is ignored below.
        AdManager.TriggerActivity();
        
        // Clicks are ignored once the puzzle is solved, in tutorial mode, and while the info panel
        // is shown.
        if (GameManager.PuzzleGenerated && !GameManager.IsSolved() && (GameManager.CurrentGame.CurrentMode != HixittGame.GameMode.Tutorial)  && (InfoPanel.IsShown == false) )
        {
            InfoPanel.IsShown = false;

            // ElementAtOrDefault gives null for an out-of-range index, so Contains then looks for
            // null instead of throwing.
            bool WasAlreadySelected = GameManager.CurrentGame.Puzzle.SelectedWords.Contains(GameManager.CurrentGame.Puzzle.SortedPuzzleWords.ElementAtOrDefault(WordIndex));
            bool ToggledOn = GameManager.PlaceWord(WordIndex);
            bool IsNowSelected = GameManager.CurrentGame.Puzzle.SelectedWords.Contains(GameManager.CurrentGame.Puzzle.SortedPuzzleWords.ElementAtOrDefault(WordIndex));
            
            if (ToggledOn)
            {
                // Selection made from bank
                int NumberEmpty = GameManager.CurrentGame.Puzzle.SelectedWords.Where(w => w == "").Count();
                
                // Empty slots are "" entries in SelectedWords, so zero empties means the board is
                // full.
                if (NumberEmpty == 0)
                {
                    // Solved it
                    if (GameManager.IsSolved())
                    {
                        // Example: with an ad loaded and 1.5 s left, no sound is queued. With 3 s
                        // left, the win sound plays.
                        if((AdManager.IsLoaded == false) || (AdManager.TimeUntilNextAd > SoundWinPlayTime))
                        {
                            AudioControl.SoundToPlay = AudioControl.SoundWin;
                        }
                    }
                    else
                    {
                        // A full board that is not solved plays the loss sound.
                        AudioControl.SoundToPlay = AudioControl.SoundLoss;
                    }
                }
                else
                {
                    // Comparing the selection before and after PlaceWord tells a removal apart
                    // from a placement.
                    if (WasAlreadySelected && !IsNowSelected)
                    {
                        AudioControl.SoundToPlay = AudioControl.SoundClean;
                    }
                    else
                    {
                        AudioControl.SoundToPlay = AudioControl.SoundBell;
                    }
                }
            }
            else
            {
                // Here PlaceWord returned false: a removal plays the clean sound, and anything
                // else plays the buzzer.
                if (WasAlreadySelected && !IsNowSelected)
                {
                    AudioControl.SoundToPlay = AudioControl.SoundClean;
                }
                else
                {
                    AudioControl.SoundToPlay = AudioControl.SoundBuzzer;
                }
            }
        }
    }
    #endregion
    #endregion
}
