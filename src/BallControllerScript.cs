/*
 * Drives a two-press golf shot and tracks the ball's state each frame. The first BallHit press
 * starts a force meter that forceBar swings between 0 and 1. The second press fires the shot: once
 * isSelect is true again, the next Update latches the meter value into Force, and ChangeBallAngle
 * applies it 0.6 s later along this object's facing. Update also flips the player to face the aim.
 * It treats a slow ball as at rest, re-showing the arrow and moving the player to the ball. With
 * no shots left, it schedules CheckFailed to show the fail panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
using Analytics;

public class BallControllerScript : MonoBehaviour {


    public float Velocity;
    public GameObject Ball;
    public GameObject Arrow;
    public Rigidbody2D RB;
    public Button HitButton;

    public GameObject Player;
    public Image forceImage;
    public bool IsBallMoving;
    public bool IsWaterHit = false;
    public float speed;
    public Animator playerAnimation;
    public Image goImage, startImage;
    public GameObject BallHitSound;

    private bool IsKeyboard = true;
    public bool IsInputEnabled = true;

    public GameObject PanelFailed;
    public Text scoreTxt,chanceTxt;
    public Text ScoreAtCompleted, TotalStrokes;
    public int chance;
    private int strokes;

    private AdController ads;

    // Use this for initialization
    void Start()
    {
        ads = FindObjectOfType<AdController>();

        RB = FindObjectOfType<Rigidbody2D>();
        // Resets the time scale because CheckFailed and the pause button set it to 0, and
        // Time.timeScale carries over into a reloaded scene.
        Time.timeScale = 1;
        setField();

        // Event names use build index minus one, e.g. build index 2 logs Level_1.
        FirebaseAnalytics.LogEvent("Level_" + (Application.loadedLevel - 1));
        Flurry.Instance.LogEvent("Level_" + (Application.loadedLevel - 1));
    }

    // Update is called once per frame
    void Update() {

        forceBar();


        // -90 - 270 = looking left
        //When y >270 with < 360 or y< 90 on other side
        if (Ball.transform.eulerAngles.z > 89 && Ball.transform.eulerAngles.z <= 269)
        {
            // Euler z lies in 0 to 360; aim between 89 and 269 degrees points left, so the sprite
            // flips. Angles just above 269 and below 270, or above 359, match neither branch and
            // keep the previous flip.
            Player.GetComponent<SpriteRenderer>().flipX = true;
        }
        else if ((Ball.transform.eulerAngles.z >= 270 && Ball.transform.eulerAngles.z <= 359) || (Ball.transform.eulerAngles.z >= 0 && Ball.transform.eulerAngles.z <= 90))
        {
            Player.GetComponent<SpriteRenderer>().flipX = false;
        }
        if (IsKeyboard = true)
        {
            if (Input.GetKey(KeyCode.UpArrow))
            {
                // Arrow keys turn this object one degree per frame, so the turn rate depends on
                // frame rate.
                transform.Rotate(0f, 0f, 1f);
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                transform.Rotate(0f, 0f, -1f);
            }
        }

        // With no shots left and the ball slow, CheckFailed is scheduled 2.5 s out; it re-checks
        // the speed then, so a ball still rolling does not fail.
        if (chance < 1 && PanelFailed.activeSelf == false)
        {
            if (RB.velocity.x <= Mathf.Epsilon + 0.1f && FindObjectOfType<GameControllerScript>().LevelComplete == false)
            {
                Invoke("CheckFailed", 2.5f);
            }
            
        }

        // isHit re-arms BallHit once horizontal speed is inside plus or minus 0.1 but not exactly
        // zero.
        if (RB.velocity.x < 0.1 && RB.velocity.x > 0f)
        {
            isHit = true;
        }
        else if (RB.velocity.x > -0.1 && RB.velocity.x < 0f)
        {
            isHit = true;
        }

        // The chain classifies the ball by horizontal velocity: moving left, at rest (up to about
        // 0.01, which includes slow leftward motion when IsBallMoving is false), moving right, or
        // stopped after the hole is complete.
        if (RB.velocity.x < -0.1f && FindObjectOfType<GameControllerScript>().LevelComplete == false && IsBallMoving == true)
        {

                Arrow.SetActive(false);
        }

        else if (RB.velocity.x <= Mathf.Epsilon + 0.01f && FindObjectOfType<GameControllerScript>().LevelComplete == false && IsWaterHit == false)
        {
            // The at-rest branch runs every frame while the ball is still. It resets the swing
            // animation, records the rest point through BallSpeedCheck, stands the player 0.84
            // units above it and re-enables shooting. IsWaterHit skips it while WaterEffectScript
            // returns the ball.
            IsBallMoving = true;
            FindObjectOfType<PlayerController>().anim.SetInteger("PlayerHitAnimation", 1);
            Arrow.SetActive(true);
            FindObjectOfType<BallSpeedCheck>().ballspeed();
            Player.transform.position = new Vector3(BallSpeedCheck.Saveposition.position.x,BallSpeedCheck.Saveposition.position.y + 0.84f, BallSpeedCheck.Saveposition.position.z);

            IsInputEnabled = true;
        }

        else if (RB.velocity.x > 0.01f && FindObjectOfType<GameControllerScript>().LevelComplete == false && IsBallMoving == true)
        {
            Arrow.SetActive(false);
        }
        else if (RB.velocity.x <= Mathf.Epsilon + 0.1f && FindObjectOfType<GameControllerScript>().LevelComplete == true)
        {
            Arrow.SetActive(false);
        }

        LevelCompleteSetField();
    }

    public void CheckFailed()
    {
        // Fails only if horizontal speed is still between about -0.01 and 0.1 after the delay and
        // the hole is not complete; a time scale of 0 also stops physics behind the panel.
        if (RB.velocity.x <= Mathf.Epsilon + 0.1f)
        {
            if (RB.velocity.x >= Mathf.Epsilon - 0.01f && FindObjectOfType<GameControllerScript>().LevelComplete == false)
            {
                PanelFailed.SetActive(true);
                Time.timeScale = 0;
                ads.showInterstitial();
            }
        }
    }

    /// <summary>
    /// Static, so the last latched force is shared by every instance and carries over into a
    /// reloaded scene.
    /// </summary>
    private static float Force = 0;
    public int score = 400;
    //isHit bool value has been used to prevent multiple clicks 
    public bool isHit = true;
    /// <summary>
    /// True while waiting for the first press; false while the force meter is running.
    /// </summary>
    private bool isSelect = true;


    public void BallHit()
    {
        if (isHit)
        {
           // Second press: fire the shot.
           if (isSelect == false)
            {
                FindObjectOfType<CameraPaningZoom>().Invoke("CameraAtBall", 0.1f);
                FindObjectOfType<PlayerController>().Invoke("PlayerAnimControl", 0.1f);
                // Input stays disabled from a shot until the ball is at rest again.
                if (IsInputEnabled == true)
                {
                    Arrow.SetActive(false);
                    // The delay lets Update run forceBar with isSelect true, so Force is latched
                    // before ChangeBallAngle reads it.
                    Invoke("ChangeBallAngle", 0.6f);
                    IsInputEnabled = false;
                }

                playerAnimation.Play("PlayerHitAnimation");

                isHit = false;
                CameraPaningZoom.startX = FindObjectOfType<BallControllerScript>().Ball.transform.position.x;
                forceImage.fillAmount = 0f;
                startImage.gameObject.SetActive(true);
                goImage.gameObject.SetActive(false);
                BallHitSound.SetActive(true);

                strokes = strokes + 1;
                decreaseScore();

                setField();
            }
              

            else
            {
                // First press: restart the meter from zero and swap the start image for the go
                // image.
                mforce = 0;   
                startImage.gameObject.SetActive(false);
                goImage.gameObject.SetActive(true);
                BallHitSound.SetActive(false);
            }
            isSelect = !isSelect;
        }
    }

    

    private void decreaseScore()
    {
        // The check uses the count before this shot's decrement, e.g. chance 3 and score 400
        // become chance 2 and score 300.
        if (chance < 30)
        {
            score = score - 100;
        }

        chance = chance - 1;
    }

    void setField()
    {
        scoreTxt.text = "Score: " + score;
        // Shows remaining shots (chance) under the Strokes label; the count of shots played
        // appears only through LevelCompleteSetField.
        chanceTxt.text = "Strokes: " + chance;
    }

    public void ChangeBallAngle()
    {
        IsBallMoving = true;
        // Launch velocity is Velocity times Force along the aim, e.g. Velocity 5 and a meter at
        // 0.5 (Force 2) give speed 10.
        RB.velocity = Velocity * transform.right * Force;
        Arrow.SetActive(false);

        if (RB.velocity.x <= Mathf.Epsilon + 0.1f && FindObjectOfType<GameControllerScript>().LevelComplete == false)
        {
            RB.velocity = Velocity * transform.right * Force;
            Debug.Log("BallHitAgain");
        }

    }

    public void LevelCompleteSetField()
    {
        ScoreAtCompleted.text = "Total Score: " + score;
        TotalStrokes.text = "Total Strokes: " + strokes;
    }

    float mforce;
    bool isFill;
    void forceBar()
    {
        if (isSelect == false)
        {

            // The meter ping-pongs at speed units per second, rising until it passes 1 and falling
            // until it drops below 0. The overshooting frame is not drawn, so mforce can end up to
            // one step outside 0 to 1.
            if (isFill == false)
            {
                mforce += (Time.deltaTime * speed);
               if (mforce <= 1f)
                {
                    forceImage.fillAmount = mforce;
                }
                else
                {
                    isFill = true;
                }
            }

            else if (isFill == true)
            {
                mforce -= (Time.deltaTime * speed);
                if (mforce >= 0)
                {
                    forceImage.fillAmount = mforce;
                }
                else
                {
                    isFill = false;
                }
            }
        }
        else
        {
            // Between presses the meter value is latched as Force, at mforce times 4, so a full
            // bar gives 4.
            Force = mforce * 4;
        }
    }
}
