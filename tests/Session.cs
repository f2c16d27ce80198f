using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the example's scene on a prefs file of its own, with what it prints.
public sealed class Session : IDisposable
{
    readonly StringWriter m_Out = new StringWriter();
    readonly TextWriter m_Console = Console.Out;
    public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "runner-tests-" + Guid.NewGuid().ToString("N") + ".txt");

    public Session()
    {
        Environment.SetEnvironmentVariable("PREFS_FILE", PrefsFile);
        Console.SetOut(m_Out);
        Host.Start();
    }

    // A second start of the game on the same prefs file.
    public void Restart()
    {
        Host.Start();
    }

    // Runs the commands and returns what they printed.
    public string Do(params string[] commands)
    {
        m_Out.GetStringBuilder().Clear();
        foreach (string c in commands) Host.Execute(c);
        Assert.Empty(PlayerLoop.Exceptions);
        return m_Out.ToString();
    }

    public void Dispose()
    {
        Console.SetOut(m_Console);
        File.Delete(PrefsFile);
    }
}
