/*
 * Starts the analytics session and shows banner and interstitial ads unless the player has bought
 * ad removal. Awake starts the Flurry session with the per-platform keys and tries to show the
 * banner, and Start tries again, so a banner that was not yet available during Awake gets a second
 * chance. Only the RemoveAds PlayerPrefs value 1 suppresses ads.
 */
using System.Diagnostics;
using UnityEngine;
using Analytics;
 
public class AdController : MonoBehaviour
{
    bool isLoaded;

    [Header("Flurry Settings")]
    [SerializeField]
    private string _iosApiKey = string.Empty;

    [SerializeField]
    private string _androidApiKey = string.Empty;

 
    void Awake()
    {
        IAnalytics flurry = MonoSingleton<Flurry>.Instance;

        FlurryAndroid.SetLogEnabled(true);
        flurry.SetLogLevel(LogLevel.All);

        flurry.StartSession(_iosApiKey, _androidApiKey);

        showBanner();
    }


    public void LogEvent()
    {
        IAnalytics flurry = MonoSingleton<Flurry>.Instance;
    }

    void Start()
    {
        showBanner();
    }

    void showBanner()
    {
        
        // GetInt returns 0 for a missing key, so ads show until RemoveAds is stored as 1.
        if (PlayerPrefs.GetInt("RemoveAds") != 1)
        {
            if (Advertisements.Instance.IsBannerAvailable())
            {
                Advertisements.Instance.ShowBanner(BannerPosition.BOTTOM, BannerType.SmartBanner);
            }
        }
    }
    public void showInterstitial()
    {
        if (PlayerPrefs.GetInt("RemoveAds") != 1)
        {
            // InterstitialClosed runs when the ad closes; it only logs, and only in debug mode.
            Advertisements.Instance.ShowInterstitial(InterstitialClosed);
        }
    }

    void InterstitialClosed()
    {
        if (Advertisements.Instance.debug)
        {
            UnityEngine.Debug.Log("Interstitial closed -> Resume Game ");
        }
    }


    /*********************************
     * Debug functions
     *********************************/
    [Conditional("UNITY_EDITOR")]
    void Assert(bool condition, string message, Object context)
    {
        // Because of the Conditional attribute, calls to Assert are compiled out unless
        // UNITY_EDITOR is defined, so this logging exists only in the editor.
        if (condition) return;
        UnityEngine.Debug.LogError(message, context);
    }

    [Conditional("UNITY_EDITOR")]
    void AssertNotNull(object target, string message, Object context)
    {
    }
}
