using UnityEngine;

/// <summary>
/// The overview camera: while enabled it centres the view between the ball and the hole and sizes
/// it so both stay on screen.
/// </summary>
public class ZoomCam : MonoBehaviour
{
    void Update()
    {
        Vector3 ball = FindObjectOfType<BallControllerScript>().Ball.transform.position;
        Vector3 hole = FindObjectOfType<GameControllerScript>().transform.position;
        transform.position = new Vector3((ball.x + hole.x) / 2, (ball.y + hole.y) / 2, transform.position.z);

        // Half the distance in each direction, the horizontal one turned into height by the
        // screen's aspect, plus one unit of margin.
        float halfWidth = Mathf.Abs(ball.x - hole.x) / 2 * Screen.height / Screen.width;
        GetComponent<Camera>().orthographicSize = Mathf.Max(Mathf.Abs(ball.y - hole.y) / 2, halfWidth) + 1f;
    }
}
