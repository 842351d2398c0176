using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Obsalin;

public static class App
{
    public static List<Form> TranslateForms = new List<Form>();

    /// <summary>The site's address; the environment variable OLX_URL points it elsewhere.</summary>
    public static string OlxUrl = Environment.GetEnvironmentVariable("OLX_URL") ?? "https://www.olx.pl";

    /// <summary>Appends a time-stamped line to a log file beside the program.</summary>
    public static void Debug(string message, string file)
    {
        if (string.IsNullOrEmpty(file)) file = "debug.log";
        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
    }
}
