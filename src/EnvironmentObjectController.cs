using UnityEngine;

/// <summary>
/// Plays this object's sound whenever anything enters its trigger, in both 2D and 3D physics.
/// </summary>
public class EnvironmentObjectController : MonoBehaviour {


    public AudioSource SoundGroundCollide;
    

    // Use this for initialization
    void Start () {
     SoundGroundCollide = GetComponent<AudioSource>();
    // Stopped at start so Play On Awake does not sound before any collision.
    SoundGroundCollide.Stop();


    }

	// Update is called once per frame
	void Update () {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        
        SoundGroundCollide.Play();
        
    }

    void OnTriggerEnter(Collider other)
    {
        SoundGroundCollide.Play();
    }

}
