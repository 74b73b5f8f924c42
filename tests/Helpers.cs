/*
 * Builds a fresh GameScene from the StreamingAssets folder copied beside the test binaries.
 * Captures everything the game writes to the console as a string log, advances the engine in fixed
 * frames, and searches logs with ordinal substring matching.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Helpers
{
    public static readonly string Output = AppContext.BaseDirectory;

    public static GameScene Scene()
    {
        return GameScene.Build(Path.Combine(Output, "StreamingAssets"));
    }

    /// <summary>What the game logs while action runs.</summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        // Console output is process-wide, so the original writer is put back in finally even when
        // an assertion inside action throws.
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static string PlayActions(GameScene scene, string file)
    {
        return Log(() => scene.Play(File.ReadAllLines(Path.Combine(Output, "actions", file))));
    }

    public static void Frames(float seconds)
    {
        // The 0.001 margin stops float rounding in the running total from adding one frame more
        // than the requested time.
        for (float t = 0; t < seconds - 0.001f; t += GameScene.FrameTime)
        {
            Engine.RunFrame(GameScene.FrameTime);
        }
    }

    /// <summary>Asserts that the parts occur in the log in this order.</summary>
    public static void InOrder(string log, params string[] parts)
    {
        int at = 0;
        foreach (string part in parts)
        {
            int found = log.IndexOf(part, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "not found in order: " + part);
            at = found + part.Length;
        }
    }

    public static int Count(string log, string part)
    {
        int n = 0;
        // Each search restarts one character after the previous hit, so overlapping occurrences
        // are counted too.
        for (int at = log.IndexOf(part, StringComparison.Ordinal); at >= 0; at = log.IndexOf(part, at + 1, StringComparison.Ordinal))
        {
            n++;
        }
        return n;
    }

    public static int Life(GameControllerBase game)
    {
        return (int)typeof(GameControllerBase).GetField("mLife", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(game);
    }
}
