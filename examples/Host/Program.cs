using System;

/// <summary>
/// Does Unity's part: loads the first scene, runs a frame, then runs the commands typed on
/// standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
