/*
 * Initialises the ads SDK at Awake with the platform's game id. It reports readiness through
 * AdManager's static IsInitialized flag, which AdManager's timers and load requests wait for.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class ServiceInitializer: MonoBehaviour, IUnityAdsInitializationListener
{
    public string AndroidGameID;
	public string iOSGameID;
	public bool TestMode;
	
	/// <summary>
	/// Exceptions from initialisation are logged and not rethrown, so the scene still loads.
	/// </summary>
	public void Awake()
    {
        try
        {
            InitAds();
        }
        catch(Exception ex)
        {
            Debug.LogException(ex);
        }
    }
    
    public void InitAds()
    {
        string _gameId = AndroidGameID;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _gameId = iOSGameID;
        }

        // True at once if the SDK was already initialised; otherwise it becomes true in
        // OnInitializationComplete.
        AdManager.IsInitialized = Advertisement.isInitialized;
        
        // On an unsupported platform, Initialize is not called and IsInitialized is left false
        // here.
        if (!Advertisement.isInitialized && Advertisement.isSupported)
        {
            Advertisement.Initialize(_gameId, TestMode, this);
        }
    }

    public void OnInitializationComplete()
    {
        Debug.Log("Unity Ads initialization complete.");
        AdManager.IsInitialized = true;
    }

    /// <summary>
    /// IsInitialized is left unchanged, so AdManager's timers stay stopped.
    /// </summary>
    public void OnInitializationFailed(UnityAdsInitializationError error, string message)
    {
        Debug.Log($"Unity Ads Initialization Failed: {error.ToString()} - {message}");
    }
}
