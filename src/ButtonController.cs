/*
 * Handles menu and in-game buttons, ad consent and scene changes. On build index 1, Start shows a
 * Chartboost interstitial unless ads were removed. It turns the AudioListener on after one second,
 * and either shows the consent popup or initializes ads when consent was already recorded. The
 * privacy and OK buttons record refused or granted consent, initialize ads and close the popup.
 * Pause, Resume and QuitGame end or restart the analytics session along with changing the time
 * scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ChartboostSDK;
using Analytics;

public class ButtonController : MonoBehaviour
{
    public static int isGameFirst = 1;

    public GameObject GDPRPopUp;


    // Use this for initialization
    void Start()
    {
        if (Application.loadedLevel == 1)
        {
            if (PlayerPrefs.GetInt("RemoveAds") != 1)
            {
                Chartboost.showInterstitial(CBLocation.HomeScreen);
            }
        }

        Invoke("EnableAudioListner", 1f);

        if (!Advertisements.Instance.UserConsentWasSet())
        {
            GDPRPopUp.SetActive(true);
        }
        else
        {
            Advertisements.Instance.Initialize();
            GDPRPopUp.SetActive(false);
        }
    }

    public void PrivacyButton()
    {
        // Opening the privacy policy page counts as refusing: consent is set to false, the popup
        // closes and ads are initialized.
        Application.OpenURL("https://www.golfstudio.example/privacy-policy");
        GDPRPopUp.SetActive(false);
        Advertisements.Instance.SetUserConsent(false);
        Advertisements.Instance.Initialize();
    }

    public void okButton()
    {
        Advertisements.Instance.SetUserConsent(true);
        Advertisements.Instance.Initialize();
        GDPRPopUp.SetActive(false);
    }

    public void Pause()
    {
        FlurryAndroid.OnEndSession();
        Time.timeScale = 0f;
    }

    public void Resume()
    {
        FlurryAndroid.OnStartSession();
        Time.timeScale = 1f;
    }


    public void Restart()
    {
        // Reloads the current scene by build index; BallControllerScript's Start then resets the
        // time scale.
        Application.LoadLevel(Application.loadedLevel);
    }


    public void QuitGame()
    {
        FlurryAndroid.OnEndSession();
        Application.Quit();
    }

    public void NextHole(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void ChangeScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void EnableAudioListner()
    {
        FindObjectOfType<AudioListener>().enabled = true;
    }

    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.minigolf_gp");
    }
    public GameObject IAPShop;
    public void ShowIAPShop(bool showOrNot)
    {
        if (showOrNot == true)
        {
            // Scaling to zero hides the shop while keeping it active.
            IAPShop.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            IAPShop.transform.localScale = new Vector3(0, 0, 0);
        }
    }
}
