/*
 * Shows the arrow overlay around the center ring once every slot is filled or a tutorial asks for
 * it, and picks its sprite and color from the solve state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleAreaPanel : MonoBehaviour
{
    public GameObject HixittArrows;

    // Update is called once per frame
    void Update()
    {
        if (GameManager.PuzzleGenerated && (HixittArrows != null)) {
            bool ShouldDisplay = false;
            int WordCount = GameManager.CurrentGame.Puzzle.SelectedWords.Where(w => w == "").Count();
            if ((GameManager.PuzzleGenerated) && ((WordCount == 0) || TutorialManager.ShowCenterArrow)) {
                ShouldDisplay = true;
                Image HixittArrowsImage = HixittArrows.GetComponent<Image>();
                if (HixittArrowsImage != null) {
                    int index = 0;
                    Color arrowColor = Color.red;
                    // Green when solved, or in a tutorial showing the center arrow, when the
                    // shifted center word fits slot 6; the sprite is then NumberOfShifts + 1, so 2
                    // shifts give index 3.
                    if (GameManager.IsSolved() || 
                        ((TutorialManager.IsTutorialActive && TutorialManager.ShowCenterArrow) &&
                            GameManager.CurrentGame.Puzzle.TryPlaceWord(6, GameManager.CurrentGame.Puzzle.ShiftedHixittWord))) {
                        
                        index = GameManager.CurrentGame.Puzzle.NumberOfShifts + 1;
                        arrowColor = Color.green;
                    } else {
                        // Otherwise a counter-clockwise match at position p picks yellow sprite p
                        // + 7, so p = 2 gives 9; with no match the arrows stay red with sprite 0.
                        int Position = GameManager.CurrentGame.CheckForCounterclockwiseHixitt();
                        if (Position >= 0) {
                            index = Position + 7;
                            arrowColor = Color.yellow;
                        }
                    }
                    HixittArrowsImage.sprite = SpriteManager.HixittArrows[index];
                    HixittArrowsImage.color = arrowColor;
                }
            }
            HixittArrows.SetActive(ShouldDisplay);
        }
    }
}
