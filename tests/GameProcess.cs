/*
 * Starts a built stub dll under dotnet, either the server or a player, with redirected input and
 * output. Both output streams are gathered into one buffer as lines arrive. Tests type commands
 * with Send and poll that buffer: Mark records its current length so that WaitFor and Expect
 * search only later text, and Show sends show and returns the text up to the [Show] end line.
 * Static helpers pick free ports, make data folders whose AllMsgData.json points at a port, and
 * find the folder that holds Gomoku.slnx.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

/// <summary>
/// Starts the player or the server stand-in as a user does (built dll, data folder, typed
/// commands) and collects what it prints.
/// </summary>
public sealed class GameProcess : IDisposable
{
    public static readonly string Root = FindRoot();
    private readonly Process process;
    private readonly StringBuilder output = new StringBuilder();

    private GameProcess(string project, string arguments)
    {
        // The configuration follows the test's own output path, so the stub built in the same
        // configuration is run.
        string configuration = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
        string dll = Path.Combine(Root, "stubs", project, "bin", configuration, "net10.0", project + ".dll");
        var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            StandardOutputEncoding = Encoding.UTF8,
        };
        process = Process.Start(info);
        // Both streams append to one locked buffer, so Output holds them interleaved in arrival
        // order and a read never sees a half-appended line.
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    public static GameProcess Server(int port, string extra = "")
    {
        var server = new GameProcess("GameServer", port + " " + extra);
        // The server is returned only once it has printed listening, within 30 s, so players
        // started afterwards can reach it.
        server.Expect("listening", 30);
        return server;
    }

    public static GameProcess Player(string dataDir)
    {
        return new GameProcess("UnityPlayer", "\"" + dataDir + "\"");
    }

    public string Output
    {
        get { lock (output) return output.ToString(); }
    }

    /// <summary>Where the output ends now; pass it to WaitFor to look only at what comes later.</summary>
    public int Mark()
    {
        lock (output) return output.Length;
    }

    public void Send(string line)
    {
        process.StandardInput.WriteLine(line);
        process.StandardInput.Flush();
    }

    public bool WaitFor(string text, double seconds = 15, int from = 0)
    {
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            // The ordinal search starts at from; output only grows, so an earlier mark never
            // passes its length.
            if (Output.IndexOf(text, from, StringComparison.Ordinal) >= 0) return true;
            Thread.Sleep(50);
        }
        return false;
    }

    /// <summary>WaitFor that fails the test with the output so far.</summary>
    public void Expect(string text, double seconds = 15, int from = 0)
    {
        if (!WaitFor(text, seconds, from))
            throw new Xunit.Sdk.XunitException("Expected \"" + text + "\" in:\n" + Output.Substring(from));
    }

    /// <summary>Sends show and returns its lines.</summary>
    public string Show()
    {
        // The result holds every line printed after the mark, including any not caused by show.
        int mark = Mark();
        Send("show");
        Expect("[Show] end", 15, mark);
        return Output.Substring(mark);
    }

    /// <summary>Sends show about twice a second until a shown line holds text.</summary>
    public string ExpectShown(string text, double seconds = 15)
    {
        var clock = Stopwatch.StartNew();
        // Stops early if the process has exited, then fails with its whole output.
        while (clock.Elapsed.TotalSeconds < seconds && !process.HasExited)
        {
            string shown = Show();
            if (shown.Contains(text)) return shown;
            Thread.Sleep(500);
        }
        throw new Xunit.Sdk.XunitException("Never shown \"" + text + "\" in:\n" + Output);
    }

    public bool WaitForExit(double seconds)
    {
        return process.WaitForExit((int)(seconds * 1000));
    }

    public void Dispose()
    {
        // Kill(true) ends the whole process tree.
        if (!process.HasExited) process.Kill(true);
        process.WaitForExit();
        process.Dispose();
    }

    public static int FreePort()
    {
        // Port 0 lets the system choose a port; the listener is stopped at once so that the port
        // can be handed to a server.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>A fresh data folder; with a port, its AllMsgData.json points the game at it.</summary>
    public static string NewDataDir(int port = 0, Action<JObject> change = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), "gomoku-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // With neither a port nor change, nothing is written and the folder stays empty; change
        // runs after ServerPort is set, so it can override it.
        if (port > 0 || change != null)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(Root, "StreamingAssets", "AllMsgData.json")));
            if (port > 0) data["ServerPort"] = port;
            if (change != null) change(data);
            File.WriteAllText(Path.Combine(dir, "AllMsgData.json"), data.ToString());
        }
        return dir;
    }

    public static JObject ReadJson(string dataDir, string file)
    {
        return JObject.Parse(File.ReadAllText(Path.Combine(dataDir, file)));
    }

    private static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        // Walks up from the test binaries to the first folder that holds Gomoku.slnx.
        while (!File.Exists(Path.Combine(dir, "Gomoku.slnx")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
