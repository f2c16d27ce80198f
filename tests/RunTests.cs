/*
 * Plays runs through a Session and checks the world they build: the first road, distance and
 * score, dash turns and road removal, coin layouts and pooling, damage and death, pause, and the
 * start area. Three helpers read the results. Named lists active objects by name prefix, Text
 * parses a number printed as "field = n", and Count counts whole printed lines. Some tests instead
 * call RoadBlock, ProcDistanceTip or SpeedManager directly.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The run: the road, running, coins, obstacles and death, pause, the start area.
public class RunTests
{
    /// <summary>
    /// Collects every active Transform's object, whatever its components, and keeps those whose
    /// name starts with prefix. Inactive objects aren't returned by FindObjectsOfType.
    /// </summary>
    static List<GameObject> Named(string prefix)
    {
        return new List<GameObject>(Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.gameObject)).FindAll(g => g.name.StartsWith(prefix));
    }

    /// <summary>
    /// Matches a whole line such as "m_ScoreText = 450" and parses its digits. If there is no such
    /// line, the group is empty and int.Parse throws, failing the test.
    /// </summary>
    static int Text(string screen, string field)
    {
        return int.Parse(Regex.Match(screen, "^" + field + " = (\\d+)$", RegexOptions.Multiline).Groups[1].Value);
    }

    /// <summary>
    /// Escaped and anchored at both ends, so "play Coins" counts only lines exactly equal to it.
    /// </summary>
    static int Count(string text, string line)
    {
        return Regex.Matches(text, "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count;
    }

    [Fact]
    public void StartingARunLaysTheFirstRoad()
    {
        using (Session s = Session.Menu())
        {
            // The first start goes straight to MainPanel, plays the door and Music2, and lays
            // Road1. Road1 gets five sections, one jewel, an obstacle, objects, an ornament, at
            // least 12 coins and two monsters.
            string start = s.Do("tap _Invoke_BeforeStartGame", "wait 0.3", "show");
            Assert.Contains("panel MainPanel", start);
            Assert.Contains("play Door_Broken", start);
            Assert.Contains("play Music2", start);
            GameObject road = SceneBuilder.m_pIns.GetCurrentRoad().m_Obj;
            Assert.Equal("Road1", road.name);
            Assert.Equal(5, Named("SECTION_").FindAll(g => g.transform.parent == road.transform).Count);
            Assert.Single(road.GetComponentsInChildren<Jewel>());
            Assert.Contains(Named("BLOCK_"), g => g.transform.parent == road.transform);
            Assert.Contains(Named("OBJ_"), g => g.transform.parent == road.transform);
            Assert.Contains(Named("ORNAMENT_01"), g => g.transform.parent == road.transform);
            Assert.True(road.GetComponentsInChildren<Coin>().Length >= 12);
            Assert.Equal(2, MonsterManager.m_pIns.m_MonsterMap["Road1"].Count);

            // A second start stops at InitPanel with the IAPTips[0] offer. Answering yes without
            // payment closes it but saves no BoughtGame and grants no money.
            s.Restart();
            string second = s.Do("tap _Invoke_BeforeStartGame", "wait 0.3", "show");
            Assert.Contains("panel InitPanel", second);
            Assert.Contains("open IAPTips[0]", second);
            Assert.DoesNotContain("open IAPTips", s.Do("tap _invoke_BuyGame_Yes", "show"));
            Assert.Equal(0, DataEncry.PrefsIntGet("BoughtGame", 0));
            Assert.Equal(0, GameUIController.m_pIns.TotalMoney);
        }
    }

    [Fact]
    public void RunningAddsDistanceScoreAndSpeed()
    {
        using (Session s = Session.Run())
        {
            // Two seconds should cover 15 to 30 units and raise speed. The shown distance trails
            // the real one by 0 to 2. The score is 3 per unit, 10 per coin and 50 per ghost kill.
            float speed = SpeedManager.m_pIns.speed;
            string run = s.Do("wait 2", "show");
            GameUIController ui = GameUIController.m_pIns;
            Assert.InRange(ui.m_Distance, 15f, 30f);
            Assert.True(SpeedManager.m_pIns.speed > speed);
            int distance = Text(run, "m_StatsDistanceText");
            Assert.InRange(ui.m_Distance - distance, 0f, 2f);
            Assert.Equal(3 * distance + 10 * Text(run, "m_StatsCoinNumText") + 50 * Text(run, "m_StatsGhostKill"), Text(run, "m_ScoreText"));

            // At 245 the next second of running crosses 250, so exactly one ShowDistanceTip plays
            // and the tip shows 250.
            ui.m_Distance = 245f;
            Assert.Equal(1, Count(s.Do("wait 1"), "play ShowDistanceTip"));
            Assert.Contains("m_TipDistance = 250", s.Do("show"));
        }
    }

    [Fact]
    public void ADashTurnsByItselfOntoRoadsLaidFromTheCornerAndOldOnesGo()
    {
        using (Session s = Session.Run())
        {
            // A dash takes the corner by itself. The next road is placed at the turn position for
            // the side CanTurn picks, left checked first, shifted by the turn depth. It faces 90°
            // to that side, and the hero follows that heading.
            SpeedManager.m_pIns.StartDash(60f);
            GameObject firstMonster = MonsterManager.m_pIns.m_MonsterMap["Road1"][0];
            CreateRoadInfo from = SceneBuilder.m_pIns.GetCurrentRoad();
            s.RunWhile(() => SceneBuilder.m_pIns.GetCurrentRoad() == from);
            Transform next = SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.transform;
            bool left = SceneBuilder.CanTurn(from.m_Turn, true);
            Vector3 turnPos = (left ? from.m_Turn.m_leftTurnPos : from.m_Turn.m_rightTurnPos) + new Vector3(0f, 0f, from.m_TurnDepth);
            Assert.Equal(from.m_Obj.transform.TransformPoint(turnPos), next.position);
            Assert.Equal(from.m_Obj.transform.rotation * Quaternion.AngleAxis(left ? -90f : 90f, Vector3.up) * Vector3.forward, next.forward);
            Assert.Equal(next.forward, RoleControl.m_pIns.transform.forward);

            // Twelve more seconds reach at least Road4 with hp still 1. Only the current road and
            // the one before it remain, and Road1's first monster is destroyed along with its map
            // entry.
            string run = s.Do("wait 12", "show");
            Assert.Contains("hp=1 ", run);
            Assert.Contains("dead=False", run);
            int current = int.Parse(SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.name.Substring(4));
            Assert.True(current >= 4);
            List<GameObject> roads = Named("Road");
            Assert.Equal(2, roads.Count);
            Assert.Contains(roads, r => r.name == "Road" + (current - 1));
            Assert.True(firstMonster == null);
            Assert.False(MonsterManager.m_pIns.m_MonsterMap.ContainsKey("Road1"));

            // A road is as long as its sections, the corner last.
            CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
            // Each section's name, minus "(Clone)", parses back to its SectionType, and their
            // lengths must add up to m_Length. The turn depth is one normal section short of the
            // end.
            float length = 0f;
            foreach (GameObject section in Named("SECTION_").FindAll(g => g.transform.parent == road.m_Obj.transform))
            {
                length += SectionFactory.GetSingleton().GetSectionInfo((SectionType)Enum.Parse(typeof(SectionType), section.name.Replace("(Clone)", ""))).m_length;
            }
            Assert.Equal(length, road.m_Length);
            Assert.Equal(road.m_Length - SectionFactory.NORMAL_SECTION_LENGTH, road.m_TurnDepth);
            Assert.Contains("_TURNING", road.m_Turn.m_type.ToString());
        }
    }

    [Fact]
    public void CoinsLieWhereTheirLayoutSays()
    {
        using (Session s = Session.Menu())
        {
            s.Do("tap _Invoke_BeforeStartGame", "wait 0.2");
            // The road's coins must match one CoinListID layout in count and in order. Each coin
            // sits at its layout offset plus 0.5 up and COIN_DEPTH along the road.
            Coin[] coins = SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.GetComponentsInChildren<Coin>();
            Assert.Contains((CoinListID[])Enum.GetValues(typeof(CoinListID)), id =>
            {
                CoinListInfo layout = CoinListStaticData.GetSingleTon().getCoinList(id);
                return layout.m_Num == coins.Length && Array.TrueForAll(coins, c => c.transform.localPosition == new Vector3(0f, 0.5f, SceneBuilder.COIN_DEPTH) + layout.m_PosList[Array.IndexOf(coins, c)]);
            });
        }
    }

    [Fact]
    public void CoinsAreCountedAndPooled()
    {
        using (Session s = Session.Menu())
        {
            // ITEMS3 is redeemed before the run, ahead of the double-coins tap. With double coins
            // on, each pickup prints one "play Coins", while the shown count is twice m_CoinNum.
            s.Redeem("ITEMS3");
            s.Do("tap _Invoke_BeforeStartGame", "wait 0.3");
            Coin[] laid = SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.GetComponentsInChildren<Coin>();
            string run = s.Do("tap _invoke_UseDoubleCoins", "wait 2.5", "show");
            GameUIController ui = GameUIController.m_pIns;
            Assert.True(ui.m_CoinNum > 0);
            Assert.Equal(ui.m_CoinNum, Count(run, "play Coins"));
            Assert.Contains("m_CoinNumText = " + 2 * ui.m_CoinNum, run);
            // GetCoin hands back one of the coins first laid on this road, active again.
            GameObject again = SceneManager.m_pIns.GetCoin();
            Assert.Contains(laid, c => c.gameObject == again);
            Assert.True(again.activeSelf);
        }
    }

    [Fact]
    public void ObstaclesHurtAndTheLastHitKills()
    {
        using (Session s = Session.Menu())
        {
            s.Redeem("RICH");
            // Role2's skill gives hp 2, so the first obstacle, reached within four seconds with no
            // input, leaves hp 1.
            s.Do("tap _invoke_role2_skill1", "tap _Invoke_BeforeStartGame", "wait 0.3");
            Assert.Contains("hp=2", s.Do("show"));
            string hit = s.Do("wait 4", "show");
            Assert.Contains("play Hero2_BeAttack", hit);
            Assert.Contains("hp=1", hit);
            Assert.Contains("dead=False", hit);

            // After the turn, frames of 0.034 s run until death or 600 frames. block keeps the
            // current road's obstacle, which decides whether the burn or the block death picture
            // shows.
            s.TurnAtCorner();
            RoadBlock block = null;
            string death = "";
            for (int i = 0; i < 600 && !RoleControl.m_pIns.m_bDead; i++)
            {
                block = SceneBuilder.m_pIns.GetCurrentRoad().m_Block;
                death += s.Do("wait 0.034");
            }
            // The death animation plus 1.2 s more lead to FinishPanel with the free gift, and
            // TOTAL_GAMES reads 1.
            Assert.Contains("play Hero2_Death", death + s.Do("wait 1.2"));
            GameUIController ui = GameUIController.m_pIns;
            Assert.Equal(block.m_ID == BlockID.BLOCK_FireWall, ui.m_DeathPicBurn.renderer.enabled);
            Assert.Equal(block.m_ID != BlockID.BLOCK_FireWall, ui.m_DeathPicBlock.renderer.enabled);
            string finish = s.Do("show");
            Assert.Contains("panel FinishPanel", finish);
            Assert.Contains("open FreeGift", finish);
            Assert.Contains("dead=True", finish);
            Assert.Equal(1, DataEncry.PrefsIntGet("TOTAL_GAMES", 0));
        }
    }

    [Fact]
    public void PauseStopsTheHeroAndResumeCountsDown()
    {
        using (Session s = Session.Run())
        {
            // Escape pauses, and distance holds for a second. Resume counts down from 3 and still
            // holds distance at 1 after 2.2 s, then running resumes. Losing focus pauses again.
            Assert.Contains("panel PausePanel", s.Do("key Escape", "show"));
            float distance = GameUIController.m_pIns.m_Distance;
            s.Do("wait 1");
            Assert.Equal(distance, GameUIController.m_pIns.m_Distance);
            Assert.Contains("m_CountDown = 3", s.Do("tap _invoke_Resume", "show"));
            Assert.Contains("m_CountDown = 1", s.Do("wait 2.2", "show"));
            Assert.Equal(distance, GameUIController.m_pIns.m_Distance);
            s.Do("wait 1");
            Assert.True(GameUIController.m_pIns.m_Distance > distance);
            Assert.Contains("panel PausePanel", s.Do("focus false", "show"));
        }
    }

    [Fact]
    public void TheStartAreaFollowsTheHero()
    {
        using (Session s = Session.Run())
        {
            // After 3.2 s the sky dome sits at y −2 within 1 behind the hero, the shadow tracks at
            // 0.1 height, one lightning exists, and the camera stays 6 behind.
            s.Do("wait 3.2");
            Transform hero = RoleControl.m_pIns.transform;
            Assert.Equal(-2f, GameObject.Find("SkyDome").transform.position.y);
            Assert.InRange(hero.position.z - GameObject.Find("SkyDome").transform.position.z, 0f, 1f);
            Vector3 shadow = Shadow.m_pIns.transform.position;
            Assert.Equal(0.1f, shadow.y, 3);
            Assert.Equal(hero.position.z, shadow.z, 3);
            Assert.Single(Named("Lightning(Clone)"));
            Assert.Equal(hero.position.z - 6f, GameObject.Find("Camera").transform.position.z, 3);

            // Pausing and pressing Escape again returns to the start panel, as Session.Menu does:
            // the door animation stops and the hero is back at the origin.
            s.Do("key Escape", "wait 0.1", "key Escape");
            Assert.False(SceneStartObj.m_pIns.m_DoorAnim.isPlaying);
            Assert.Equal(Vector3.zero, RoleControl.m_pIns.transform.position);
        }
    }

    [Fact]
    public void TheObstacleFollowsTheRoadShape()
    {
        // GetBlockID replaces the requested block with one fitting the section's shape (wall, low
        // or high). It is checked four times, since the pick can vary.
        for (int i = 0; i < 4; i++)
        {
            Assert.Contains(new RoadBlock(BlockID.BLOCK_VINE, 0f, 0f, SectionShapeType.WALL).GetBlockID(), new[] { BlockID.BLOCK_FireWall, BlockID.BLOCK_Tree });
            Assert.Contains(new RoadBlock(BlockID.BLOCK_VINE, 0f, 0f, SectionShapeType.LOW).GetBlockID(), new[] { BlockID.BLOCK_FallTree, BlockID.BLOCK_Skull });
            Assert.Contains(new RoadBlock(BlockID.BLOCK_Tree, 0f, 0f, SectionShapeType.HIGH).GetBlockID(), new[] { BlockID.BLOCK_VINE, BlockID.BLOCK_CRYSTAL });
        }
    }

    [Fact]
    public void ReviveCutsOnlyAHighSpeed()
    {
        using (Session s = Session.Run())
        {
            // Revive takes REVIVE_REDUCE_SPEED off a speed of 20 but leaves a speed just below
            // REVIVE_TEST_SPEED unchanged.
            SpeedManager.m_pIns.speed = 20f;
            s.Do("tap _invoke_Revive");
            Assert.Equal(20f - SpeedManager.REVIVE_REDUCE_SPEED, SpeedManager.m_pIns.speed);
            SpeedManager.m_pIns.speed = SpeedManager.REVIVE_TEST_SPEED - 1f;
            s.Do("tap _invoke_Revive");
            Assert.Equal(SpeedManager.REVIVE_TEST_SPEED - 1f, SpeedManager.m_pIns.speed);
        }
    }

    [Fact]
    public void EachDistanceMarkShowsOnce()
    {
        using (Session s = Session.Menu())
        {
            GameUIController ui = GameUIController.m_pIns;
            // Traced: 240 shows nothing, 260 crosses 250 once, and 270 shows nothing new. 93000
            // runs unchecked, 94000 shows nothing, and 96000 crosses 95000 once, which stays as
            // the tip text.
            int[] distances = { 240, 260, 270, 93000, 94000, 96000 };
            int[] tips = { 0, 1, 0, -1, 0, 1 };
            for (int i = 0; i < distances.Length; i++)
            {
                ui.ProcDistanceTip(distances[i]);
                // Do with no commands only returns and clears what was printed. The second Do
                // keeps each step's output apart, including the step that goes unchecked.
                if (tips[i] >= 0) Assert.Equal(tips[i], Count(s.Do(), "play ShowDistanceTip"));
                s.Do();
            }
            Assert.Equal("95000", ui.m_TipDistance.Text);
        }
    }
}
