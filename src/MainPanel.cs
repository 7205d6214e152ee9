/*
 * Each frame, shows or hides the info panel, tutorial panel and perfect-game text from static game
 * state, and lets the puzzle caption work as a button only for a generated, non-tutorial puzzle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : MonoBehaviour
{
    public GameObject InformationPanel;
    public GameObject PuzzleAreaCaption;
    public GameObject TutorialPanel;
    public GameObject PerfectGameText;

    private void Update()
    {
        if (InformationPanel != null) {
            InformationPanel.SetActive(InfoPanel.IsShown);
        }

        Button PuzzleAreaCaptionButton = PuzzleAreaCaption.GetComponent<Button>();
        if (PuzzleAreaCaptionButton != null) {
            PuzzleAreaCaptionButton.interactable = GameManager.PuzzleGenerated;
            if (GameManager.PuzzleGenerated) {
                PuzzleAreaCaptionButton.interactable = (GameManager.CurrentGame.CurrentMode != HixittGame.GameMode.Tutorial);
            }
        }

        if (TutorialPanel != null) {
            TutorialPanel.SetActive(TutorialManager.IsTutorialActive && TutorialManager.SetupComplete);
        }

        if (PerfectGameText != null) {
            // A perfect game is a solve in exactly six total moves; IsSolved is false while
            // loading, so TotalMoves is read only once a game exists.
            PerfectGameText.SetActive(GameManager.IsSolved() && GameManager.CurrentGame.TotalMoves == 6);
        }

    }
}
