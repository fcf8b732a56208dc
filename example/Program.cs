using System;
using UnityEngine;

// Starts the game and plays it from typed commands, one a line, until it quits or input ends.
public static class Program
{
    public static void Main()
    {
        PlayerPrefs.path = "playerprefs.txt";
        var game = new Game(Console.Out);
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null) game.Command(line);
    }
}
