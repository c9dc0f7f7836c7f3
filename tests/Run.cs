using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host as the start command does, in a folder of the test's own, with an input script on stdin.</summary>
public class Run
{
    public readonly string Folder = Directory.CreateTempSubdirectory("shooter").FullName;

    public string Host(string input, params string[] args)
    {
        var start = new ProcessStartInfo("dotnet") { WorkingDirectory = Folder, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "host.dll"));
        args.ToList().ForEach(start.ArgumentList.Add);
        using var process = Process.Start(start);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(input);
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.Equal("", error.Result);
        return output;
    }

    /// <summary>Runs the game on a level in the editor's format, written from its rows, border included.</summary>
    public string[] Game(string input, params string[] rows)
    {
        string path = Path.Combine(Folder, "test.txt");
        File.WriteAllText(path, $"2DShooter level file\n{rows[0].Length - 2},{rows.Length - 2},1,1\n{string.Concat(rows)}\n{new string(' ', rows.Length * rows[0].Length)}\n");
        return Screens(Host(input, "game", path), "Level");
    }

    /// <summary>A corridor one cell wide that runs north, a cell a character from the top, walled all round.</summary>
    public static string[] Column(string cells) => cells.Select(c => $"!{c}!").Prepend("!!!").Append("!!!").ToArray();

    /// <summary>How many lines of the screen are of objects whose name starts so; a digit stands for any tile of the editor.</summary>
    public static int Count(string screen, string start) =>
        screen.Split('\n').Count(line => start == "0" ? char.IsDigit(line.FirstOrDefault()) : line.StartsWith(start));

    /// <summary>How many `play CLIP` lines came before the screen.</summary>
    public static int Plays(string[] screens, int screen, string clip = "shot") => screens.Take(screen).Sum(s => Regex.Matches(s, "\nplay " + clip).Count);

    /// <summary>Where the object stands on a screen: x, z and its y rotation.</summary>
    public static (float x, float z, float rot) Where(string screen, string name)
    {
        var numbers = Regex.Match(screen, "\n" + Regex.Escape(name) + @" \((\S+), \S+, (\S+)\) rot (\S+)").Groups;
        return (float.Parse(numbers[1].Value), float.Parse(numbers[2].Value), float.Parse(numbers[3].Value));
    }

    /// <summary>What each `show` printed, split at the scene object that comes first; [0] is what came before.</summary>
    public static string[] Screens(string output, string first) => ("\n" + output).Split("\n" + first + " ");
}
