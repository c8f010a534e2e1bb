/*
 * Handles the ball landing in water. The ball stops, and IsWaterHit keeps BallControllerScript
 * from treating it as at rest. After 2 s the ball is moved back to the player, the arrow reappears
 * and the camera snaps to it.
 */
using UnityEngine;

public class WaterEffectScript : MonoBehaviour
{

    public GameObject WaterHitPanel;


    void OnTriggerEnter2D(Collider2D other)

    {
        
        // Velocity is zeroed for any collider that enters, but the water sequence runs only for an
        // object named ball.
        FindObjectOfType<BallControllerScript>().RB.velocity = Vector2.zero;

        if (other.gameObject.name == "ball")
        {

            FindObjectOfType<BallControllerScript>().IsWaterHit = true;
            WaterHitPanel.SetActive(true);
            Invoke("ReturnBallFromWater", 2f);
        }
    }

    void ReturnBallFromWater()
    {
        FindObjectOfType<BallControllerScript>().Ball.transform.position = FindObjectOfType<BallControllerScript>().Player.transform.position;
        FindObjectOfType<BallControllerScript>().Arrow.SetActive(true);
        FindObjectOfType<BallControllerScript>().IsWaterHit = false;
        WaterHitPanel.SetActive(false);
        FindObjectOfType<CameraPaningZoom>().transform.position = FindObjectOfType<BallControllerScript>().Ball.transform.position + FindObjectOfType<CameraPaningZoom>().OffSetStart;

    }
}
