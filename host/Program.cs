// The host program: does the Unity player's part for the game's scripts. Starts at build index 0
// (or at the script's first `scene` line) and feeds the script's input, from the file given or
// standard input.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Script.Start();
        Script.Run(args.Length > 0 ? File.ReadAllLines(args[0]) : ReadAll(Console.In));
        // Unity saves PlayerPrefs when the player quits.
        PlayerPrefs.Save();
    }

    static IEnumerable<string> ReadAll(TextReader reader)
    {
        for (string line; (line = reader.ReadLine()) != null;) yield return line;
    }
}
