/*
 * Tests the fight in two ways. Some tests script separate game runs on data folders (Play.Run,
 * PlayFromMap) and read the screens printed after each line. Others use the shared in-process
 * game, advancing it with EngineLoop.Run, reading it with Program.Screen and sending local
 * commands with Handle. Because other InProcess tests expect that game in the home scene on the
 * owned career with its save as before, in-process fights end with BackHome, and save changes run
 * inside OnTheSaveAndBack. StagesWon builds won-stage folders for the scripted runs by sending the
 * fight's commands to the in-process save and copying the result out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Local;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using BrateLix.Scene.Monster;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using LitJson;
using UnityEngine;
using Xunit;
using static FightCorpse.Tests.InProcess;

namespace FightCorpse.Tests
{
    /// <summary>
    /// The fight: the tutorial after a new role (map 603), a stage's fight, its result and its loss, and the rules
    /// they rest on (FightCalculate, the finish conditions, FlightModel.OnSubmitFligthResult).
    /// </summary>
    [Collection(InProcess.Collection)]
    public class FightTests
    {
        [Fact]
        public void TutorialAfterANewRoleEndsInTheHomeSceneAndIsNotReplayed()
        {
            string data = Play.NewDataFolder();
            // Screens are counted from 1 by line: 6 is the tutorial scene after creating the role,
            // 8 the second tutorial step, 10 the fight without its window, 11 the end message
            // after 27 seconds, and 12 home.
            string[] screens = Play.Run(data, Play.NoServer(), "click OpenGameWindow/Bg1/btnSkip1", "click StartWindow/btnStart", "wait 3",
                "type CreateRoleWindow/txtName 勇者", "click CreateRoleWindow/btnCreate", "wait 2", "click NewStepWindow/offset/go/btnClick",
                "wait 2", "click NewStepWindow/offset/go/btnClick", "wait 3", "wait 27", "click NewStepWindow/offset/go/btnClick").Split("> ");
            Assert.Contains("scene NewStepScene", screens[6]);
            Assert.Contains("NewStepWindow/message/labMessage: 长官，丧尸冲进训练场了！", screens[6]);
            Assert.Contains("ControlPanelWindow/btnAuto/on: 自动战斗中", screens[6]);
            Assert.Contains("NewStepWindow/message/labMessage: 自动战斗已开启，消灭它们！", screens[8]);
            Assert.DoesNotContain("[NewStepWindow]", screens[10]);
            Assert.Contains("CharacterHeadHUD/labName: 丧尸", screens[10]);
            Assert.Contains("NewStepWindow/message/labMessage: 干得漂亮！回基地整顿吧。", screens[11]);
            Assert.Contains("scene HomeScene", screens[12]);

            // A second run on the same folder goes straight home; the tutorial is recorded as
            // done.
            string again = Play.Run(data, Play.NoServer(), "click StartWindow/btnStart", "wait 3");
            Assert.Contains("scene HomeScene", again);
            Assert.DoesNotContain("NewStep", again);
        }

        /// <summary>Enters a stage of city 1 from the in-process game's current scene, as the stage window's start does.</summary>
        static void EnterStage(int mapId, int difficulty = 1)
        {
            InProcess.EnterHome();
            // The difficulty is set before the request, and the elite test shows the entered stage
            // uses it. One second of engine time then lets the scene come up.
            SceneManager.Instance.CurFubenLevel = difficulty;
            SceneManager.Instance.RequestEnterScence(1, mapId);
            EngineLoop.Run(1f);
        }

        /// <summary>Lets time pass, a second at a time, until done says so or seconds have passed; returns the screen.</summary>
        static string RunUntil(Func<string, bool> done, float seconds)
        {
            string screen = Program.Screen();
            // done is checked before each step, so a screen that already satisfies it returns at
            // once. Otherwise at most seconds one-second steps run, and the last screen is
            // returned whether or not done was met, for the caller to assert on.
            for (float t = 0f; t < seconds && !done(screen); t += 1f)
            {
                EngineLoop.Run(1f);
                screen = Program.Screen();
            }
            return screen;
        }

        /// <summary>
        /// Waits for the home scene and turns its career preview (HomeScene.ShowOtherRole) back to the owned career,
        /// as the other in-process tests expect to find it.
        /// </summary>
        internal static void BackHome()
        {
            // Waits up to five seconds for the home scene with its info window.
            Assert.Contains("scene HomeScene", RunUntil(s => s.Contains("scene HomeScene") && s.Contains("[HomeInfoWnd]"), 5f));
            HomeScene home = (HomeScene)SceneManager.Instance.CurrentSence;
            while (home.CurCareer > RoleManager.Instance.roleBaseInfo.career) InProcess.Click("HomeInfoWnd/Bottom/btnPrev");
            while (home.CurCareer < RoleManager.Instance.roleBaseInfo.career) InProcess.Click("HomeInfoWnd/Bottom/btnNext");
        }

        static PlayerCharacter Player { get { return (PlayerCharacter)SceneManager.Instance.CurrentSence.Player; } }

        static string Bullets(string screen)
        {
            // 20 is the length of "Joystick/labBullet: "; the rest of that line, such as "30/30",
            // is returned trimmed.
            int at = screen.IndexOf("Joystick/labBullet: ");
            return screen.Substring(at + 20, screen.IndexOf('\n', at) - at - 20).Trim();
        }

        [Fact]
        public void StageFightsWaveByWaveThroughTheDoorToTheBoss()
        {
            EnterStage(101);
            string screen = Program.Screen();
            Assert.Contains("CharacterHeadHUD/labName: 幸存者", screen);
            Assert.Contains("ControlPanelWindow/btnAuto/on: 自动战斗中", screen);
            Assert.Contains("ControlPanelWindow/task/labTaskTip: 击败屠夫 0/1", screen);
            // The part after the slash is the full count. The auto fight is known to have fired
            // once the label stops reading full/full.
            string full = Bullets(screen).Split('/')[1];
            screen = RunUntil(s => Bullets(s) != full + "/" + full, 10f);
            Assert.NotEqual(full + "/" + full, Bullets(screen));

            Vector3 start = Player.transform.position;
            // Holding the thumb upward for a second must carry the player more than 3 along z and
            // turn auto fight off.
            Assert.True(UICamera.Hold(Program.FindByPath("Joystick/move/thumb"), 1f, new Vector2(0f, 80f)));
            Assert.True(Player.transform.position.z > start.z + 3f, "the held joystick moves the player");
            Assert.False(Player.isAutoFlight);
            Assert.DoesNotContain("自动战斗中", InProcess.Click("Joystick/btnReload"));
            // Reload must bring the count back to full/full within three seconds; then auto fight
            // is turned on again.
            Assert.Equal(full + "/" + full, Bullets(RunUntil(s => Bullets(s) == full + "/" + full, 3f)));
            Assert.Contains("ControlPanelWindow/btnAuto/on: 自动战斗中", InProcess.Click("ControlPanelWindow/btnAuto"));

            // Up to 40 seconds for auto fight to clear the first area and bring up the boss of
            // area 2.
            screen = RunUntil(s => s.Contains("ControlPanelWindow/boss/labName: 屠夫"), 40f);
            Assert.Contains("ControlPanelWindow/boss/labName: 屠夫", screen);
            Assert.NotNull(GameObject.Find("BoosAppearPanel"));
            Assert.NotNull(GameObject.Find("BossEffectMask"));
            // The boss effect mask must be gone once the boss panel has closed.
            RunUntil(s => GameObject.Find("BoosAppearPanel") == null, 4f);
            Assert.Null(GameObject.Find("BossEffectMask"));
            Assert.Equal(2, SceneManager.Instance.CurrentSence.CurArea.id);
            Assert.True(SceneManager.Instance.CurrentSence.SkillMonsterNum >= 5, "area 1's five zombies were killed");
            Assert.NotEmpty(DropManager.Instance.DropList);
            // A drop made at (70, 0, 50) must, half a second later, be within 1.5 of (70, 1, 50).
            GameObject dropped = BrateLix.Resources.ResourcesManager.Instance.InstantiateDrop("jinbi", new Vector3(70f, 0f, 50f));
            EngineLoop.Run(0.5f);
            Assert.True(Vector3.Distance(dropped.transform.position, new Vector3(70f, 1f, 50f)) < 1.5f, "a drop rises and falls where its monster died");
            Assert.True(GameObject.Find("door101").GetComponent<BralaVio.FightCorpse.Scene.Effect.ExitGateEffect>() != null, "the cleared area opened its door");

            SceneManager.Instance.EnterHomeScence();
            BackHome();
        }

        [Fact]
        public void EliteLevelFightsTheMonstersOfTheMapsAddedLevel()
        {
            EnterStage(101, 2);
            // With difficulty 2, a monster's level is its wave level (1 for area 1) plus the map's
            // middle, and its max hp comes from that level's row.
            RunUntil(s => BaseAIController.monsterList.Count > 0, 5f);
            MonsterVo zombie = (MonsterVo)BaseAIController.monsterList[0].DataVo;
            Assert.Equal(1 + MapManager.Instance.GeMapVOById(1, 101).middle, zombie.lv); // area 1's first wave is of level 1
            Assert.Equal(MonsterManager.Instance.GetMonsterVo(10001, zombie.lv).hp, zombie.maxHp);
            Assert.True(zombie.maxHp > MonsterManager.Instance.GetMonsterVo(10001, 1).hp, "the elite level's row, not level 1's");
            SceneManager.Instance.EnterHomeScence();
            BackHome();
        }

        internal static void CopyFiles(string from, string to)
        {
            // Only top-level files are copied, overwriting any of the same name.
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }

        /// <summary>Runs the local commands of act on the in-process save, then puts the save back as it was.</summary>
        internal static void OnTheSaveAndBack(Action act)
        {
            // The home scene is entered first, so the snapshot is of the save as the other tests
            // see it.
            InProcess.EnterHome();
            string before = Play.NewDataFolder();
            CopyFiles(InProcess.Folder, before);
            try { act(); }
            finally
            {
                // The folder is emptied before the snapshot is copied back, so files that act
                // created do not survive. BaseModle.dbCacheDic is cleared as well, so nothing act
                // put there outlives the restore.
                foreach (string file in Directory.GetFiles(InProcess.Folder))
                    File.Delete(file);
                CopyFiles(before, InProcess.Folder);
                BaseModle.dbCacheDic.Clear();
            }
        }

        /// <summary>
        /// A copy of the in-process role after the stages were won on the easy level by the local commands a fight sends
        /// (12005, then 15305), ten experience short of its next level.
        /// </summary>
        internal static string StagesWon(params int[] maps)
        {
            string won = Play.NewDataFolder();
            OnTheSaveAndBack(() =>
            {
                foreach (int map in maps)
                {
                    // The city is the map id divided by 100: map 102 is stage 102 of city 1,
                    // entered (12005) and then submitted with three stars (15305).
                    Handle(12005, new CCMD12005 { cityId = map / 100, mapId = map, model = 1 });
                    Handle(15305, new CCMD15305 { cityId = map / 100, mapId = map, score = 100, star = 3, goods_str = "", level = 1 });
                }
                BaseModle save = new BaseModle();
                // The stored exp is set to exp_lim less ten plus PLAYER_RAND_NUM, and command
                // 10060 then makes the save be written.
                LocalManager.Instance.UpdatePlayer("exp", (Int(save.PLAYER_INFO["exp_lim"]) - 10 + save.PLAYER_RAND_NUM).ToString());
                LocalManager.Instance.HandleCMD(10060, null); // the save is written after a command
                EngineLoop.Run(0.5f);
                // The won save is copied out before OnTheSaveAndBack restores the in-process
                // folder, so only the returned folder holds the wins.
                CopyFiles(InProcess.Folder, won);
            });
            return won;
        }

        /// <summary>Into the home scene, back to the owned career (HomeScene may preview another), the world map.</summary>
        static readonly string[] HomeToMap = { "click StartWindow/btnStart", "wait 3", "click HomeInfoWnd/Bottom/btnPrev",
            "click HomeInfoWnd/Bottom/btnPrev", "click HomeInfoWnd/Botton_Right/Map" };

        internal static string[] PlayFromMap(string data, params string[] lines)
        {
            string[] screens = Play.Run(data, Play.NoServer(), HomeToMap.Concat(lines).ToArray()).Split("> ");
            // Skips the output before the first line and the five HomeToMap screens, so index i is
            // the screen after lines[i].
            return screens.Skip(1 + HomeToMap.Length).ToArray();
        }

        static int Value(string screen, string label)
        {
            // Reads the first number after the label. When the label is missing, the group is
            // empty and int.Parse throws.
            return int.Parse(Regex.Match(screen, Regex.Escape(label) + @": (\d+)").Groups[1].Value);
        }

        static int Stars(string result)
        {
            // Counts lit-star sprite lines, such as "star2/star (sprite)".
            return Regex.Matches(result, @"star\d/star \(sprite\)").Count;
        }

        [Fact]
        public void WonStageShowsItsResultReplaysAndOpensTheWorldMapAgainWithItsStarsAndTheNextStage()
        {
            // Indices: 1 is city 201's stage window, 3 the fight, 4 its result, 5 the replay, 6
            // the replay's result, and 7 home with the world map.
            string[] screens = PlayFromMap(StagesWon(101, 102), "click WorldMap/btnNext", "click CityItem/201",
                "click FuBenWindow/Anchor_Left/MapInfo/btnStart", "click FuBenWindow/Anchor_Left/Other/btnStart", "wait 40",
                "click FightOverPanel/Anchor/offset/buttons/OneMore", "wait 40", "click FightOverPanel/Anchor/offset/buttons/back");
            Assert.Contains("CityItem/202/spLock/labLock: 未开启", screens[1]);
            int gold = Value(screens[1], "value0/labValue");
            Assert.Contains("scene NGameSence", screens[3]);
            string result = screens[4];
            // 70 experience on a role ten short of its level raises it by one, shown as the old
            // level plus 1.
            Assert.Contains("ScoreConent/labExp: 70", result);
            Assert.InRange(Value(result, "ScoreConent/labScore"), 1, 200);
            Assert.InRange(Stars(result), 1, 3);
            int level = int.Parse(Regex.Match(result, @"labOldLevel: Lv\.(\d+)").Groups[1].Value);
            Assert.Contains("PlayerLevelUpWin/Anchor/labNewLevel: Lv." + (level + 1), result);
            int won = Value(result, "ScoreConent/labGold");
            Assert.True(won >= 150, "the stage's own 150 gold at least");

            Assert.Contains("scene NGameSence", screens[5]);
            Assert.DoesNotContain("[FightOverPanel]", screens[5]);
            Assert.Contains("ControlPanelWindow/task/labTaskTip: 击败屠夫 0/1", screens[5]);
            string again = screens[6];
            Assert.Contains("ScoreConent/labExp: 70", again);
            // The replay's 70 experience does not reach the following level, so no level-up window
            // appears.
            Assert.DoesNotContain("[PlayerLevelUpWin]", again);
            int wonAgain = Value(again, "ScoreConent/labGold");

            string home = screens[7];
            Assert.Contains("scene HomeScene", home);
            // Home gold is the gold seen before the first fight plus both fights' winnings. The
            // stage keeps the better of the two star counts, and stage 202 is unlocked.
            Assert.Equal(gold + won + wonAgain, Value(home, "value0/labValue"));
            Assert.Contains("[WorldMap]", home);
            Assert.Equal(Math.Max(Stars(result), Stars(again)), Regex.Matches(home, @"CityItem/201/star\d \(sprite\): winstar01").Count);
            Assert.DoesNotContain("CityItem/202/spLock", home);
        }

        [Fact]
        public void SecondStageIsWonFromTheWorldMapAfterThePotionsAndOpensTheEliteLevelAndChapterTwo()
        {
            string data = StagesWon(101);
            ChallengeArenaTests.DrinkPotions(data, Play.NoServer()); // the next login counts the new level's attributes
            // with no level-up potion left, FuBenDetail names its MapInfo after the potion it shows: start from Other
            string[] screens = PlayFromMap(data, "click CityItem/102", "click FuBenWindow/Anchor_Left/Other/btnStart", "wait 30",
                "click FightOverPanel/Anchor/offset/buttons/back", "click HomeInfoWnd/Bottom/btnPrev", "click HomeInfoWnd/Bottom/btnPrev",
                "click HomeInfoWnd/Botton_Right/Map", "click CityItem/101", "click FuBenWindow/Anchor_Left/MapList/top/btnModel");
            Assert.Contains("ControlPanelWindow/player/labHp: 1300 /1300", screens[1]);
            Assert.Contains("ControlPanelWindow/task/labTaskTip: 限时击杀丧尸 0/12", screens[1]);
            string won = screens[2];
            Assert.Contains("ControlPanelWindow/task/labTaskTip: 限时击杀丧尸 12/12", won);
            Assert.Contains("FightOverPanel/Anchor/offset/victory (sprite): victory", won);
            Assert.InRange(Stars(won), 1, 3);
            Assert.Contains("CityItem/201/labName", screens[6]);
            Assert.DoesNotContain("CityItem/201/spLock", screens[6]);
            // One won stage opens the elite level (2) but not level 3.
            Assert.Contains("FuBenModelWindow/btnModel2/Label: 精英", screens[8]);
            Assert.DoesNotContain("btnModel2/Background (sprite): wtsmb03_dis", screens[8]);
            Assert.Contains("btnModel3/Background (sprite): wtsmb03_dis", screens[8]);
        }

        [Fact]
        public void DeathOpensReLifeWhoseUnpaidReviveGrantsNothingAndCancelGoesHome()
        {
            // an unlevelled player who stands still (auto-fight off): the first wave's zombies kill them before the 30 s run out
            string[] screens = PlayFromMap(StagesWon(101), "click CityItem/102", "click FuBenWindow/Anchor_Left/MapInfo/btnStart",
                "click FuBenWindow/Anchor_Left/Other/btnStart", "click ControlPanelWindow/btnAuto", "wait 25", "click ReLifePanel/Anchor/btnOK",
                "click ReLifePanel/Anchor/btnCancel");
            // Indices: 2 is the timed fight, 3 auto fight off, 4 death after 25 seconds, 5 the
            // unpaid revive and 6 cancel.
            Assert.Contains("ControlPanelWindow/task/labTaskTip: 限时击杀丧尸", screens[2]);
            string dead = screens[4];
            Assert.Contains("ReLifePanel/Anchor/labMessage: 你倒下了", dead);
            Assert.Contains("ReLifePanel/Anchor/btnOK/labReviveCost: ￥6", dead);
            Assert.Contains("ControlPanelWindow/player/labHp: 0 /", dead);
            // An unpaid revive leaves the panel open and the player at 0 hp.
            Assert.Contains("[ReLifePanel]", screens[5]);
            Assert.Contains("ControlPanelWindow/player/labHp: 0 /", screens[5]);
            Assert.Contains("scene HomeScene", screens[6]);
            // Cancel returns home without reopening the world map.
            Assert.DoesNotContain("[WorldMap]", screens[6]);
        }

        [Fact]
        public void DamageFallsWithDefenceAndCritsMultiplyIt()
        {
            InProcess.EnterHome();
            FightCalculate.Start();
            PlayerBaseVo player = RoleManager.Instance.roleBaseInfo;
            player.LType = LiveThingType.Player;
            SkillVo gun = SkillManager.Instance.GetSkillVOByTypeId(11000);
            // The expected inputs are the attack including the drop bonus moreAct, and penetration
            // and crit damage summed from the base and AttributeVo.
            int attack = RoleManager.Instance.attack + DropManager.Instance.moreAct, baseAct = player.attack;
            float penetration = player.penetration + RoleManager.Instance.AttributeVo.penetration;
            float critHurt = player.crit_hurt + RoleManager.Instance.AttributeVo.crit_hurt;

            // Two monster levels are tried, so the damage range is checked against two defences.
            foreach (int level in new[] { 1, 3 })
            {
                MonsterVo monster = MonsterManager.Instance.GetMonsterVo(10001, level);
                monster.LType = LiveThingType.Monster;
                // Example: attack 100, defence 20, penetration 0.1 give (100 - 20) * 0.9 = 72.
                // With a base attack of 60, 60 * 0.2 / 1.2 = 10 and 60 * 0.6 / 1.6 = 22.5 give a
                // range of 82 to 94. A crit hurt of 1.5 makes it 123 to 141.
                int damage = (int)((attack - monster.def) * (1f - penetration));
                int low = (int)(damage + baseAct * 0.2f / 1.2f), high = (int)(damage + baseAct * 0.6f / 1.6f);
                List<int> plain = new List<int>(), crits = new List<int>();
                int misses = 0;
                for (int i = 0; i < 400; i++)
                {
                    HitedVo hit = FightCalculate.GetFlightResult(player, monster, gun);
                    // hitedhp is checked against monster.hp read after each call, so the call must
                    // not lower it; every shot starts from the same hp.
                    Assert.Equal(monster.hp - hit.damage, hit.hitedhp);
                    // A zero-damage hit counts as a miss, so a plain hit must do at least low.
                    if (hit.damage == 0) misses++;
                    else if (hit.isBaoji) crits.Add(hit.damage);
                    else plain.Add(hit.damage);
                }
                Assert.All(plain, d => Assert.InRange(d, low, high));
                Assert.All(crits, d => Assert.InRange(d, (int)(low * critHurt), (int)(high * critHurt)));
                Assert.NotEmpty(crits);
                // Between 1 and 199 of the 400 shots may miss.
                Assert.True(misses > 0 && misses < 200, "the monster's dodge makes some shots miss");
                Assert.True(plain.Count > crits.Count, "crits are the rarer hits");
            }

            MonsterVo zombie = MonsterManager.Instance.GetMonsterVo(10001, 1);
            zombie.LType = LiveThingType.Monster;
            SkillVo bite = SkillManager.Instance.GetSkillVOByTypeId(12001);
            int bitten = 0;
            // The best of 50 bites must do at least 1 and at most three times the zombie's attack.
            for (int i = 0; i < 50; i++) bitten = Math.Max(bitten, FightCalculate.GetFlightResult(zombie, player, bite).damage);
            Assert.InRange(bitten, 1, zombie.attack * 3);
        }

        [Fact]
        public void FinishConditionsReadTheirTargetsAndTimeRunningOutFails()
        {
            InProcess.EnterHome();
            // Finish type 2 is a kill of 12 of object 12 within time 0.5, and type 0 has no target
            // count.
            MapCompleteTypeVO timed = MapManager.Instance.GetMapCompleteTypeVO(2);
            Assert.Equal(1, timed.type);
            Assert.Equal(12, timed.objId);
            Assert.Equal(12, timed.objNum);
            Assert.Equal(0.5f, timed.time);
            Assert.Equal(0, MapManager.Instance.GetMapCompleteTypeVO(0).objNum);
            // Each call returns a fresh object, so changing one does not change the table.
            Assert.NotSame(timed, MapManager.Instance.GetMapCompleteTypeVO(2));

            EnterStage(102);
            // The clock may have ticked a second or two while the stage was entered.
            Assert.Matches("ControlPanelWindow/task/labTime: 00:(30|29|28)", Program.Screen());
            // Setting the remaining time to 1 makes the failure alert come within the four-second
            // wait.
            SceneManager.Instance.CurrentSence.mapCompleteTypeVO.lTime = 1;
            string failed = RunUntil(s => s.Contains("[AlertWindow]"), 4f);
            Assert.Contains("AlertWindow/labMessage: 任务失败，返回基地", failed);
            Assert.Contains("ControlPanelWindow/task/labTime: 00:00", failed);
            InProcess.Click("AlertWindow/btnOK");
            BackHome();

            // the score: 60 for full hp, 10 a kill of the last combo, 0.2 off a second; against star2 60 and star3 90
            FightCalculate.Reset();
            // Full hp gives 60, which reaches star2 but not star3, so 2 stars; half hp falls short
            // of 60, so 1 star. FinalScore is read twice with the same answer.
            FightCalculate.FightOver(1f, 60, 90);
            Assert.Equal(60, FightCalculate.FinalScore().score);
            Assert.Equal(2, FightCalculate.FinalScore().star);
            FightCalculate.FightOver(0.5f, 60, 90);
            Assert.Equal(1, FightCalculate.FinalScore().star);
            // Three kills as the last combo add 30 to the full-hp 60, giving 90 and 3 stars.
            for (int i = 0; i < 3; i++) FightCalculate.KillMonster();
            FightCalculate.FightOver(1f, 60, 90);
            Assert.Equal(90, FightCalculate.FinalScore().score);
            Assert.Equal(3, FightCalculate.FinalScore().star);
        }



        static JsonData PlayerMap(JsonData answer, int mapId)
        {
            // Finds map mapId's row in player_map, or null, which makes the caller's indexing
            // throw.
            for (int i = 0; i < answer["player_map"].Count; i++)
                if (Int(answer["player_map"][i]["map_id"]) == mapId) return answer["player_map"][i];
            return null;
        }

        [Fact]
        public void SubmittedResultKeepsTheBestStarsPaysThePoolsGoldAndUnlocksTheNextStage()
        {
            // The three submissions change the in-process save, so they run inside
            // OnTheSaveAndBack.
            OnTheSaveAndBack(SubmitThreeTimes);
        }

        static void SubmitThreeTimes()
        {
            int startLevel = RoleManager.Instance.roleBaseInfo.level, level = startLevel;
            for (int round = 0; round < 3; round++)
            {
                JsonData entered = Handle(12005, new CCMD12005 { cityId = 1, mapId = 101, model = 1 });
                Assert.Equal(1, Int(entered["result"]));
                List<string> pool = new List<string>();
                for (int i = 0; i < entered["drop"].Count; i++) pool.Add(entered["drop"][i].ToString());
                // Each "1" the pool rolled pays 50 gold. Example: pool 1, 0, 1, 3 gives 100 pool
                // gold and picked "1|1|3|99", and the answer must pay 100 + 100 = 200. The
                // unrolled 99 adds nothing, and "0" entries are left out.
                int poolGold = pool.FindAll(id => id == "1").Count * 50;
                // every drop the pool rolled was picked up, and one it never rolled is sent too
                string picked = string.Join("|", pool.FindAll(id => id != "0")) + "|99";

                // Only the first round submits 3 stars; star_1 must stay 3 in the later rounds
                // while each round's own star is echoed.
                int star = round == 0 ? 3 : 1;
                JsonData result = Handle(15305, new CCMD15305 { cityId = 1, mapId = 101, areaId = 2, score = 950, star = star,
                    goods_str = picked, level = 1, monster_num = 7 });
                Assert.Equal(100 + poolGold, Int(result["gold"]));
                Assert.Equal(50, Int(result["exp"]));
                Assert.Equal(star, Int(result["star"]));
                Assert.Equal(3, Int(PlayerMap(result, 101)["star_1"]));
                // status_1 of 2 marks stage 101 as won, and stage 102 must be at least open.
                Assert.Equal(2, Int(PlayerMap(result, 101)["status_1"]));
                Assert.True(Int(PlayerMap(result, 102)["status_1"]) >= 1, "the next stage is open");
                // both levels in the player's own form, as FightOverPanel compares them
                JsonData info = result["playerinfo"];
                Assert.Equal(level, Int(result["old_level"]));
                // Each round's old level must equal the previous round's new level, both taken as
                // the stored level minus randnum.
                level = Int(info["level"]) - Int(info["randnum"]);
                Assert.Equal(level, Int(result["new_level"]));
            }
            // Three rounds of 50 experience take a level-1 role to level 2.
            if (startLevel == 1)
                Assert.Equal(2, level);
        }
    }
}
