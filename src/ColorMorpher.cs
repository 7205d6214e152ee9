/*
 * Cycles a shared colour around the six-entry palette in a loop. Every 0.05 s, Update advances one
 * of 50 steps, and after 50 steps it moves to the next entry, wrapping from the last back to the
 * first. Each frame, CurrentColor is interpolated linearly between the current entry and the next,
 * and FirstRunControl and SatelleiteImage copy it onto their images.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorMorpher : MonoBehaviour
{
    #region Public Constants
    public const float MorphSpeed = 0.05f;
    /// <summary>
    /// One transition takes about 50 × 0.05 = 2.5 s, so a full pass over six entries takes about 15
    /// s.
    /// </summary>
    public const int MorphSteps = 50;
    #endregion

    #region Public Static Fields
    public static List<Color> ColorPalette = new List<Color>() { new Color(1.0f, 0.0f, 0.0f, 1.0f),
                                                                new Color(1.0f, 0.5f, 0.25f, 1.0f),
                                                                new Color(1.0f, 1.0f, 0.0f, 1.0f),
                                                                new Color(0.0f, 1.0f, 0.0f, 1.0f),
                                                                new Color(0.0f, 0.0f, 1.0f, 1.0f),
                                                                new Color(1.0f, 0.0f, 1.0f, 1.0f) };
    public static Color CurrentColor;
    #endregion
    
    #region Private Static Fields
    
    /// <summary>
    /// Static, so every instance shares one timer and position, and each Start resets them.
    /// </summary>
    private static float _lastUpdateTime;
    private static int _currentColorIndex;
    private static int _currentStep;

    #endregion

    #region Unity Methods
    // Called on the frame when a script is enabled just before any of the Update methods are called the first time.
    void Start()
    {
        _lastUpdateTime = Time.time;
        _currentColorIndex = 0;
        _currentStep = 0;
    }

    // Called every frame
    void Update()
    {
        float ellapsedTime = Mathf.Abs(Time.time - _lastUpdateTime);
        // At most one step advances per frame, so below 20 frames per second the morph runs slower
        // than 2.5 s per entry.
        if (ellapsedTime >= MorphSpeed)
        {
            _lastUpdateTime = Time.time;

            _currentStep++;
            if (_currentStep >= MorphSteps)
            {
                _currentStep = 0;
                // The modulo wraps the index, so after entry 5 the cycle returns to entry 0.
                _currentColorIndex = (_currentColorIndex + 1) % ColorPalette.Count;
            }
        }
        
        int NextColorIndex = (_currentColorIndex + 1) % ColorPalette.Count;
        
        float deltaR = ColorPalette[NextColorIndex].r - ColorPalette[_currentColorIndex].r;
        float deltaG = ColorPalette[NextColorIndex].g - ColorPalette[_currentColorIndex].g;
        float deltaB = ColorPalette[NextColorIndex].b - ColorPalette[_currentColorIndex].b;
        float deltaA = ColorPalette[NextColorIndex].a - ColorPalette[_currentColorIndex].a;
        
        // Example: at step 25 from entry 0 (1, 0, 0) toward (1, 0.5, 0.25), g = 25 × 0.5 / 50 =
        // 0.25 and b = 0.125.
        float r = ColorPalette[_currentColorIndex].r + _currentStep * deltaR / MorphSteps;
        float g = ColorPalette[_currentColorIndex].g + _currentStep * deltaG / MorphSteps;
        float b = ColorPalette[_currentColorIndex].b + _currentStep * deltaB / MorphSteps;
        float a = ColorPalette[_currentColorIndex].a + _currentStep * deltaA / MorphSteps;
        
        CurrentColor = new Color(r, g, b, a);
    }
    #endregion
}
