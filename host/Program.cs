// The start: registers the scenes, loads the menu and reads typed lines (see README.md).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (Array.IndexOf(args, "ru") >= 0) Application.systemLanguage = SystemLanguage.Russian;
        // Checked after "ru", so "en" wins when both are given.
        if (Array.IndexOf(args, "en") >= 0) Application.systemLanguage = SystemLanguage.English;
        if (Array.IndexOf(args, "offline") >= 0) Application.internetReachability = NetworkReachability.NotReachable;
        Host.Start();
        Console.WriteLine(Host.State());
        string line;
        // Stops on "quit", at end of input or once the game itself has quit; after each line the
        // new state is printed.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Host.Run(line.Trim());
            Console.WriteLine(Host.State());
        }
        // Saves progress once more on the way out.
        PlayerPrefs.Save();
    }
}
