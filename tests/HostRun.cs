using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host on a fresh data folder and runs its commands, keeping what it prints.</summary>
public sealed class HostRun : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly GameHost Host;
    public readonly string Data;

    public HostRun(string scene = null, int width = 1136, int height = 640, string data = null, bool online = true)
    {
        Data = data ?? Path.Combine(Path.GetTempPath(), "hunt-tests-" + Guid.NewGuid().ToString("N"));
        Console.SetOut(output);
        Host = new GameHost(width, height, Data, online);
        Host.Start(scene);
    }

    /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string c in commands) Host.Execute(c);
        return output.ToString().Substring(from);
    }
    public string Screen { get { return Host.ScreenText(); } }
    public string Log { get { return output.ToString(); } }

    public void Dispose() { Console.SetOut(console); }
}
