/*
 * Renders one cell of the hex puzzle grid and handles taps on it. Each instance is a background,
 * border or letter layer, chosen by BlockType, and redraws itself every frame from GameManager for
 * its BlockIndex. The pulse level and win-animation timer are static, so all blocks share one
 * pulse, and whichever block first sees enough elapsed time advances it for the rest. Taps on a
 * hotspot select or deselect the word there and queue a sound through AudioControl.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class HexBlock : MonoBehaviour, IPointerClickHandler
{
    public enum BlockTypes {
        Background = 0,
        Border = 1,
        Letter = 2
    };

    /// <summary>
    /// The pulse moves by 0.05 every 0.05 seconds between 0.5 and 1.25, and colors are clamped at
    /// 1, so the top part of the swing holds at full brightness.
    /// </summary>
    public const float PulseSpeed = 0.05f;
    public const float PulseStep = 0.05f;
    public const float MinPulseLevel = 0.5f;
    public const float MaxPulseLevel = 1.25f;

    public const float WinAnimationSpeed = 2.5f;

    private static float _lastUpdateTime;
    private static float _pulseDirection = PulseStep;
    private static float _pulseLevel = 1f;
    private static float _winAnimationLastUpdateTime;

    public int BlockType;
    public int BlockIndex;
    public bool IsHotspot;

    public void Awake()
    {
        _lastUpdateTime = Time.time;
    }

    public void Update()
    {
        // After a solve the selection cycles through indices 0 to 6, one step every 2.5 seconds,
        // so each word highlights in turn; setting 6 first starts the loop at the center.
        if (GameManager.IsSolved()) {
            if (GameManager.CurrentGame.SelectedWordIndex < 0) {
                GameManager.CurrentGame.SelectedWordIndex = 6; // center
                _winAnimationLastUpdateTime = Time.time;
            }
            if (Mathf.Abs(Time.time - _winAnimationLastUpdateTime) >= WinAnimationSpeed) {
                _winAnimationLastUpdateTime = Time.time;
                GameManager.CurrentGame.SelectedWordIndex = (GameManager.CurrentGame.SelectedWordIndex + 1) % 7;
            }
        }
        if (Mathf.Abs(Time.time - _lastUpdateTime) >= PulseSpeed) {
            _lastUpdateTime = Time.time;
            // Direction flips before a step would leave the range: at 1.25 with +0.05 the next
            // value 1.30 is too high, so the level goes to 1.20 instead.
            if ((_pulseLevel + _pulseDirection < MinPulseLevel) || (_pulseLevel + _pulseDirection > MaxPulseLevel)) {
                _pulseDirection *= -1.0f;
            }
            _pulseLevel += _pulseDirection;
        }
        if (GameManager.PuzzleGenerated) {
            bool PartOfSelectedWord = GameManager.IsPartOfSelectedWord(BlockIndex);
            if (BlockType == (int)BlockTypes.Background || BlockType == (int)BlockTypes.Border)
            {
                int Index;
                Image HexBlockImage = GetComponent<Image>();
                if (HexBlockImage != null) {
                    Index = PartOfSelectedWord ? 1 : 0;
                    // Once solved, every background and border uses the highlighted sprite, even
                    // outside the selected word.
                    if (GameManager.IsSolved()) Index = 1;
                    if (BlockType == (int)BlockTypes.Border) {
                        HexBlockImage.sprite = SpriteManager.HexBorders[Index];
                    } else {
                        Color PuzzleColor = GameManager.GetCurrentBackgroundColor(BlockIndex);
                        if (PartOfSelectedWord) {

                            float intensity = _pulseLevel;
                            if (intensity > 1.0f) intensity = 1.0f;
                            PuzzleColor = new Color(PuzzleColor.r * intensity, PuzzleColor.g * intensity, PuzzleColor.b * intensity, 1f);
                        }
                        HexBlockImage.color = PuzzleColor;
                        HexBlockImage.sprite = SpriteManager.HexBackgrounds[Index];
                    }
                }
            } 
            if (BlockType == (int)BlockTypes.Letter)
            {
                TMP_Text HexBlockText = GetComponent<TMP_Text>();
                if (HexBlockText != null) {
                    HexBlockText.text = GameManager.CurrentGame.GetCurrentLetter(BlockIndex);
                    if (PartOfSelectedWord) {
                        HexBlockText.fontStyle = FontStyles.Bold;
                        HexBlockText.fontSize = 24f;
                    } else {
                        HexBlockText.fontStyle = FontStyles.Normal;
                        HexBlockText.fontSize = 20f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tapping the selected word again deselects it; only a hotspot can select a new word. Taps are
    /// ignored while loading, after a solve, in tutorial mode or while the info panel is open, but
    /// each still reports activity to AdManager.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        int WordIndex = GameManager.GetSelectedWordFromHotpotBlockIndex(BlockIndex);

        AdManager.TriggerActivity();

        if (GameManager.PuzzleGenerated)
        {
            if (!GameManager.IsSolved()) {
                if (GameManager.CurrentGame.CurrentMode != HixittGame.GameMode.Tutorial) {
                    if (!InfoPanel.IsShown) {
                        InfoPanel.IsShown = false;
                        if (GameManager.CurrentGame.SelectedWordIndex == WordIndex) {
                            GameManager.CurrentGame.SelectedWordIndex = -1;
                            AudioControl.SoundToPlay = AudioControl.SoundWhooshOff;
                        } else {
                            if (IsHotspot) {
                                GameManager.CurrentGame.SelectedWordIndex = WordIndex;
                                AudioControl.SoundToPlay = AudioControl.SoundWhooshOn;
                            }
                        }
                    }
                }
            }
        }
    }
}
