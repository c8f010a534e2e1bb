/*
 * Stores this object's Transform as a shared rest point when the ball is nearly stopped and the
 * hole is unfinished; being a reference, it reflects the object's current position.
 */
using UnityEngine;

public class BallSpeedCheck : MonoBehaviour
{

    private Rigidbody2D RB;

    public static Transform Saveposition;

    // Use this for initialization
    void Start()
    {
        RB = FindObjectOfType<Rigidbody2D>();

    }

    public void ballspeed()
    {
        if (RB.velocity.x < Mathf.Epsilon + 0.001f && FindObjectOfType<GameControllerScript>().LevelComplete ==false)
        {
            Saveposition = this.transform;
        }
    }

 
}
