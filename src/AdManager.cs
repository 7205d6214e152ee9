/*
 * Schedules interstitial ads around puzzle solving through static state that other scripts read.
 * Update counts down TimeUntilNextAd and IdleTime once ServiceInitializer has set IsInitialized
 * and no tutorial is running. When a solved puzzle meets an expired countdown or two idle minutes,
 * Update arms TriggerNextAd and ForceAd. A second check shows the ad only for a user who is not
 * ad-free, after OnUnityAdsAdLoaded has reported a load. ShowAd and OnUnityAdsShowComplete both
 * run ResetTriggers, which restarts the countdown, and completion then requests the next ad
 * through LoadAd.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour, IUnityAdsLoadListener, IUnityAdsShowListener
{
    #region Constants
    public const float StartOfGameAdGracePeriod = 60.0f;
    /// <summary>
    /// 7.5 × 60 = 450 seconds, the countdown that ResetTriggers sets after each shown ad.
    /// </summary>
    public const float MinTimeBetweenAds = 7.5f * 60.0f;
    /// <summary>
    /// Seconds without a TriggerActivity call after which a solved puzzle arms an ad, even if the
    /// countdown still has time left.
    /// </summary>
    public const float MaxIdleTime = 120.0f;
    #endregion

    #region Private Fields
    private string _adUnitId;

    /// <summary>
    /// Once Update arms an ad, this flag lets the show check pass even if IsSolved has turned false
    /// by the time an ad is loaded.
    /// </summary>
    private bool ForceAd;
    #endregion

    #region Static Fields
    /// <summary>
    /// Being static, this keeps counting across scene reloads. Start sets it back to the 60-second
    /// grace only in its not-logged-in branch.
    /// </summary>
    public static float TimeUntilNextAd = StartOfGameAdGracePeriod;
    public static float IdleTime = 0.0f;
    public static bool IsLoaded = false;
    public static bool IsInitialized = false;
    public static float LastAdShownTime = 0.0f;
    public static bool TriggerNextAd = false;
    public static bool AdError = false;

    /// <summary>
    /// ResetTriggers sets this, and nothing in this class clears it, so Start arms the first ad
    /// only until one ad has been shown in the run.
    /// </summary>
    private static bool AdsShownAlready = false;
    #endregion

    private string _androidAdUnitId = "Interstitial_Android";
    private string _iOsAdUnitId = "Interstitial_iOS";

    #region Inherited MonoBehavior Methods
    /// <summary>
    /// Only iPhone players get the iOS unit; every other platform, the editor included, uses the
    /// Android id. Awake runs before Start, so LoadAd already has an id.
    /// </summary>
    void Awake()
    {
        // Get the Ad Unit ID for the current platform
        _adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? _iOsAdUnitId : _androidAdUnitId;
    }
    #endregion

    #region Unity Methods
    private void Start()
    {
        LastAdShownTime = Time.time;
        ForceAd = false;

        // While IsInitialized is false, LoadAd only clears IsLoaded and sends no request.
        LoadAd();

        // Arms an ad for a user who is not logged in and has seen no ad yet, held back until the
        // 60-second grace period runs out.
        if (!UserManager.IsLoggedIn && !AdsShownAlready)
        {
            TriggerNextAd = true;
            TimeUntilNextAd = StartOfGameAdGracePeriod;
        }

        // Play testers are made ad-free, which fails the show check in Update.
        if (UserManager.IsPlayTester)
        {
            UserManager.IsAdFreeUser = true;
        }
    }

    private void Update()
    {
        // Both timers stop during the tutorial and until the SDK reports that it is initialised.
        if (IsInitialized && !TutorialManager.IsTutorialActive)
        {
            TimeUntilNextAd -= Time.deltaTime;
            IdleTime += Time.deltaTime;

            if (GameManager.PuzzleGenerated)
            {
                // Example: after 450 s the countdown is at or below zero, but nothing is armed
                // until IsSolved is true. Likewise, a solved puzzle left untouched for 120 s arms
                // an ad even with 300 s still on the countdown.
                if (GameManager.IsSolved() && (TimeUntilNextAd <= 0.0f || IdleTime >= MaxIdleTime))
                {
                    // Clamping to zero keeps the show check's TimeUntilNextAd <= 0 test true when
                    // the arm came from idle time.
                    TimeUntilNextAd = 0.0f;
                    TriggerNextAd = true;
                    TriggerActivity();
                    ForceAd = true;
                }
            }
        }

        // All of these conditions must hold in the same frame. If no ad is loaded yet,
        // TriggerNextAd stays set and the ad shows on the first frame after OnUnityAdsAdLoaded.
        if (GameManager.PuzzleGenerated && !UserManager.IsAdFreeUser && !TutorialManager.IsTutorialActive && IsInitialized && IsLoaded && TriggerNextAd && TimeUntilNextAd <= 0.0f)
        {
            if (GameManager.IsSolved() || ForceAd)
            {
                Debug.Log("Ad triggered");
                // Cleared before ShowAd so that later frames cannot call it again, even when
                // ShowAd returns without showing.
                TriggerNextAd = false;
                ShowAd();
            }
        }
    }
    #endregion

    #region Static Methods
    public static void TriggerActivity()
    {
        IdleTime = 0.0f;
    }
    #endregion
    #region Public Methods
    // Load content to the Ad Unit:
    public void LoadAd()
    {
        Debug.Log("Loading Ad: " + _adUnitId);
        // Cleared first, so the show check in Update waits for OnUnityAdsAdLoaded to set it again.
        IsLoaded = false;
        if (IsInitialized)
        {
            Debug.Log("Calling LoadNextAd()");
            // The ad SDK is called on the main thread; its completion is reported through
            // OnUnityAdsAdLoaded or OnUnityAdsFailedToLoad.
            LoadNextAd();
        }
    }

    void LoadNextAd()
    {
        Advertisement.Load(_adUnitId, this);
        Debug.Log("LoadNextAd() complete");
    }

    // Show the loaded content in the Ad Unit:
    public void ShowAd()
    {
        // Does nothing when the SDK is not ready or nothing is loaded. The countdown is then left
        // as it was.
        if (IsInitialized && IsLoaded)
        {
            ResetTriggers();
            Advertisement.Show(_adUnitId, this);
            // Cleared straight after the call. A later OnUnityAdsShowFailure sets it true again.
            AdError = false;
        }
    }
    #endregion

    #region Implement IUnityAdsListener interface methods
    public void OnUnityAdsAdLoaded(string adUnitId)
    {
        Debug.Log("Ad loaded successfully");
        IsLoaded = true;
        AdError = false;
    }

    public void OnUnityAdsFailedToLoad(string _adUnitId, UnityAdsLoadError error, string message)
    {
        Debug.Log("Error loading Ad Unit: " + _adUnitId + " - " + error.ToString() + " - " + message);
        // This method requests no new load, so IsLoaded stays false and blocks the show check
        // until LoadAd runs again.
        IsLoaded = false;
        AdError = true;
    }

    public void OnUnityAdsShowFailure(string _adUnitId, UnityAdsShowError error, string message)
    {
        Debug.Log("Error showing Ad Unit " + _adUnitId + ": " + error.ToString() + " - " + message);
        // ShowAd has already run ResetTriggers, so the 450-second countdown restarts. IsLoaded is
        // left as it was and no reload is requested.
        AdError = true;
    }

    public void OnUnityAdsShowStart(string _adUnitId)
    {
        AdError = false;
    }

    public void OnUnityAdsShowClick(string _adUnitId)
    {
        AdError = false;
    }

    public void OnUnityAdsShowComplete(string _adUnitId, UnityAdsShowCompletionState showCompletionState)
    {
        AdError = false;
        // This second reset restarts the 450-second countdown from the end of the ad rather than
        // from its start.
        ResetTriggers();
        LoadAd();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Shared by ShowAd and OnUnityAdsShowComplete. It sets the minimum gap, disarms both triggers
    /// and marks that an ad has been shown this run.
    /// </summary>
    private void ResetTriggers()
    {
        AdsShownAlready = true;
        LastAdShownTime = Time.time;
        TriggerNextAd = false;
        TimeUntilNextAd = MinTimeBetweenAds;
        ForceAd = false;
    }
    #endregion
}
