using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// The log. l and time print only while isPrint is true; e always prints, as an error. Text without
/// arguments is printed as it is, so braces in it are kept.
/// </summary>
public class _l
{
    public static bool isPrint = true;
    private static Stopwatch clock = Stopwatch.StartNew();
    private static Dictionary<string, long> marks = new Dictionary<string, long>();

    public static void l(string format, params object[] args)
    {
        if (isPrint)
        {
            UnityEngine.Debug.Log(args.Length > 0 ? string.Format(format, args) : format);
        }
    }

    public static void e(string format, params object[] args)
    {
        UnityEngine.Debug.LogError(args.Length > 0 ? string.Format(format, args) : format);
    }

    /// <summary>Prints the text with the milliseconds since the tag was first marked.</summary>
    public static void time(string tag, string text)
    {
        long now = clock.ElapsedMilliseconds;
        if (!marks.ContainsKey(tag))
        {
            marks.Add(tag, now);
        }
        l("[{0}] {1} {2}ms", tag, text, now - marks[tag]);
    }
}
