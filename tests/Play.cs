// Runs the game from its start, as the example's commands do, on a fresh scene each time.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public readonly GameObject zeGame;
    public readonly string prefs;
    readonly StringWriter errors = new StringWriter();
    public game Game => zeGame.GetComponent<game>();
    public select Board => zeGame.GetComponent<select>();

    /// <summary>A new start; the scores server is the one at proxyPort, or nothing listening.</summary>
    public Play(string lang = "en_US", int width = 1920, int height = 1080, string prefs = null, int proxyPort = 0)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + (proxyPort == 0 ? FreePort() : proxyPort));
        this.prefs = prefs ?? Path.GetTempFileName();
        Console.SetError(errors);
        zeGame = Program.Start(width, height, this.prefs, seed: 1);
    }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Plays the commands; each must find what it taps, and the scripts must log no error.</summary>
    public void Do(params string[] commands)
    {
        foreach (string command in commands) {
            Assert.Equal("", Program.Command(zeGame, command));
            Assert.Equal("", errors.ToString());
        }
    }

    public string Show() => Program.Show(Board);

    /// <summary>From the main menu to a new grid of that difficulty.</summary>
    public Play Grid(bool training, string difficulty = "Debu")
    {
        Do("wait 2", training ? "tap MenuEntr" : "tap MenuHasa", "wait 2", "tap " + difficulty, "tap Avancer", "wait 3");
        return this;
    }

    /// <summary>The empty cells, as (row, column) from 1.</summary>
    public (int row, int column)[] Empty() =>
        Enumerable.Range(0, 81).Where(i => Board.zeGrid[i % 9, i / 9] == 0).Select(i => (i / 9 + 1, i % 9 + 1)).ToArray();

    public int Solution((int row, int column) cell) => Board.grilleRef[cell.column - 1, cell.row - 1];

    /// <summary>Taps a cell, then the reserve number.</summary>
    public void Put((int row, int column) cell, int number) => Do($"cell {cell.row} {cell.column}", "tap numSelect" + number);

    /// <summary>Fills every empty cell with its solution but the last `left`.</summary>
    public void Solve(int left = 0)
    {
        var empty = Empty();
        foreach (var cell in empty.Take(empty.Length - left)) Put(cell, Solution(cell));
        Do("wait 0.1");
    }

    /// <summary>A cell as the screen shows it: its digit and colour letter, or ".".</summary>
    public string Cell((int row, int column) cell)
    {
        string[] lines = Show().Split('\n');
        int grid = Array.FindIndex(lines, l => l.StartsWith("grid"));
        Assert.True(grid >= 0, string.Join("\n", lines));
        return lines[grid + cell.row].Split(' ', StringSplitOptions.RemoveEmptyEntries)[cell.column - 1];
    }

    public string Tappable() => Show().Split('\n').Last();
}
