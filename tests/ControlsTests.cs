/*
 * Drives the hero's controls through a Session's text commands and checks both what is printed and
 * where scene objects end up. The cases covered are a jump over an obstacle, a turn onto the next
 * road, a missed corner, a short press against a swipe under two sensitivities, and swipes that
 * must be ignored. Each test builds its own Session, so every test starts from a fresh prefs file.
 */
using UnityEngine;
using Xunit;

// The run's controls: a swipe up jumps, a swipe left or right turns at the corner, a short press
// attacks.
public class ControlsTests
{
    [Fact]
    public void ASwipeUpClearsAnObstacleATurnGoesOnAlongTheNextRoadAndAMissedTurnCostsAHit()
    {
        using (Session s = Session.Menu())
        {
            // RICH pays for the role2 skill tapped next, which lifts hp to 2. One hit later the
            // hero still lives at hp=1.
            s.Redeem("RICH");
            s.Do("tap _invoke_role2_skill1", "tap _Invoke_BeforeStartGame", "wait 0.3");
            CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
            Assert.Contains("air=True", s.JumpObstacle() + s.Do("show"));
            // Running one unit past the obstacle's depth proves the jump cleared it: hp stays 2
            // and no BeAttack animation is printed.
            string jump = s.RunWhile(() => Session.At() < road.m_Block.m_Depth + 1f) + s.Do("show");
            Assert.Contains("hp=2 ", jump);
            Assert.DoesNotContain("BeAttack", jump);

            // TurnAtCorner swipes toward the side the corner offers, two frames early, so the turn
            // lands on Road2. After it, the hero faces the new road's heading, the shadow sits
            // under it at height 0.1, and the camera focus keeps its offset rotated with the hero.
            string turn = s.TurnAtCorner() + s.Do("show");
            Assert.Contains("road Road2 at=", turn);
            Transform hero = RoleControl.m_pIns.transform;
            Assert.NotEqual(road.m_Obj.transform.forward, hero.forward);
            Assert.Equal(SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.transform.forward, hero.forward);
            Vector3 shadow = Shadow.m_pIns.transform.position;
            Assert.Equal(new Vector3(hero.position.x, 0.1f, hero.position.z), shadow);
            Assert.Equal(hero.position + hero.rotation * CameraFocus.m_pIns.m_Offset, CameraFocus.m_pIns.transform.position);

            // This jump only clears the obstacle, and no swipe is made at this corner. Running
            // until the road changes therefore hits the corner, costing the second hp while still
            // moving on to Road3.
            road = SceneBuilder.m_pIns.GetCurrentRoad();
            s.JumpObstacle();
            string wall = s.RunWhile(() => SceneBuilder.m_pIns.GetCurrentRoad() == road) + s.Do("show");
            Assert.Contains("play Hero2_BeAttack", wall);
            Assert.Contains("hp=1 ", wall);
            Assert.Contains("road Road3 at=", wall);
        }
    }

    /// <summary>
    /// Sets the sensitivity bar in the options, starts a run, swipes up 100 units, and returns what
    /// the swipe and the following show print.
    /// </summary>
    static string SwipeUp100(float sensitivity)
    {
        using (Session s = Session.Menu())
        {
            s.Do("tap _invoke_Option", "type m_SensitivityBar " + sensitivity, "key Escape", "tap _Invoke_BeforeStartGame", "wait 0.3");
            return s.Do("swipe up 100", "show");
        }
    }

    [Fact]
    public void AShortPressIsATapAndTheSwipeLengthShrinksAsTheSensitivityGrows()
    {
        // At sensitivity 0.1 a 100-unit swipe is too short and counts as a tap, which swings. At
        // 0.9 the same length counts as a jump.
        string tap = SwipeUp100(0.1f);
        Assert.Contains("play Swing1", tap);
        Assert.Contains("air=False", tap);
        string jump = SwipeUp100(0.9f);
        Assert.DoesNotContain("Swing", jump);
        Assert.Contains("air=True", jump);
    }

    [Fact]
    public void ASwipeOutsideTheWindowOrToASideTheCornerLacksDoesNothing()
    {
        // The corner's section is replaced by SECTION_NORMAL_RIGHT_TURNING before any swipe, so
        // the left swipe made later inside the window must leave the hero on Road1.
        using (Session s = Session.Run())
        {
            CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
            road.m_Turn = SectionFactory.GetSingleton().GetSectionInfo(SectionType.SECTION_NORMAL_RIGHT_TURNING);
            // A right swipe made long before the corner falls outside the window and leaves the
            // hero on Road1.
            Assert.Contains("road Road1 at=", s.Do("swipe right", "show"));
            s.JumpObstacle();
            // Runs up to turn depth plus m_turnMin.z, the start of the window. The ignored left
            // swipe there lets the hero run into the corner and die.
            s.RunWhile(() => Session.At() < road.m_TurnDepth + road.m_Turn.m_turnMin.z);
            string left = s.Do("swipe left", "wait 0.3", "show");
            Assert.Contains("road Road1 at=", left);
            Assert.Contains("dead=True", left);
        }
    }
}
