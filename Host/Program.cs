using System;
using System.IO;

/// <summary>
/// dotnet run --project Host -- SCENE [INPUT-FILE]
/// Loads SCENE as the first scene, runs the player loop with the input file's events and prints the
/// log, then the active scene and what is left in it.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Host SCENE [INPUT-FILE]");
            return 2;
        }
        Game_Host.Set_Up(null);
        var script = args.Length > 1 ? Input_Script.Parse(File.ReadAllLines(args[1])) : new Input_Script();
        Game_Host.Load(args[0]);
        int frames = Game_Host.Run(script);
        Console.WriteLine("Frames run: " + frames);
        Console.Write(Game_Host.Report());
        return 0;
    }
}
