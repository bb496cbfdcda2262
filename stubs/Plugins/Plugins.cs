// Stand-ins for three plug-ins the scripts call: BetterStreamingAssets (reads files from the
// streaming assets folder), NativeShare (the device share sheet: prints and records what would be
// shared) and ArabicFixerTool (plain stand-in: reverses a line into visual right-to-left order).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class BetterStreamingAssets
{
    private static string root;
    public static void Initialize() => root = Application.streamingAssetsPath;
    public static string ReadAllText(string path) => File.ReadAllText(Path.Combine(root, path));
}

public class NativeShare
{
    public static readonly List<string> shared = new List<string>();
    private string text, title;
    public NativeShare SetText(string value) { text = value; return this; }
    public NativeShare SetTitle(string value) { title = value; return this; }
    public void Share()
    {
        shared.Add(text);
        Console.WriteLine($"[share] {title}: {text}");
    }
}

public static class ArabicFixerTool
{
    public static string FixLine(string line)
    {
        var chars = line.ToCharArray();
        Array.Reverse(chars);
        return new string(chars);
    }
}
