// Stand-ins for three plug-ins the scripts call: BetterStreamingAssets (reads files from the
// streaming assets folder), NativeShare (the device share sheet: prints and records what would be
// shared) and ArabicFixerTool (plain stand-in: puts a line into right-to-left visual order).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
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

/// <summary>
/// The runs of a line in reverse order, letters reversed only inside Arabic runs; digits, Latin and
/// rich-text tags keep their own order, as do spaces and signs between two of them.
/// </summary>
public static class ArabicFixerTool
{
    public static string FixLine(string line)
    {
        // Tokens: a <...> tag or one character; left-to-right (true), Arabic (false) or neutral (null).
        var tokens = new List<(string text, bool? ltr)>();
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            int end = c == '<' ? line.IndexOf('>', i) : -1;
            if (end < 0) end = i;
            bool arabic = !char.IsDigit(c) && (c >= '\u0600' && c <= '\u06FF' || c >= '\u0750' && c <= '\u077F'
                || c >= '\uFB50' && c <= '\uFDFF' || c >= '\uFE70' && c <= '\uFEFF');
            tokens.Add((line.Substring(i, end - i + 1), end > i || char.IsLetterOrDigit(c) && !arabic ? true : arabic ? false : null));
            i = end;
        }
        var result = new StringBuilder();
        var run = new StringBuilder();
        bool runLtr = false;
        for (int i = 0; i < tokens.Count; i++)
        {
            bool ltr = tokens[i].ltr ?? (Strong(tokens, i, -1) == true && Strong(tokens, i, 1) == true);
            if (ltr != runLtr)
            {
                result.Insert(0, run);
                run.Clear();
                runLtr = ltr;
            }
            if (ltr) run.Append(tokens[i].text); else run.Insert(0, tokens[i].text);
        }
        return result.Insert(0, run).ToString();
    }

    /// <summary>The direction of the nearest token before (step -1) or after (step 1) that has one.</summary>
    private static bool? Strong(List<(string text, bool? ltr)> tokens, int i, int step)
    {
        for (i += step; i >= 0 && i < tokens.Count; i += step)
            if (tokens[i].ltr != null) return tokens[i].ltr;
        return null;
    }
}
