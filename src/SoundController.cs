/*
 * Applies and saves the global sound setting by pausing or unpausing AudioListener and storing a
 * string in PlayerPrefs. Start restores the setting and shows the matching button, while SoundOn
 * and SoundOff do not swap the buttons themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour {

    public bool muted;
    string sound;

    public GameObject SoundOnButton;
    public GameObject SoundOffButton;
    // Use this for initialization
    void Start () {

        // A missing key counts as enabled; any other stored value means muted.
        if (PlayerPrefs.GetString("sound", "enabled").Equals("enabled"))
        {
            AudioListener.pause = false;
            SoundOffButton.SetActive(false);
            SoundOnButton.SetActive(true);

        }
        else
        {
            AudioListener.pause = true;
            SoundOffButton.SetActive(true);
            SoundOnButton.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SoundOn()
    {
        AudioListener.pause = false;
        PlayerPrefs.SetString("sound", "enabled");
    }

    public void SoundOff()
    {
        AudioListener.pause = true;
        PlayerPrefs.SetString("sound", "disabled");
    }
}
