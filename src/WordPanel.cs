/*
 * Coloured panel behind one word. Each frame it tints its Image with
 * GameManager.GetBackgroundColorForWord for WordIndex. On a click it toggles the word through
 * GameManager.PlaceWord and queues a sound on AudioControl. Unlike WordBlock, it accepts clicks
 * while the info panel is shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WordPanel : MonoBehaviour, IPointerClickHandler
{
    #region Public Constants
    /// <summary>
    /// Same 2-second threshold as WordBlock for holding back the win sound before an ad.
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
            Image imageObject = GetComponent<Image>();
            if (imageObject != null)
            {
                imageObject.color = GameManager.GetBackgroundColorForWord(WordIndex);
            }
        }
    }
    #endregion
    
    #region Public Methods
    #region Interface IPointerClickHandler
    public void OnPointerClick(PointerEventData eventData)
    {
        AdManager.TriggerActivity();
        
        // Ignored once the puzzle is solved or in tutorial mode. The idle timer was already reset
        // above.
        if (GameManager.PuzzleGenerated && !GameManager.IsSolved() && (GameManager.CurrentGame.CurrentMode != HixittGame.GameMode.Tutorial) )
        {
            // Any accepted click hides the info panel.
            InfoPanel.IsShown = false;

            // ElementAtOrDefault gives null for an index past the sorted words, so this check
            // cannot throw.
            bool WasAlreadySelected = GameManager.CurrentGame.Puzzle.SelectedWords.Contains(GameManager.CurrentGame.Puzzle.SortedPuzzleWords.ElementAtOrDefault(WordIndex));
            bool ToggledOn = GameManager.PlaceWord(WordIndex);
            bool IsNowSelected = GameManager.CurrentGame.Puzzle.SelectedWords.Contains(GameManager.CurrentGame.Puzzle.SortedPuzzleWords.ElementAtOrDefault(WordIndex));
            
            if (ToggledOn)
            {
                // Selection made from bank
                int NumberEmpty = GameManager.CurrentGame.Puzzle.SelectedWords.Where(w => w == "").Count();
                
                // Zero "" slots means every position is filled. IsSolved then chooses between the
                // win and loss sounds.
                if (NumberEmpty == 0)
                {
                    // Solved it
                    if (GameManager.IsSolved())
                    {
                        // Example: with an ad loaded and 1.5 s left, no sound is queued. Unloaded,
                        // or with more than 2 s left, the win sound plays.
                        if ((AdManager.IsLoaded == false) || (AdManager.TimeUntilNextAd > SoundWinPlayTime))
                        {
                            AudioControl.SoundToPlay = AudioControl.SoundWin;
                        }
                    }
                    else
                    {
                        AudioControl.SoundToPlay = AudioControl.SoundLoss;
                    }
                }
                else
                {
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
                // PlaceWord returned false: a word that left the selection plays the clean sound,
                // and anything else plays the buzzer.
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
