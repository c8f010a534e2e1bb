using UnityEngine;
using UnityEngine.UI;

public class IAPHelper : MonoBehaviour
{
    public GameObject IAPButton;
    public GameObject IAPShop;

	// Use this for initialization
	void Start ()
    {
        //remove ads
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            //Remove ads related options
            HideIAPStuff();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void HideIAPStuff()
    {
        // GetComponent returns null when no Button is attached; the check skips disabling.
        Button IAPButtonBtn = IAPButton.GetComponent<Button>();
        if (IAPButtonBtn)
        {
            IAPButtonBtn.interactable = false;
        }
        // Shrinking to zero scale hides the shop while leaving it active; its scripts keep
        // running.
        IAPShop.transform.localScale = new Vector3(0,0,0);
    }

    //remove ads purchase function
    public void OnRemoveAds()
    {
        Debug.Log("IAP RemoveAds Purchased.");
        // Start only hides the options when this key equals 1, so the purchase persists across
        // launches.
        PlayerPrefs.SetInt("RemoveAds", 1);
        Advertisements.Instance.HideBanner();
        HideIAPStuff();
    }
}
