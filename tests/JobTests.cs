/*
 * Drives the game's scenes through text commands and checks what they leave behind in scene
 * objects, PlayerPrefs, Time and the captured console output. Each test loads a scene with
 * Engine.Load and feeds command strings to Game.Run through Play. It then asserts on objects
 * looked up fresh with FindObjectOfType. The constructor resets the process-wide state all tests
 * share, and console output is gathered in a per-test writer so tests can search it for sound, ad,
 * analytics and link lines. The asserts use scene 1 as the menu and scenes 2 and 3 as holes.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the start's scenes with its own commands, one test a job of ../shared/jobs.md.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Receives everything the game writes to the console during one test. Since xUnit builds a new
    /// instance per test, each test starts with an empty log.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Runs before every test. It resets statics shared by the whole process, which is why the
    /// assembly turns off parallel test runs: two tests would otherwise overwrite each other's
    /// console, prefs and time scale.
    /// </summary>
    public JobTests()
    {
        // Anything that resolves its config directory through XDG_CONFIG_HOME now uses a folder
        // under the temp path.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "minigolf-tests"));
        Console.SetOut(log);
        // Sound, consent and remove-ads state must survive an Engine.Load within one test, so
        // every test has to start from empty prefs.
        PlayerPrefs.DeleteAll();
        // Pause and the failed panel set the time scale to 0, and that value would otherwise carry
        // into the next test.
        Time.timeScale = 1;
        // The 800×480 screen is what the camera-size, drag and touch coordinates below are
        // measured against; 400,240 is its centre.
        Screen.width = 800;
        Screen.height = 480;
        // Mouse input is the default path. Only the touch test switches this on, and it does so
        // before loading.
        Input.touchSupported = false;
        Engine.quit = false;
        Game.Register();
    }

    /// <summary>
    /// Looked up on each access rather than cached, so after another Engine.Load, Restart or scene
    /// change it resolves to the current scene's object.
    /// </summary>
    static BallControllerScript Ball => Object.FindObjectOfType<BallControllerScript>();
    static CameraPaningZoom Pan => Object.FindObjectOfType<CameraPaningZoom>();

    /// <summary>
    /// Commands run strictly in order, and each wait advances the game before the next command. The
    /// string Game.Run returns is dropped here.
    /// </summary>
    static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Game.Run(command);
        }
    }

    /// <summary>
    /// A full shot: the first press shows the go image, and the second press half a second later
    /// fires.
    /// </summary>
    static void Shoot() => Play("call BallControllerScript.BallHit", "wait 0.5", "call BallControllerScript.BallHit");

    [Fact]
    public void Shot_SecondPressFiresAlongTheAimAndCountsTheStroke()
    {
        Engine.Load(2);
        Play("call BallControllerScript.BallHit");
        Assert.True(Ball.goImage.gameObject.activeSelf);
        // The launch lags the second press, so the velocity is still 0 right after it and only
        // reaches 9–10.4 after 0.6 s more.
        Play("wait 0.5", "call BallControllerScript.BallHit");
        Assert.Equal(0, Ball.RB.velocity.x);
        Play("wait 0.6");
        Assert.InRange(Ball.RB.velocity.x, 9f, 10.4f);
        Assert.Equal(0, Ball.RB.velocity.y, 3);
        // From the default three strokes, one shot leaves Strokes 2 and Score 300.
        Assert.Equal("Score: 300", Ball.scoreTxt.text);
        Assert.Equal("Strokes: 2", Ball.chanceTxt.text);
    }

    [Fact]
    public void Shot_PressWhileTheBallRollsIsIgnored()
    {
        Engine.Load(2);
        Play("key UpArrow 0.2");
        Shoot();
        // At 0.7 s after the shot the ball is still rolling, so both presses are ignored: the
        // stroke count stays 2 and the go image stays hidden.
        Play("wait 0.7", "call BallControllerScript.BallHit", "call BallControllerScript.BallHit");
        Assert.Equal("Strokes: 2", Ball.chanceTxt.text);
        Assert.False(Ball.goImage.gameObject.activeSelf);
        // Rolling slowly the button works again, but once a shot turns input off a second adds no launch.
        Play("wait 4.8", "call BallControllerScript.BallHit", "wait 0.1", "call BallControllerScript.BallHit");
        // Of the four presses spread over 0.3 s, only one launch may happen, so 0.45 s later the
        // velocity must already be falling.
        Play("wait 0.1", "call BallControllerScript.BallHit", "wait 0.1", "call BallControllerScript.BallHit", "wait 0.45");
        float launched = Ball.RB.velocity.x;
        Play("wait 0.2");
        Assert.True(Ball.RB.velocity.x < launched);
    }

    [Fact]
    public void Score_StrokesCostNothingWhileChanceIsAtLeast30()
    {
        Engine.Load(2);
        // At chance 30 a shot still drops Strokes to 29, but the score stays at 400, compared with
        // 300 from the default chance.
        Ball.chance = 30;
        Shoot();
        Assert.Equal("Score: 400", Ball.scoreTxt.text);
        Assert.Equal("Strokes: 29", Ball.chanceTxt.text);
    }

    [Fact]
    public void Aim_KeysAndRotateButtonsTurnTheBallAndFlipThePlayer()
    {
        Engine.Load(2);
        SpriteRenderer player = Ball.Player.GetComponent<SpriteRenderer>();
        Play("key UpArrow 0.2");
        // 0.2 s of UpArrow turns the aim to 10 degrees.
        Assert.Equal(10, Ball.transform.eulerAngles.z, 3);
        Play("call ButtonScript.IsLeftDown", "wait 1.8", "call ButtonScript.IsLeftUp");
        Assert.Equal(101, Ball.transform.eulerAngles.z, 3);
        // The sprite is expected flipped with the aim at 101 degrees and unflipped again at 70.
        Assert.True(player.flipX);
        Play("call ButtonScript.IsRightDown", "wait 0.4", "call ButtonScript.IsRightUp", "key DownArrow 0.2");
        Assert.Equal(70, Ball.transform.eulerAngles.z, 3);
        Assert.False(player.flipX);
    }

    [Fact]
    public void Rest_ArrowPlayerAndSwingFollowTheBall()
    {
        Engine.Load(2);
        Animator swing = Ball.Player.GetComponent<Animator>();
        Play("key UpArrow 0.2");
        Shoot();
        Play("wait 0.08");
        // Shortly after the launch the swing parameter reads 0. Once the ball rests it reads 1
        // again.
        Assert.Equal(0, swing.GetInteger("PlayerHitAnimation"));
        Play("wait 1");
        Assert.False(Ball.Arrow.activeSelf);
        Play("wait 8");
        Vector3 ball = Ball.transform.position;
        Assert.True(ball.x > 9);
        Assert.True(Ball.Arrow.activeSelf);
        Assert.Equal(ball.x, Ball.Player.transform.position.x);
        // At rest the player stands at the ball's x and 0.84 above it, the same offset the water
        // test sees at the start point.
        Assert.Equal(ball.y + 0.84f, Ball.Player.transform.position.y, 3);
        Assert.Equal(1, swing.GetInteger("PlayerHitAnimation"));
    }

    [Fact]
    public void OutOfStrokes_FailedPanelStopsTimeAndShowsAnInterstitial()
    {
        Engine.Load(2);
        // With no strokes left the failed panel waits: it is still hidden at 2.4 s and shown by
        // 2.6 s.
        Ball.chance = 0;
        Play("wait 2.4");
        Assert.False(Ball.PanelFailed.activeSelf);
        Play("wait 0.2");
        Assert.True(Ball.PanelFailed.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Ads: ShowInterstitial", log.ToString());
    }

    [Fact]
    public void OutOfStrokes_NoFailOnceTheLevelIsComplete()
    {
        Engine.Load(2);
        // The last stroke sinks the ball, and completing the hole must win over running out, so
        // time keeps running.
        Ball.chance = 1;
        Shoot();
        Play("wait 12");
        Assert.True(Object.FindObjectOfType<GameControllerScript>().HoleCompletePanel.activeSelf);
        Assert.False(Ball.PanelFailed.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Hole_BallInTheCupCompletesTheLevelAndUnlocksTheNext()
    {
        Engine.Load(2);
        GameControllerScript hole = Object.FindObjectOfType<GameControllerScript>();
        Shoot();
        Play("wait 4");
        Assert.Contains("sound: Hole plays", log.ToString());
        Assert.True(hole.HoleCompletePanel.activeSelf);
        Assert.True(hole.HoleCompleteParticleSys.activeSelf);
        // Completing the hole loaded as scene 2 stores 1 under the key Level3.
        Assert.Equal(1, PlayerPrefs.GetInt("Level3"));
        Assert.Equal("Total Score: 300", Ball.ScoreAtCompleted.text);
        Assert.Equal("Total Strokes: 1", Ball.TotalStrokes.text);
    }

    [Fact]
    public void Water_StopsTheBallThenPutsItBackAtThePlayer()
    {
        Engine.Load(2);
        GameObject panel = Object.FindObjectOfType<WaterEffectScript>().WaterHitPanel;
        // Holding UpArrow 0.9 s aims high enough to reach water. The ball is held still under the
        // panel, then returned to x 0 with the camera back on it.
        Play("key UpArrow 0.9");
        Shoot();
        Play("wait 1.5");
        Assert.True(panel.activeSelf);
        Assert.Equal(0, Ball.RB.velocity.magnitude);
        Play("wait 2");
        Assert.False(panel.activeSelf);
        Assert.Equal(0.84f, Ball.transform.position.y, 3);
        Assert.Equal(0, Ball.transform.position.x, 3);
        Assert.True(Ball.Arrow.activeSelf);
        Assert.Equal(0.84f, Camera.main.transform.position.y, 3);
    }

    [Fact]
    public void Sand_StopsTheBallDead()
    {
        Engine.Load(2);
        // Aiming down for 0.9 s sends the ball into sand, where it should stop between x 2.5 and
        // 3.5.
        Play("key DownArrow 0.9");
        Shoot();
        Play("wait 1.5");
        Assert.Equal(0, Ball.RB.velocity.magnitude);
        Assert.InRange(Ball.transform.position.x, 2.5f, 3.5f);
    }

    [Fact]
    public void EnvironmentObject_PlaysItsSoundWhenTheBallPasses()
    {
        Engine.Load(2);
        Shoot();
        Assert.DoesNotContain("sound: Windmill plays", log.ToString());
        Play("wait 1.2");
        Assert.Contains("sound: Windmill plays", log.ToString());
    }

    [Fact]
    public void Camera_StartsAtTheHoleEasesToTheBallAndFollowsTheShot()
    {
        Engine.Load(2);
        // Right after loading, the camera sits at the hole at x 10. Four seconds later it has
        // eased to the ball at x 0 with size 9.
        Assert.Equal(10, Camera.main.transform.position.x);
        Play("wait 4");
        Assert.Equal(0, Camera.main.transform.position.x, 1);
        Assert.Equal(9, Camera.main.orthographicSize, 1);
        Shoot();
        Play("wait 1");
        Assert.InRange(Camera.main.transform.position.x, 1, Ball.transform.position.x);
    }

    [Fact]
    public void Mouse_DragPansAndScrollZoomsWithinTheBounds()
    {
        Engine.Load(2);
        // Dragging from the screen centre to the corner moves the camera from x 10 to 12 and sets
        // y to 6.
        Play("drag 400 240 0 0");
        Assert.Equal(12, Camera.main.transform.position.x);
        Assert.Equal(6, Camera.main.transform.position.y);
        // Scrolling in by 20 and out by 40 is expected to land on sizes 3 and 12, the ends of the
        // allowed zoom.
        Play("scroll 20");
        Assert.Equal(3, Camera.main.orthographicSize);
        Play("scroll -40");
        Assert.Equal(12, Camera.main.orthographicSize);
    }

    [Fact]
    public void CameraControls_RefusedWhileTheBallRolls()
    {
        Engine.Load(2);
        Shoot();
        // Both the drag and the full-view press come while the ball rolls, so the camera's y stays
        // near the ball and the zoom camera stays off.
        Play("wait 0.7", "drag 400 240 0 0", "call CameraPaningZoom.fullViewButtonDown");
        Assert.InRange(Camera.main.transform.position.y, -1, 1);
        Assert.False(Camera.main.GetComponent<ZoomCam>().enabled);
    }

    [Fact]
    public void Touch_OneFingerPansTwoFingersPinchZoom()
    {
        Input.touchSupported = true;
        Engine.Load(2);
        // A one-finger move of 80 pixels to the right moves the camera from x 10 to 8.
        Play("touch 320 240 400 240");
        Assert.Equal(8, Camera.main.transform.position.x, 3);
        Play("pinch 110 100");
        Assert.Equal(4.2f, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void Slider_TurnsCameraPanningOffAndOn()
    {
        Engine.Load(2);
        // Pressing the slider disables panning, so the drag leaves the camera at x 10.
        Play("call ButtonScript.IsTouchOnSliderDown", "drag 400 240 0 0");
        Assert.False(Pan.enabled);
        Assert.Equal(10, Camera.main.transform.position.x);
        Play("call ButtonScript.IsTouchOnSliderUp");
        Assert.True(Pan.enabled);
    }

    [Fact]
    public void FullView_ZoomCamFramesBallAndHoleUntilReleased()
    {
        Engine.Load(2);
        Play("call CameraPaningZoom.fullViewButtonDown");
        Assert.True(Camera.main.GetComponent<ZoomCam>().enabled);
        Assert.False(Pan.enabled);
        // With the ball at x 0 and the hole at x 10, full view centres the camera at x 5 with size
        // 4.
        Assert.Equal(5, Camera.main.transform.position.x, 3);
        Assert.Equal(4, Camera.main.orthographicSize, 3);
        Play("call CameraPaningZoom.fullViewButtonUp");
        Assert.False(Camera.main.GetComponent<ZoomCam>().enabled);
        Assert.True(Pan.enabled);
    }

    [Fact]
    public void PositionCamera_SizeFitsWideAndNarrowScreens()
    {
        Engine.Load(2);
        // Width times size stays the same across both screens: 800 × 3.2 = 640 × 4 = 2560.
        Assert.Equal(3.2f, Camera.main.orthographicSize, 3);
        Screen.width = 640;
        Engine.Load(2);
        Assert.Equal(4f, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void Sound_OffPausesTheListenerAndIsRememberedAtTheNextStart()
    {
        Engine.Load(1);
        Play("call SoundController.SoundOff");
        Assert.True(AudioListener.pause);
        // The reload must pick up the stored sound-off choice and show the matching button.
        Engine.Load(1);
        SoundController sound = Object.FindObjectOfType<SoundController>();
        Assert.True(AudioListener.pause);
        Assert.True(sound.SoundOffButton.activeSelf);
        Assert.False(sound.SoundOnButton.activeSelf);
        Play("call SoundController.SoundOn");
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void Consent_PopupUntilAnsweredThenStaysHidden()
    {
        Engine.Load(1);
        GameObject popup = Object.FindObjectOfType<ButtonController>().GDPRPopUp;
        Assert.True(popup.activeSelf);
        Play("call ButtonController.okButton");
        Assert.False(popup.activeSelf);
        Assert.Contains("Ads: Initialize", log.ToString());
        // After an answer, a fresh menu load must not show the popup again.
        Engine.Load(1);
        Assert.False(Object.FindObjectOfType<ButtonController>().GDPRPopUp.activeSelf);
    }

    [Fact]
    public void Consent_PrivacyButtonOpensThePolicyAndStoresTheAnswer()
    {
        Engine.Load(1);
        // The privacy button counts as an answer too: it opens the policy link, starts ads and
        // hides the popup on the next load.
        Play("call ButtonController.PrivacyButton");
        Assert.Contains("open url: https://www.golfstudio.example/privacy-policy", log.ToString());
        Assert.Contains("Ads: Initialize", log.ToString());
        Engine.Load(1);
        Assert.False(Object.FindObjectOfType<ButtonController>().GDPRPopUp.activeSelf);
    }

    [Fact]
    public void Buttons_PauseRestartScenesLinksShopQuitAndListener()
    {
        Engine.Load(2);
        AudioListener listener = Object.FindObjectOfType<AudioListener>();
        // The listener starts disabled and is enabled within the first second.
        Assert.False(listener.enabled);
        Play("wait 1");
        Assert.True(listener.enabled);
        Play("call ButtonController.Pause");
        Assert.Equal(0, Time.timeScale);
        Play("call ButtonController.Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Flurry: OnEndSession", log.ToString());
        Assert.Contains("Flurry: OnStartSession", log.ToString());
        Shoot();
        Play("call ButtonController.Restart");
        // Restart reloads the hole, so the stroke count is back at 3 after a shot.
        Assert.Equal("Strokes: 3", Ball.chanceTxt.text);
        Play("call ButtonController.NextHole Hole2");
        // NextHole with Hole2 loads scene 3, and ChangeScene Menu later loads scene 1.
        Assert.Equal(3, Application.loadedLevel);
        Play("call ButtonController.ShowIAPShop true");
        Assert.Equal(1, Object.FindObjectOfType<ButtonController>().IAPShop.transform.localScale.x);
        Play("call ButtonController.ShowIAPShop false");
        Assert.Equal(0, Object.FindObjectOfType<ButtonController>().IAPShop.transform.localScale.x);
        Play("call ButtonController.MoreGames", "call ButtonController.RateUs", "call ButtonController.ChangeScene Menu");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains("open url: https://play.google.com/store/apps/developer?id=Example+Studio", log.ToString());
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.examplestudio.minigolf_gp", log.ToString());
        Play("call ButtonController.QuitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void HomeScreen_ChartboostInterstitialOnlyInTheMenu()
    {
        Engine.Load(2);
        Assert.DoesNotContain("Chartboost", log.ToString());
        Engine.Load(1);
        Assert.Contains("Chartboost: showInterstitial HomeScreen", log.ToString());
    }

    [Fact]
    public void Ads_FlurrySessionBannerAndInterstitialClosed()
    {
        Engine.Load(1);
        Play("call ButtonController.okButton", "call ButtonController.ChangeScene Hole1", "call AdController.showInterstitial");
        Assert.Contains("Flurry: StartSession ios-api-key android-api-key", log.ToString());
        Assert.Contains("Ads: ShowBanner BOTTOM SmartBanner", log.ToString());
        // The closed line must come right after the show line. Environment.NewLine matches the
        // separator Console line writes use.
        Assert.Contains("Ads: ShowInterstitial" + Environment.NewLine + "Interstitial closed -> Resume Game", log.ToString());
    }

    [Fact]
    public void RemoveAds_TurnsOffBannerInterstitialAndHomeScreenAd()
    {
        // The flag is set before the first load, so no banner, interstitial or home-screen ad line
        // may appear at all.
        PlayerPrefs.SetInt("RemoveAds", 1);
        Engine.Load(1);
        Play("call ButtonController.okButton", "call ButtonController.ChangeScene Hole1", "call AdController.showInterstitial");
        Assert.DoesNotContain("Chartboost", log.ToString());
        Assert.DoesNotContain("ShowBanner", log.ToString());
        Assert.DoesNotContain("ShowInterstitial", log.ToString());
    }

    [Fact]
    public void RemoveAds_PurchaseHidesAdsAndTheShopForGood()
    {
        Engine.Load(1);
        // Through the command route the purchase is refused with a "not paid" reply and the flag
        // stays 0. Calling the component method directly grants it.
        Assert.StartsWith("not paid", Game.Run("call IAPHelper.OnRemoveAds"));
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        Play("call ButtonController.ShowIAPShop true");
        Object.FindObjectOfType<IAPHelper>().OnRemoveAds();
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Contains("Ads: HideBanner", log.ToString());
        Assert.Equal(0, Object.FindObjectOfType<IAPHelper>().IAPShop.transform.localScale.x);
        Engine.Load(1);
        // After a reload the shop button stays non-interactable, so the purchase persists.
        Assert.False(Object.FindObjectOfType<IAPHelper>().IAPButton.GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void LevelAnalytics_HoleStartIsLoggedToFirebaseAndFlurry()
    {
        // Loading scene 3 logs the Level_2 event to both analytics services.
        Engine.Load(3);
        Assert.Contains("Firebase: LogEvent Level_2", log.ToString());
        Assert.Contains("Flurry: LogEvent Level_2", log.ToString());
    }
}
