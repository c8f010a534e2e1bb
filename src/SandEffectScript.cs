using UnityEngine;

public class SandEffectScript : MonoBehaviour {


    void OnTriggerEnter2D(Collider2D other)
    {

        // Zeroing both axes stops the ball as soon as it touches sand.
        FindObjectOfType<BallControllerScript>().RB.velocity = new Vector2(FindObjectOfType<BallControllerScript>().RB.velocity.x * 0, FindObjectOfType<BallControllerScript>().RB.velocity.y * 0);

    }
}
