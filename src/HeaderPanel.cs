/*
 * Drives the header bar every frame: it tints the bar by game mode and puzzle type, shows a
 * "Learn" or "Daily" prefix label, swaps the exit-tutorial and game-mode buttons, and picks the
 * mute icon. Everything is read from static state in GameManager, TutorialManager and
 * UserPreferences, so the header keeps no state of its own. ToggleSound only flips the preference
 * and flags it for saving, and the next Update redraws the icon.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HeaderPanel : MonoBehaviour
{
    public GameObject PrefixPanel;
    public GameObject ButtonExitTutorial;
    public GameObject ButtonGameMode;
    public GameObject MuteButton;

    void Update()
    {
        UpdateTitlebarColor();
        UpdatePrefixPanel();
        UpdateOptionsButtons();
    }

    /// <summary>
    /// Skipped until a puzzle exists, so while loading the bar keeps whatever color it last had.
    /// </summary>
    private void UpdateTitlebarColor() {
        if (GameManager.PuzzleGenerated) {
            Image HeaderPanelImage = GetComponent<Image>();
            if (HeaderPanelImage != null) {
                switch(GameManager.CurrentGame.CurrentMode) {
                    case HixittGame.GameMode.Standard:
                        HeaderPanelImage.color = new Color(0f, 1f, 0f, 1f);
                        // Standard is green, or cyan for a daily puzzle; Advanced below is orange,
                        // or red for a daily puzzle.
                        if (GameManager.CurrentGame.Puzzle.CurrentType == HixittPuzzle.PuzzleType.Daily) {
                            HeaderPanelImage.color = new Color(0f, 1f, 1f, 1f);
                        }
                        break;
                    case HixittGame.GameMode.Advanced:
                    HeaderPanelImage.color = new Color(1f, 0.5f, 0.25f, 1f);
                    if (GameManager.CurrentGame.Puzzle.CurrentType == HixittPuzzle.PuzzleType.Daily) {
                        HeaderPanelImage.color = new Color(1f, 0f, 0f, 1f);
                    }
                        break;
                    case HixittGame.GameMode.Tutorial:
                        HeaderPanelImage.color = new Color(1f, 1f, 0f, 1f);
                        break;
                    default:
                        HeaderPanelImage.color = new Color(0f, 1f, 1f, 1f);
                        break;

                }
            }
        }
    }

    private void UpdatePrefixPanel() {
        if (PrefixPanel != null) {
            string LabelText = "";
            bool ShouldBeVisible = false;
            if (GameManager.PuzzleGenerated) {
                if (GameManager.CurrentGame.CurrentMode == HixittGame.GameMode.Tutorial)
                {
                    ShouldBeVisible = true;
                    LabelText = "Learn";
                }
                // Checked after the tutorial case, so a daily puzzle in tutorial mode shows
                // "Daily".
                if (GameManager.CurrentGame.Puzzle.CurrentType == HixittPuzzle.PuzzleType.Daily) {
                    ShouldBeVisible = true;
                    LabelText = "Daily";
                }
            }
            // Hidden whenever no label applies, including while the puzzle is still generating.
            PrefixPanel.SetActive(ShouldBeVisible);
            if (ShouldBeVisible) {
                TMP_Text TitlePanelText = PrefixPanel.GetComponent<TMP_Text>();
                if (TitlePanelText != null) {
                    TitlePanelText.text = LabelText;
                }
            }
        }
    }
    private void UpdateOptionsButtons() {
        if (ButtonExitTutorial != null) {
            ButtonExitTutorial.SetActive(TutorialManager.IsTutorialActive);
        }
        if (ButtonGameMode != null) {
            ButtonGameMode.SetActive(!TutorialManager.IsTutorialActive);
        }
        if (MuteButton != null) {
            Image MuteButtonImage = MuteButton.GetComponent<Image>();
            if (MuteButtonImage != null) {
                MuteButtonImage.sprite = SpriteManager.MuteButtons[UserPreferences.SoundOff ? 0 : 1];
            }
        }
    }

    public void ToggleSound()
    {
        // The mute icon here and AudioControl's mute flags both pick up the new value on their
        // next Update.
        UserPreferences.SoundOff = !UserPreferences.SoundOff;
        UserPreferences.SaveNeeded = true;
    }
}
