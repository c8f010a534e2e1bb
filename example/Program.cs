// The start: builds the game's scenes in code with the fields a Unity scene would hold, runs the
// engine stand-in and reads one command a line (README.md lists them).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Numbers in commands are parsed, and the numbers in Status are formatted, with a dot as the
    /// decimal point whatever the machine's culture.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>
    /// Scene indexes are the keys that Engine.Load and Application.LoadLevel use. Status shows a
    /// hole as its index minus one, so scene 2 reads Hole1 and scene 3 reads Hole2. Each hole
    /// builder gets the hole's x and the value for BallControllerScript.chance.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(1, "Menu", () => Common());
        Engine.AddScene(2, "Hole1", () => Hole(10, 3));
        Engine.AddScene(3, "Hole2", () => Hole(12, 5));
    }

    public static void Main(string[] args)
    {
        Input.touchSupported = args.Contains("--touch");
        int screen = Array.IndexOf(args, "--screen");
        if (screen >= 0)
        {
            string[] size = args[screen + 1].Split('x');
            Screen.width = int.Parse(size[0]);
            Screen.height = int.Parse(size[1]);
        }
        Register();
        Engine.Load(1);
        Console.WriteLine(Status());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                // A failing command is printed as an error line and the loop goes on. This covers
                // a bad number, a missing word, or an exception thrown inside a script, which the
                // reflective calls pass through unwrapped so its own message shows.
                Console.WriteLine(Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Runs one command and answers with the status line, or with why nothing was run.
    /// </summary>
    public static string Run(string line)
    {
        // Empty entries are dropped so that repeated spaces don't shift word positions. An empty
        // line gives no words, so FirstOrDefault gives null and the default case answers.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float At(int i) => float.Parse(word[i], Invariant);
        switch (word.FirstOrDefault())
        {
            case "wait":
                // Engine.Run rounds to whole 0.02-second frames, with at least one: "wait 1" runs
                // 50 frames and "wait 0.001" runs one.
                Engine.Run(At(1));
                break;
            case "key":
                // The key stays held for the given time, then every key is released: "key UpArrow
                // 0.5" holds Up for 25 frames. Enum.Parse is case-sensitive, so the name must
                // match a KeyCode member exactly.
                Input.keys.Add(Enum.Parse<KeyCode>(word[1]));
                Engine.Run(At(2));
                Input.keys.Clear();
                break;
            case "call":
                string refused = Call(word[1], word.ElementAtOrDefault(2));
                if (refused != null)
                {
                    return refused;
                }
                break;
            case "drag":
                // This takes two frames. The first presses at the start point with both mouseDown
                // and mouseHeld true. The second keeps the button held, but not newly down, at the
                // end point. The release comes after that, with no frame of its own.
                Input.mouseDown = Input.mouseHeld = true;
                Input.mousePosition = new Vector3(At(1), At(2), 0);
                Engine.Frame();
                Input.mouseDown = false;
                Input.mousePosition = new Vector3(At(3), At(4), 0);
                Engine.Frame();
                Input.mouseHeld = false;
                break;
            case "scroll":
                Input.scroll = At(1);
                Engine.Frame();
                Input.scroll = 0;
                break;
            case "touch":
                // One finger begins at the first point and moves to the second in the next frame.
                // No Ended phase is ever sent, because Frame empties the touches after each frame.
                Frame(Finger(0, At(1), At(2), TouchPhase.Began));
                Frame(Finger(0, At(3), At(4), TouchPhase.Moved));
                break;
            case "pinch":
                // This takes two frames with two fingers on the screen's middle row, centred on
                // its middle: Began in the first frame, Moved in the second, spread apart by word
                // 1 and then word 2 pixels. On the default 800x480 screen, "pinch 100 300" puts
                // them at x 350 and 450, then at 250 and 550, both at y 240.
                for (int i = 1; i <= 2; i++)
                {
                    TouchPhase phase = i == 1 ? TouchPhase.Began : TouchPhase.Moved;
                    Frame(Finger(0, (Screen.width - At(i)) / 2, Screen.height / 2, phase), Finger(1, (Screen.width + At(i)) / 2, Screen.height / 2, phase));
                }
                break;
            default:
                return "unknown command: " + line;
        }
        return Status();
    }

    static Touch Finger(int id, float x, float y, TouchPhase phase) => new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };

    static void Frame(params Touch[] touches)
    {
        Input.touches = touches.ToList();
        Engine.Frame();
        Input.touches.Clear();
    }

    /// <summary>
    /// A UI event: a public handler of the first object of that type, in the frame that follows.
    /// </summary>
    static string Call(string handler, string argument)
    {
        if (handler == "IAPHelper.OnRemoveAds")
        {
            return "not paid: only the store's purchase-complete event calls IAPHelper.OnRemoveAds, and there is no store here";
        }
        // The handler must read Type.Method. The type is looked up by bare name in the assembly
        // that holds BallControllerScript, so only a type in the global namespace can be found.
        string[] part = handler.Split('.');
        Type type = typeof(BallControllerScript).Assembly.GetType(part[0]);
        Object target = type == null ? null : Engine.Find(type);
        MethodInfo method = target?.GetType().GetMethod(part.Last());
        // A name with no dot, or with more than one, is refused here even if a type and method
        // were found. With no dot, part[0] and part.Last() are the same word.
        if (part.Length != 2 || method == null)
        {
            return "no handler " + handler + " in this scene";
        }
        // Every parameter gets the same argument, converted to its type with the invariant
        // culture, so "call Type.Method 0.5" passes 0.5 to a float parameter. A method without
        // parameters ignores the argument. A missing argument for a value-type parameter throws in
        // the conversion, and Main reports it.
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, Invariant)).ToArray(), null);
        // One frame runs after the call so that its effects show in the status, including a scene
        // load the handler asked for, which Frame carries out at its end.
        Engine.Frame();
        return null;
    }

    public static string Status()
    {
        BallControllerScript control = Object.FindObjectOfType<BallControllerScript>();
        ButtonController buttons = Object.FindObjectOfType<ButtonController>();
        if (!control)
        {
            // The shop counts as open once its x scale is above zero; Common builds it at scale 0,
            // so it starts hidden.
            return "Menu | consent popup " + On(buttons.GDPRPopUp) + " | sound " + (Object.FindObjectOfType<SoundController>().SoundOnButton.activeSelf ? "on" : "off")
                + " button, listener " + (AudioListener.pause ? "paused" : "playing") + " | shop " + (buttons.IAPShop.transform.localScale.x > 0 ? "open" : "hidden")
                + ", remove-ads button " + (Object.FindObjectOfType<IAPHelper>().IAPButton.GetComponent<Button>().interactable ? "on" : "off");
        }
        Transform ball = control.Ball.transform, player = control.Player.transform;
        Camera camera = Camera.main;
        string cameraScript = camera.GetComponent<ZoomCam>().enabled ? "ZoomCam" : camera.GetComponent<CameraPaningZoom>().enabled ? "CameraPaningZoom" : "no camera script";
        // The hole number is the scene index minus one, so scene 3 shows Hole2. Vectors print as
        // (x, y) with two decimals through Vector2's ToString, and the invariant culture keeps a
        // dot in every number.
        return string.Create(Invariant, $"Hole{Application.loadedLevel - 1} | ball {ball.position} v {ball.GetComponent<Rigidbody2D>().velocity} aim {ball.eulerAngles.z:F0}"
            + $" | arrow {On(control.Arrow)} | player {player.position} flip {player.GetComponent<SpriteRenderer>().flipX} anim {player.GetComponent<Animator>().GetInteger("PlayerHitAnimation")}"
            + $" | meter {control.forceImage.fillAmount:F2} {(control.goImage.gameObject.activeSelf ? "go" : "start")} | {control.scoreTxt.text} | {control.chanceTxt.text}"
            + $" | {control.ScoreAtCompleted.text} | {control.TotalStrokes.text} | camera {camera.transform.position} size {camera.orthographicSize:F2} {cameraScript}"
            + $" | failed {On(control.PanelFailed)} water {On(Object.FindObjectOfType<WaterEffectScript>().WaterHitPanel)}"
            + $" complete {On(Object.FindObjectOfType<GameControllerScript>().HoleCompletePanel)} | time {Time.timeScale}");
    }

    static string On(GameObject o) => o.activeSelf ? "on" : "off";

    static GameObject New(string name, float x = 0, float y = 0, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    static Text Label(string name) => New(name).AddComponent<Text>();

    static Image Picture(string name, bool active = true) => New(name, 0, 0, active).AddComponent<Image>();

    /// <summary>
    /// A course object with its trigger box and sound.
    /// </summary>
    static T Box<T>(string name, float x, float y, float width, float height) where T : Component, new()
    {
        GameObject o = New(name, x, y);
        o.AddComponent<Collider2D>().size = new Vector2(width, height);
        o.AddComponent<AudioSource>();
        return o.AddComponent<T>();
    }

    /// <summary>
    /// What every scene holds: the main camera with its listener off, and the UI controllers with
    /// their panels and buttons. Returns the camera.
    /// </summary>
    static GameObject Common()
    {
        // The camera object is made first, so its behaviours, though added at the end of Hole,
        // come before the ball's in each frame's Update and FixedUpdate, which follow object
        // creation order.
        GameObject camera = New("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>().enabled = false;

        GameObject canvas = New("Canvas");
        ButtonController buttons = canvas.AddComponent<ButtonController>();
        buttons.GDPRPopUp = New("GDPRPopUp", active: false);
        buttons.IAPShop = New("IAPShop");
        buttons.IAPShop.transform.localScale = new Vector3(0, 0, 0);
        SoundController sound = canvas.AddComponent<SoundController>();
        sound.SoundOnButton = New("SoundOnButton");
        sound.SoundOffButton = New("SoundOffButton");
        AdController ads = canvas.AddComponent<AdController>();
        // The ad keys are private fields, so reflection sets them by name. If a field is renamed,
        // GetField returns null and SetValue throws.
        typeof(AdController).GetField("_iosApiKey", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, "ios-api-key");
        typeof(AdController).GetField("_androidApiKey", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, "android-api-key");
        IAPHelper iap = canvas.AddComponent<IAPHelper>();
        iap.IAPButton = New("IAPButton");
        iap.IAPButton.AddComponent<Button>();
        iap.IAPShop = buttons.IAPShop;
        return camera;
    }

    /// <summary>
    /// A hole: the ball at the origin, the hole straight ahead, water up and sand down the
    /// diagonals, and a windmill on the way to the hole.
    /// </summary>
    static void Hole(float holeX, int chance)
    {
        GameObject camera = Common();
        GameObject ball = New("ball");
        // With drag 1, each 0.02-second physics step divides the velocity by 1.02: 5 units a
        // second becomes about 4.90 after one step. The ball stops once its speed falls below
        // 0.01.
        ball.AddComponent<Rigidbody2D>().drag = 1;
        ball.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
        BallControllerScript control = ball.AddComponent<BallControllerScript>();
        ball.AddComponent<BallSpeedCheck>();
        control.Ball = ball;
        control.Velocity = 5;
        control.speed = 1;
        control.chance = chance;
        control.Player = New("Player", 0, 0.84f);
        control.Player.AddComponent<SpriteRenderer>();
        control.playerAnimation = control.Player.AddComponent<Animator>();
        control.Player.AddComponent<PlayerController>();
        control.Arrow = New("Arrow");
        control.HitButton = New("HitButton").AddComponent<Button>();
        control.forceImage = Picture("ForceImage");
        control.goImage = Picture("GoImage", false);
        control.startImage = Picture("StartImage");
        control.BallHitSound = New("BallHitSound", active: false);
        control.PanelFailed = New("PanelFailed", active: false);
        control.scoreTxt = Label("ScoreText");
        control.chanceTxt = Label("StrokesText");
        control.ScoreAtCompleted = Label("TotalScoreText");
        control.TotalStrokes = Label("TotalStrokesText");
        New("RotateButtons").AddComponent<ButtonScript>().Ball = ball;

        // The hole's 1x1 box and the ball's 0.5 box overlap when their centres are less than 0.75
        // apart on each axis. For holeX 10, the ball's x must lie between 9.25 and 10.75, with |y|
        // under 0.75.
        GameControllerScript hole = Box<GameControllerScript>("Hole", holeX, 0, 1, 1);
        hole.HoleCompletePanel = New("HoleCompletePanel", active: false);
        hole.HoleCompleteParticleSys = New("HoleCompleteParticles", active: false);
        Box<WaterEffectScript>("Water", 4, 4, 2, 2).WaterHitPanel = New("WaterHitPanel", active: false);
        Box<SandEffectScript>("Sand", 4, -4, 2, 2);
        Box<EnvironmentObjectController>("Windmill", 5, 0, 1, 2);

        camera.AddComponent<PositionCamera>();
        CameraPaningZoom pan = camera.AddComponent<CameraPaningZoom>();
        pan.Target = ball.transform;
        pan.ObjectHole = hole.gameObject;
        pan.OffSet = pan.offSet2 = pan.OffSetStart = new Vector3(0, 0, -10);
        pan.camSet = new Vector3(1, 0, 0);
        pan.SmoothSpeed = 5;
        pan.endPoint = holeX;
        pan.BoundsX = new float[] { -2, holeX + 2 };
        pan.BoundsY = new float[] { -6, 6 };
        pan.ZoomBounds = new float[] { 3, 12 };
        pan.IsTouchOnSlider = true;
        camera.AddComponent<ZoomCam>().enabled = false;
    }
}
