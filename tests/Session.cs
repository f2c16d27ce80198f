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
        UnityEngine.Random.seed = 0;
        Host.Start();
        m_Out.GetStringBuilder().Clear();
    }

    // Past the first launch's tutorial run, back on the start panel with the tutorial off.
    public static Session Menu()
    {
        Session s = new Session();
        s.Do("wait 1", "tap _invoke_DisableTutorial", "key Escape", "wait 0.1", "key Escape");
        return s;
    }

    // A run started from the start panel, the tutorial off.
    public static Session Run()
    {
        Session s = Menu();
        s.Do("tap _Invoke_BeforeStartGame", "wait 0.3");
        return s;
    }

    // The hero's z on its current road.
    public static float At()
    {
        return RoleControl.m_pIns.RoadDepth();
    }

    // Runs frames while the condition holds and the hero lives.
    public string RunWhile(Func<bool> running)
    {
        string output = "";
        for (int i = 0; i < 900 && running() && !RoleControl.m_pIns.m_bDead; i++) output += Do("wait 0.034");
        return output;
    }

    // A swipe up as the current road's obstacle nears.
    public string JumpObstacle()
    {
        float block = SceneBuilder.m_pIns.GetCurrentRoad().m_Block.m_Depth;
        return RunWhile(() => At() < block - 3f) + Do("swipe up");
    }

    // A swipe to a side the current road's corner has, timed to count inside its window: a
    // swipe counts two frames after it starts.
    public string TurnAtCorner()
    {
        CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
        float start = road.m_TurnDepth + road.m_Turn.m_turnMin.z - 2f * SpeedManager.m_pIns.speed * Time.deltaTime;
        return RunWhile(() => At() < start) + Do("swipe " + (SceneBuilder.CanTurn(road.m_Turn, true) ? "left" : "right"));
    }

    public string Redeem(string code)
    {
        return Do("tap _invoke_RedeemGift", "type CDKey " + code, "tap _invoke_Redeem", "show", "tap _invoke_redeemsuccess_close");
    }

    // A second start of the game on the same prefs file.
    public void Restart()
    {
        Host.Start();
        m_Out.GetStringBuilder().Clear();
    }

    // Runs the commands and returns what was printed since the last call.
    public string Do(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
        Assert.Empty(PlayerLoop.Exceptions);
        string output = m_Out.ToString();
        m_Out.GetStringBuilder().Clear();
        return output;
    }

    public void Dispose()
    {
        Console.SetOut(m_Console);
        File.Delete(PrefsFile);
    }
}
