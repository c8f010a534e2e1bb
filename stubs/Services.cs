// Stand-ins for the analytics (Flurry, Firebase), Chartboost and ads plug-ins, whose services can't
// be reached here: each call prints one line, and the ads stand-in keeps consent in PlayerPrefs.
using System;
using UnityEngine;

namespace Analytics
{
    public enum LogLevel { All }

    public interface IAnalytics
    {
        void SetLogLevel(LogLevel level);
        void StartSession(string iosApiKey, string androidApiKey);
        void LogEvent(string eventName);
    }

    public class MonoSingleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance => instance ??= new T();
    }

    public class Flurry : MonoSingleton<Flurry>, IAnalytics
    {
        public void SetLogLevel(LogLevel level) => Debug.Log("Flurry: SetLogLevel " + level);
        public void StartSession(string iosApiKey, string androidApiKey) => Debug.Log("Flurry: StartSession " + iosApiKey + " " + androidApiKey);
        public void LogEvent(string eventName) => Debug.Log("Flurry: LogEvent " + eventName);
    }

    public static class FlurryAndroid
    {
        public static void SetLogEnabled(bool enabled) => Debug.Log("Flurry: SetLogEnabled " + enabled);
        public static void OnStartSession() => Debug.Log("Flurry: OnStartSession");
        public static void OnEndSession() => Debug.Log("Flurry: OnEndSession");
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Debug.Log("Firebase: LogEvent " + name);
    }
}

namespace ChartboostSDK
{
    public enum CBLocation { HomeScreen }

    public static class Chartboost
    {
        public static void showInterstitial(CBLocation location) => Debug.Log("Chartboost: showInterstitial " + location);
    }
}

public enum BannerPosition { BOTTOM }

public enum BannerType { SmartBanner }

/// <summary>
/// Runs in debug mode; an interstitial closes as soon as it is shown.
/// </summary>
public class Advertisements
{
    static Advertisements instance;
    public bool debug = true;
    bool initialized;

    public static Advertisements Instance => instance ??= new Advertisements();

    public bool UserConsentWasSet() => PlayerPrefs.GetString("UserConsent") != "";

    public void SetUserConsent(bool accept)
    {
        PlayerPrefs.SetString("UserConsent", accept ? "accept" : "deny");
        Debug.Log("Ads: SetUserConsent " + accept);
    }

    public void Initialize()
    {
        initialized = true;
        Debug.Log("Ads: Initialize");
    }

    /// <summary>
    /// A banner counts as available as soon as Initialize has run, with no wait for one to load,
    /// unlike a real ad network, whose banner is available only after it has loaded.
    /// </summary>
    public bool IsBannerAvailable() => initialized;

    public void ShowBanner(BannerPosition position, BannerType type) => Debug.Log("Ads: ShowBanner " + position + " " + type);

    public void HideBanner() => Debug.Log("Ads: HideBanner");

    public void ShowInterstitial(Action interstitialClosed = null)
    {
        Debug.Log("Ads: ShowInterstitial");
        interstitialClosed?.Invoke();
    }
}
