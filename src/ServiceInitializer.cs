using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Starts Unity Ads with the game ID for the platform; AdManager waits for IsInitialized before
/// loading.
/// </summary>
public class ServiceInitializer: MonoBehaviour, IUnityAdsInitializationListener
{
    public string AndroidGameID;
	public string iOSGameID;
	public bool TestMode;
	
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

        // Becomes true only in OnInitializationComplete. If the SDK was already initialised,
        // Initialize is skipped and the flag stays false.
        AdManager.IsInitialized = false;
        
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

    public void OnInitializationFailed(UnityAdsInitializationError error, string message)
    {
        Debug.Log($"Unity Ads Initialization Failed: {error.ToString()} - {message}");
    }
}
