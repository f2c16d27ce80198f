/*
 * Drives the game through a Session with text commands (show, wait, key, tap) and checks the text
 * each Do call returns: a first launch reaching the tutorial run, and Escape stepping back from
 * each panel.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchEndsInTheTutorialRun()
    {
        using (Session s = new Session())
        {
            Assert.StartsWith("panel InitPanel", s.Do("show"));
            // A single Do call can chain commands, so this output covers the one-second wait and
            // the following show.
            string run = s.Do("wait 1", "show");
            Assert.Contains("play Music2", run);
            Assert.Contains("panel MainPanel", run);
            Assert.True(TutorialManager.m_pIns.m_Enable);
        }
    }

    [Fact]
    public void BackKeyFollowsTheGear()
    {
        using (Session s = new Session())
        {
            s.Do("wait 1");
            Assert.Contains("panel PausePanel", s.Do("key Escape", "show"));
            Assert.Contains("panel InitPanel", s.Do("wait 0.1", "key Escape", "show"));
            Assert.Contains("panel CreditPanel", s.Do("tap _invoke_Credit", "show"));
            Assert.Contains("panel OptionPanel", s.Do("key Escape", "show"));
            Assert.Contains("panel InitPanel", s.Do("key Escape", "show"));
            Assert.Contains("panel ShopPanel", s.Do("tap _invoke_MainToShop", "show"));
            Assert.Contains("panel InitPanel", s.Do("key Escape", "show"));
            // Escape from InitPanel opens the quit tip rather than another panel.
            Assert.Contains("open QuitGameTip", s.Do("key Escape", "show"));
            Assert.Contains("open http://activity.example/event", s.Do("tap _invoke_Activity"));
            s.Do("tap _invoke_Quit_Yes");
            // Quitting is checked through Application.HasQuit, not through the returned text.
            Assert.True(Application.HasQuit);
        }
    }
}
