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
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "minigolf-tests"));
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Screen.width = 800;
        Screen.height = 480;
        Input.touchSupported = false;
        Engine.quit = false;
        Game.Register();
    }

    static BallControllerScript Ball => Object.FindObjectOfType<BallControllerScript>();

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Game.Run(command);
        }
    }

    static void Shoot() => Play("call BallControllerScript.BallHit", "wait 0.5", "call BallControllerScript.BallHit");

    [Fact]
    public void Shot_SecondPressFiresAlongTheAimAndCountsTheStroke()
    {
        Engine.Load(2);
        Play("call BallControllerScript.BallHit");
        Assert.True(Ball.goImage.gameObject.activeSelf);
        Play("wait 0.5", "call BallControllerScript.BallHit");
        Assert.Equal(0, Ball.RB.velocity.x);
        Play("wait 0.6");
        Assert.InRange(Ball.RB.velocity.x, 9f, 10.4f);
        Assert.Equal(0, Ball.RB.velocity.y, 3);
        Assert.Equal("Score: 300", Ball.scoreTxt.text);
        Assert.Equal("Strokes: 2", Ball.chanceTxt.text);
    }
}
