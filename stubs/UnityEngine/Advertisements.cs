// Stand-in for the ad service, which is not rebuilt: a plain replacement. Initialising always
// succeeds; loading succeeds on the main thread and, as the engine's API does, fails off it;
// showing an ad prints a line naming the ad unit.
using System;

namespace UnityEngine.Advertisements
{
    public enum UnityAdsInitializationError { Unknown }
    public enum UnityAdsLoadError { Unknown }
    public enum UnityAdsShowError { Unknown }
    public enum UnityAdsShowCompletionState { Completed, Skipped }

    public interface IUnityAdsInitializationListener
    {
        void OnInitializationComplete();
        void OnInitializationFailed(UnityAdsInitializationError error, string message);
    }

    public interface IUnityAdsLoadListener
    {
        void OnUnityAdsAdLoaded(string adUnitId);
        void OnUnityAdsFailedToLoad(string adUnitId, UnityAdsLoadError error, string message);
    }

    public interface IUnityAdsShowListener
    {
        void OnUnityAdsShowFailure(string adUnitId, UnityAdsShowError error, string message);
        void OnUnityAdsShowStart(string adUnitId);
        void OnUnityAdsShowClick(string adUnitId);
        void OnUnityAdsShowComplete(string adUnitId, UnityAdsShowCompletionState showCompletionState);
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        internal static void Reset() => isInitialized = false;

        public static void Initialize(string gameId, bool testMode, IUnityAdsInitializationListener initializationListener)
        {
            isInitialized = true;
            initializationListener?.OnInitializationComplete();
        }

        public static void Load(string adUnitId, IUnityAdsLoadListener loadListener)
        {
            if (EngineLoop.OnMainThread) loadListener?.OnUnityAdsAdLoaded(adUnitId);
            else loadListener?.OnUnityAdsFailedToLoad(adUnitId, UnityAdsLoadError.Unknown, "Load called off the main thread");
        }

        public static void Show(string adUnitId, IUnityAdsShowListener showListener)
        {
            Console.WriteLine("[ad] " + adUnitId);
            // In this stub the listener hears the start and then completion, always Completed, as
            // soon as Show is called. In Unity these callbacks come only as the ad plays, and the
            // ad can be skipped or fail.
            showListener?.OnUnityAdsShowStart(adUnitId);
            showListener?.OnUnityAdsShowComplete(adUnitId, UnityAdsShowCompletionState.Completed);
        }
    }
}
