/*
 * Rotates the ball while the on-screen left or right buttons are held, and stops camera panning
 * while a slider is touched. Pointer down and up handlers set static flags, and Update turns Ball
 * one degree per frame for each flag, so holding both cancels out. The slider handlers disable
 * CameraPaningZoom on touch and re-enable it on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonScript : MonoBehaviour
{



    private Button yourButton;
    public GameObject Ball;
    public static bool IsRotateLeft, IsRotateRight;

    // Use this for initialization
    void Start()
    {

    }

    void TaskOnClick()
    {
        if (this.gameObject.name == "ButtonLeft")
        {

        }
    }

    void Update()
    {
        if (IsRotateLeft == true)
        {
            Ball.transform.Rotate(0f, 0f, 1f);
        }

        if (IsRotateRight == true)
        {
            Ball.transform.Rotate(0f, 0f, -1f);
        }


    }

    public void IsLeftDown()
    {
        IsRotateLeft = true;
    }
    public void IsLeftUp()
    {
        IsRotateLeft = false;
    }

    public void IsRightDown()
    {
        IsRotateRight = true;
    }
    public void IsRightUp()
    {
        IsRotateRight = false;
    }

    public void IsTouchOnSliderDown()
    {
        FindObjectOfType<CameraPaningZoom>().IsTouchOnSlider = false;
        FindObjectOfType<CameraPaningZoom>().enabled = false;
        Debug.Log("TouchDown");

    }
    public void IsTouchOnSliderUp()
    {
        FindObjectOfType<CameraPaningZoom>().IsTouchOnSlider = true;
        FindObjectOfType<CameraPaningZoom>().enabled = true;
        Debug.Log("TouchDown");
    }
}
