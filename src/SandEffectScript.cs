/*
 * Stops the ball when any 2D collider enters this trigger by zeroing its velocity.
 */
using UnityEngine;

public class SandEffectScript : MonoBehaviour {


    void OnTriggerEnter2D(Collider2D other)
    {

        FindObjectOfType<BallControllerScript>().RB.velocity = Vector2.zero;

    }
}
