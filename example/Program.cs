using System;
using UnityEngine;

/// <summary>
/// The start: loads the launch scene, then runs one typed command a line until quit, the end of the
/// input or Application.Quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Launch();
        for (string line; !Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            try
            {
                Commands.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
            }
        }
        if (Engine.QuitRequested) Console.WriteLine("application quit");
    }
}
