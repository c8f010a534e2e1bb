/*
 * Completes the hole when any 2D collider enters its trigger. It sets LevelComplete, which stops
 * the ball script's at-rest and fail checks, plays the sound, and after 0.1 s shows the panel and
 * particles. It then saves the next level as unlocked, e.g. build index 3 stores Level4 = 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameControllerScript : MonoBehaviour
{
    public GameObject HoleCompletePanel;
    public bool LevelComplete;
    public GameObject HoleCompleteParticleSys;

    public AudioSource SoundBallHoleEnter;

    void Start()
    {
        SoundBallHoleEnter = GetComponent<AudioSource>();
    }

    public void HoleComplete()
    {
        HoleCompleteParticleSys.SetActive(true);
        HoleCompletePanel.SetActive(true);

        Time.timeScale = 1f;
        PlayerPrefs.SetInt("Level" + (Application.loadedLevel+1), 1);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        LevelComplete = true;
        SoundBallHoleEnter.Play();
        if (LevelComplete == true)
        {
            Invoke("HoleComplete",0.1f);
        }
    }
}
