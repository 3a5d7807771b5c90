using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// Starts the built host as a user does: a fresh process, commands on its standard input and a
// data folder of its own.
static class Game
{
    // A fresh data folder whose GameData holds the test song (four seconds of clicks) under each name.
    public static string NewData(params string[] songs)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(data, "GameData"));
        foreach (string song in songs)
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "clicks.mp3"), Path.Combine(data, "GameData", song + ".mp3"));
        }
        return data;
    }

    // What the game prints for these commands.
    public static string Run(string data, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = data;
        using Process host = Process.Start(start);
        host.ErrorDataReceived += (sender, e) => { };
        host.BeginErrorReadLine();
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output.Replace("\r\n", "\n");
    }

    // Asserts that the text comes next in the output, and gives what follows it.
    public static string Next(string output, string text)
    {
        int at = output.IndexOf(text, StringComparison.Ordinal);
        Assert.True(at >= 0, $"expected next: {text}");
        return output.Substring(at + text.Length);
    }
}
