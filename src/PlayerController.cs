using UnityEngine;

/// <summary>
/// Exposes the Animator so BallControllerScript can set the hit animation parameter.
/// </summary>
public class PlayerController : MonoBehaviour {


    public Animator anim;
    public int PlayerHitAnimation;


    // Use this for initialization
    void Start () {

        anim = GetComponent<Animator>();
        
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Invoked by BallControllerScript shortly after a shot to end the swing; the ball at rest
    /// sets the parameter back to 1.
    /// </summary>
    public void PlayerAnimControl()
    {
        anim.SetInteger("PlayerHitAnimation", PlayerHitAnimation);
    }
}
