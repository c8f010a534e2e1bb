/*
 * Moves an orthographic 2D camera that opens on the hole, glides to the ball, follows shots, and
 * allows pan and zoom while the ball is nearly still. Awake places the camera at the hole and
 * records startX. While the static down flag is false, FixedUpdate keeps scheduling CamAfterStart,
 * which eases toward the ball and sets down within one unit. Any touch or click sets down and
 * cancels pending glides. CameraAtBall, invoked after each shot, clears down with no delay so the
 * glide restarts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraPaningZoom : MonoBehaviour
{

    private Vector2 ScreenSize;

    public Transform Target;
    public Vector3 OffSet, offSet2,OffSetStart,camSet;
    public static float startX;
    
    private Camera cam;
    
    public float PanSpeed = 20.0f;
    public float ZoomSpeedTouch = 0.1f;
    public float ZoomSpeedMouse = 0.5f;

    public float[] BoundsX = new float[] { -10f, 5f };
    public float[] BoundsZ = new float[] { -18f, -4f };
    public float[] BoundsY = new float[] { -18f, -4f };
    public float[] ZoomBounds = new float[] { 10f, 85f };

    private Vector3 lastPanPosition;
    private int panFingerId;
    public static bool down;
    public float SmoothSpeed = 0.125f;

    private bool wasZoomingLastFrame; // Touch mode only
    private Vector2[] lastZoomPositions; // Touch mode only
    private Vector3 m_MoveVelocity;
    public GameObject ObjectHole;
    private float m_ZoomSpeed;
    /// <summary>
    /// Delay before the first glide to the ball; CameraAtBall sets it to 0 for later glides.
    /// </summary>
    private float waitTime = 1.5f;
    public Vector2 minimumBoundary, maximumBoundary;

    public float endPoint;

    public bool IsTouchOnSlider;

    void Awake()
    {

        down = false;
        cam = GetComponent<Camera>();
        transform.position = ObjectHole.transform.position + OffSetStart;
        // Edge of the follow window: the camera tracks x only once the ball passes this point, and
        // BallHit updates it at each shot.
        startX = FindObjectOfType<BallControllerScript>().Ball.transform.position.x;
    }

    void Start()
    {
        ScreenSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        waitTime = 1.5f;
    }

    void Update()
    {
        if (Input.touchSupported && Application.platform != RuntimePlatform.WebGLPlayer)
        {
            HandleTouch();
        }
        else
        {
            HandleMouse();
        }
    }

    void HandleTouch()
    {
        if (IsTouchOnSlider = true)
        {
            switch (Input.touchCount)
            {

                case 1: // Panning
                    wasZoomingLastFrame = false;
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)
                    {

                        down = true;
                        lastPanPosition = touch.position;
                        // Panning follows only the finger that started it.
                        panFingerId = touch.fingerId;
                        CancelInvoke();
                    }
                    else if (touch.fingerId == panFingerId && touch.phase == TouchPhase.Moved)
                    {
                        // Touch panning is allowed only while the ball's horizontal speed is under
                        // 0.3.
                        if (Mathf.Abs(FindObjectOfType<BallControllerScript>().RB.velocity.x) < 0.3f)
                            PanCamera(touch.position);
                    }
                    break;

                case 2: // Zooming
                    Vector2[] newPositions = new Vector2[] { Input.GetTouch(0).position, Input.GetTouch(1).position };
                    if (!wasZoomingLastFrame)
                    {
                        // The first two-finger frame only stores positions, so zoom uses the
                        // change in finger spread between consecutive frames.
                        lastZoomPositions = newPositions;
                        wasZoomingLastFrame = true;
                    }
                    else
                    {
                        float newDistance = Vector2.Distance(newPositions[0], newPositions[1]);
                        float oldDistance = Vector2.Distance(lastZoomPositions[0], lastZoomPositions[1]);
                        float offset = newDistance - oldDistance;

                        // A positive offset (fingers moving apart) shrinks the orthographic size
                        // and zooms in, e.g. spreading by 20 px at ZoomSpeedTouch 0.1 cuts the
                        // size by 2.
                        ZoomCamera(offset, ZoomSpeedTouch);
                        lastZoomPositions = newPositions;
                    }
                    break;
                default:
                    wasZoomingLastFrame = false;
                    break;
            }
        }
    }

    void HandleMouse()
    {
        if (IsTouchOnSlider = true)
        {
            // On mouse down, capture it's position.
            // Otherwise, if the mouse is still down, pan the camera.
            if (Input.GetMouseButtonDown(0))
            {
                lastPanPosition = Input.mousePosition;
                down = true;
                CancelInvoke();

            }
            else if (Input.GetMouseButton(0))
            {
                // Mouse panning checks the full speed rather than only the horizontal speed
                // checked in touch mode.
                if (FindObjectOfType<BallControllerScript>().RB.velocity.magnitude < 0.3f)
                    PanCamera(Input.mousePosition);
            }

            // Check for scrolling to zoom the camera
            float scroll = Input.GetAxis("Mouse ScrollWheel");
            ZoomCamera(scroll, ZoomSpeedMouse);
        }
    }

    void PanCamera(Vector3 newPanPosition)
    {
        // Determine how much to move the camera
        Vector3 offset = cam.ScreenToViewportPoint(lastPanPosition - newPanPosition);
        // ScreenToViewportPoint turns the pixel drag into screen fractions. For a full-screen
        // camera, a 100 px drag on a 1000 px wide screen is 0.1, which moves 2 units at PanSpeed
        // 20. Last minus new makes the view follow the finger.
        Vector3 move = new Vector3(offset.x * PanSpeed, offset.y * PanSpeed, 0);

        // Perform the movement
        transform.Translate(move, Space.World);

        // Ensure the camera remains within bounds.
        Vector3 pos = transform.position;
        // Only x and y are clamped.
        pos.x = Mathf.Clamp(transform.position.x, BoundsX[0], BoundsX[1]);
        pos.y = Mathf.Clamp(transform.position.y, BoundsY[0], BoundsY[1]);

        transform.position = pos;

        // Cache the position
        lastPanPosition = newPanPosition;
    }

    void ZoomCamera(float offset, float speed)
    {
        if (offset == 0)
        {
            return;
        }

        // Size is clamped to ZoomBounds, 10 to 85 by default.
        cam.orthographicSize = Mathf.Clamp(cam.orthographicSize - (offset * speed), ZoomBounds[0], ZoomBounds[1]);
    }

    void FixedUpdate()
    {
        if (down == false)
        {
            // Runs every fixed step while down is false, queuing a glide each time until down is
            // set or CancelInvoke clears the queue.
            Invoke("CamAfterStart", waitTime);
        }

        //When ball hits backwards then camera looks forward
        if (FindObjectOfType<BallControllerScript>().RB.velocity.x < -0.01f)
        {
            Vector3 desiredPosition = Target.position + OffSet;
            // Eases SmoothSpeed times deltaTime of the remaining distance per step; at 0.125 with
            // a 0.02 s fixed step, that is 0.25%.
            Vector3 smoothPosition = Vector3.Lerp(transform.position, desiredPosition, SmoothSpeed * Time.deltaTime);

            // Leftward shots move x only while the ball is left of startX and inside BoundsX;
            // otherwise only y and z follow.
            if (FindObjectOfType<BallControllerScript>().Ball.transform.position.x < startX
                && FindObjectOfType<BallControllerScript>().Ball.transform.position.x > BoundsX[0])
            {
                transform.position = smoothPosition;
            }
            else
            {
                transform.position = new Vector3(transform.position.x, smoothPosition.y, smoothPosition.z);
            }
        }
            //When ball hits frwd camera goes back
        else if (FindObjectOfType<BallControllerScript>().RB.velocity.x > 0.01f)
        {
            Vector3 desiredPosition = Target.position + OffSet;
            Vector3 smoothPosition = Vector3.Lerp(transform.position, desiredPosition, SmoothSpeed * Time.deltaTime);

            // Rightward shots move x only once the ball is camSet.x past startX, before
            // BoundsX[1], and camSet.x short of endPoint.
            if (FindObjectOfType<BallControllerScript>().Ball.transform.position.x > (startX + camSet.x)
                && FindObjectOfType<BallControllerScript>().Ball.transform.position.x < BoundsX[1]
                && FindObjectOfType<BallControllerScript>().Ball.transform.position.x < endPoint - camSet.x)
            {
                transform.position = smoothPosition;
            }
            else
            {
                transform.position = new Vector3(transform.position.x, smoothPosition.y, smoothPosition.z);
            }
        }

    }

    private void CamAfterStart()
    {
        var targetPos = FindObjectOfType<BallControllerScript>().Ball.transform.position + offSet2;
        // Coming within one unit sets down, which stops FixedUpdate from queuing more glides; this
        // call still moves.
        if (Vector3.Distance(transform.position,targetPos) < 1f)
        {
            down = true;
        }
        transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref m_MoveVelocity, 0.3f);
        // Zoom eases toward size 9 without ZoomBounds, so it can settle below the lower bound.
        GetComponent<Camera>().orthographicSize = Mathf.SmoothDamp(GetComponent<Camera>().orthographicSize, 9, ref m_ZoomSpeed, 0.3f);
    }

    public void CameraAtBall()
    {
        GetComponent<CameraPaningZoom>().enabled = true;

        GetComponent<ZoomCam>().enabled = false;

        // Zero delay and down false make FixedUpdate glide back to the ball at once.
        waitTime = 0f;
        down = false;
    }

    public void fullViewButtonDown()
    {
        // Full view is available only while the ball is nearly still; ZoomCam takes over until the
        // button is released.
        if (FindObjectOfType<BallControllerScript>().RB.velocity.magnitude < 0.3f)
        {
            GetComponent<ZoomCam>().enabled = true;

            GetComponent<CameraPaningZoom>().enabled = false;
        }
    }

    public void fullViewButtonUp()
    {
        GetComponent<ZoomCam>().enabled = false;

        GetComponent<CameraPaningZoom>().enabled = true;
    }
}
