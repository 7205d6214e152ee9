/*
 * Runs a fade-in, hold and fade-out on a black panel, then loads the main menu. Each Update
 * applies the mute preference to the applause sound, then advances a state machine timed from
 * _lastUpdateTime. Alpha falls by 0.025 every 0.05 s until it reaches zero, holds for 1.5 s, then
 * rises back to one, and the Finished state calls GoToMainMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class FadeControl : MonoBehaviour
{
    #region Constants
    public const float FadeSpeed = 0.05f;
    /// <summary>
    /// 0.025 per step means 40 steps, about 2 s, for each fade.
    /// </summary>
    public const float FadeStep = FadeSpeed / 2.0f;
    public const float FadeHoldTime = 1.5f;
    #endregion

    #region Public Enum
    public enum FadeState
    {
        FadingIn,
        Holding,
        FadingOut,
        Finished
    }
    #endregion

    #region Public Fields
    public GameObject FadePanel;
    public AudioSource Applause;
    #endregion

    #region Private Fields
    private FadeState _currentState;
    private float _lastUpdateTime;
    /// <summary>
    /// Starts at 1, so the panel is fully opaque on the first frame.
    /// </summary>
    private float _currentAlpha = 1.0f;
    #endregion

    #region Inherited MonoBehaviour Methods
    // Start is called before the first frame update
    void Start()
    {
        _lastUpdateTime = Time.time;
        _currentState = FadeState.FadingIn;

        if (FadePanel != null)
        {
            FadePanel.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        SetAudioState();
        UpdateFadePanel();
    }
    #endregion

    #region Private Methods
    private void SetAudioState()
    {
        if (Applause != null)
		{
            Applause.mute = UserPreferences.SoundOff;
		}
    }

    private void UpdateFadePanel()
    {
        float currentTime = Time.time;
        float ellapsedTime = Mathf.Abs(currentTime - _lastUpdateTime);

        switch (_currentState)
        {
            case FadeState.FadingIn:
                // At most one step is taken per frame, so low frame rates stretch the fade.
                if (ellapsedTime >= FadeSpeed)
                {
                    _lastUpdateTime = currentTime;
                    // Example: after 40 steps alpha reaches 0 and is clamped, and the state moves
                    // to Holding.
                    _currentAlpha -= FadeStep;
                    if (_currentAlpha <= 0)
                    {
                        _currentAlpha = 0;
                        _currentState = FadeState.Holding;
                    }
                }
                break;
            case FadeState.Holding:
                if (ellapsedTime >= FadeHoldTime)
                {
                    _lastUpdateTime = currentTime;
                    _currentState = FadeState.FadingOut;
                }
                break;

            case FadeState.FadingOut:
                if (ellapsedTime >= FadeSpeed)
                {
                    _lastUpdateTime = currentTime;
                    // Alpha climbs back to 1 in 40 steps, then the state becomes Finished.
                    _currentAlpha += FadeStep;                 
                    if (_currentAlpha >= 1.0f)
                    {
                        _currentAlpha = 1.0f;
                        _currentState = FadeState.Finished;
                    }
                }
                break;
            // Finished falls to this branch, which asks for the main menu scene on every frame
            // until the scene changes.
            default:
                GoToMainMenu();
                break;
        }
        
        // Black, with only the alpha changing between states.
        Color fadeColor = new Color(0, 0, 0, _currentAlpha);

        Image panel = FadePanel.GetComponent<Image>();
        if (panel != null)
        {
            panel.color = fadeColor;
        }        
    }

    public void GoToMainMenu()
    {
        SceneManager.LoadScene(SceneNavigation.ScreenMainMenu);
    }
    #endregion
}
