using System;

namespace Obsalin;

public static class StringHelper
{
    public static string Left(string s, int n) => s.Length <= n ? s : s.Substring(0, n);

    public static string Right(string s, int n) => s.Length <= n ? s : s.Substring(s.Length - n);

    /// <summary>The text between the first start and the next end; "" when either is missing.</summary>
    public static string GetBetween(string s, string start, string end)
    {
        int i = s.IndexOf(start, StringComparison.Ordinal);
        if (i < 0) return "";
        i += start.Length;
        int j = s.IndexOf(end, i, StringComparison.Ordinal);
        return j < 0 ? "" : s.Substring(i, j - i);
    }
}
