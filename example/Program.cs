using System;
using System.IO;

/// <summary>
/// Starts the game as the engine would on a phone, and plays an actions file:
/// dotnet run --project example -- &lt;actions file&gt;
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- <actions file>");
            return 2;
        }
        GameScene scene = GameScene.Build(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
        scene.Play(File.ReadAllLines(args[0]));
        return 0;
    }
}
