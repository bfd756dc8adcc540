using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>
    /// Chapter 2's pickups and stage kinds, played from the world map: 203 (the trial gun, the trial skill, the free chest,
    /// the time item and the crates to collect), 204 (the refugee to protect, the buff and diamond drops), 205 (the paid chest).
    /// </summary>
    [Collection(InProcess.Collection)]
    public class PickupTests
    {
        /// <summary>The in-process role with stages up to 205 won, as a role with no skills (so that a trial skill drops).</summary>
        static readonly Lazy<string> won = new Lazy<string>(() =>
        {
            // Set inside the lambda and read after it, so the folder is made once however many
            // tests ask for it.
            string folder = null;
            FightTests.OnTheSaveAndBack(() =>
            {
                BrateLix.Local.DB.MData skills = new BrateLix.Local.SkillModel().M("skill");
                // The skill table is emptied and saved before StagesWon runs, so the folder it
                // returns holds a role with no skill and stage 203 has a trial skill to drop.
                skills.Clear();
                skills.Save();
                folder = FightTests.StagesWon(101, 102, 201, 202, 203, 204, 205);
            });
            return folder;
        });

        /// <summary>Starts a stage of chapter 2 on a copy of the save, then the lines; the screens from the stage's start on.</summary>
        static string[] Stage(int map, params string[] lines)
        {
            string data = Play.NewDataFolder();
            // Each call plays on its own copy, so what one stage run writes never reaches the won
            // save or another test.
            FightTests.CopyFiles(won.Value, data);
            // The first three screens are dropped. s[0] is then the stage's first screen and s[k]
            // the screen after the k-th added line; in warehouse, s[1] follows "wait 8" and s[15]
            // follows 再来一次.
            return FightTests.PlayFromMap(data, new[] { "click WorldMap/btnNext", "click CityItem/" + map,
                "click FuBenWindow/Anchor_Left/MapInfo/btnStart", "click FuBenWindow/Anchor_Left/Other/btnStart" }.Concat(lines).ToArray()).Skip(3).ToArray();
        }

        /// <summary>
        /// 203: the four carriers die where they stand, the chest carrier last; with the chest's window open the auto fight is
        /// turned off, then the player walks north over the gun (3 m), the skill (6 m) and the time item (8 m) to the crates
        /// at 16, 22 and 28 m, casting the skill at the second, where the next wave's zombies have caught up; then 再来一次.
        /// </summary>
        static readonly Lazy<string[]> warehouse = new Lazy<string[]>(() => Stage(203, "wait 8", "click ControlPanelWindow/btnAuto",
            "click DropJinXuan/Anchor/btnPay", "click GetGoodsWin/clickbg", "hold Joystick/move/thumb 0.6 0 80", "hold Joystick/move/thumb 1 0 80",
            "hold Joystick/move/thumb 1 0 80", "wait 2.5", "hold Joystick/move/thumb 1 0 80", "wait 2.5", "click Joystick/skill1",
            "hold Joystick/move/thumb 1 0 80", "wait 2.5", "wait 8", "click FightOverPanel/Anchor/offset/buttons/OneMore"));

        /// <summary>
        /// The text after "path: " up to the line's end, trimmed, from the first match. It is empty
        /// when the path is not on the screen.
        /// </summary>
        static string Label(string screen, string path)
        {
            // The path is escaped so that any regex characters in it match literally.
            return Regex.Match(screen, Regex.Escape(path) + ": ([^\n]*)").Groups[1].Value.Trim();
        }

        /// <summary>
        /// Reads the "m:s" clock, so "01:30" gives 90. A missing or malformed label makes int.Parse
        /// throw.
        /// </summary>
        static int Seconds(string screen)
        {
            string[] clock = Label(screen, "task/labTime").Split(':');
            return int.Parse(clock[0]) * 60 + int.Parse(clock[1]);
        }

        [Fact]
        public void TrialGunPickedUpChangesTheGunAndShowsItsIconAndTimer()
        {
            string[] s = warehouse.Value;
            // s[4] is the screen before the first walk and s[5] the one after it, which passes
            // over the gun at 3 m.
            Assert.DoesNotContain("ControlPanelWindow/tryWeapon", s[4]);
            Assert.Contains("EnterAreaWin/labMessage: 获得试用武器：", s[5]);
            Assert.Contains("SmallTip/labMessage: 攻击:+", s[5]);
            Assert.Contains("[TryWeaponTimer]", s[5]);
            Assert.Contains("buttons: ControlPanelWindow/tryWeapon", s[5]);
            // The bullet label differs once the trial gun replaces the player's own.
            Assert.NotEqual(Label(s[4], "Joystick/labBullet"), Label(s[5], "Joystick/labBullet"));
        }

        [Fact]
        public void TheStagesEndGivesThePlayerTheirOwnGunBack()
        {
            string[] s = warehouse.Value;
            // s[14] follows the last wait, with the trial gun still held; s[15] is the replay
            // after 再来一次.
            Assert.Contains("[FightOverPanel]", s[14]);
            Assert.Contains("[TryWeaponTimer]", s[14]);
            Assert.DoesNotContain("[FightOverPanel]", s[15]);
            Assert.DoesNotContain("TryWeapon", s[15]);
            // The replay's bullet label, after its '/', must match the one at the first stage
            // start, s[0].
            Assert.Equal(Label(s[0], "Joystick/labBullet").Split('/')[1], Label(s[15], "Joystick/labBullet").Split('/')[1]);
        }

        [Fact]
        public void TrialSkillGoesOnAButtonWhosePressHitsTheZombiesAround()
        {
            string[] s = warehouse.Value;
            // The skill button appears only after the walk over the skill at 6 m (s[6]), not after
            // the gun (s[5]).
            Assert.DoesNotContain("Joystick/skill1", s[5]);
            Assert.Contains("buttons: Joystick/skill1  Joystick/btnReload", s[6]);
            // the auto fight is off, so the gun is silent: the hits are the skill's, far above a zombie's bite
            Assert.Equal(Label(s[10], "Joystick/labBullet"), Label(s[11], "Joystick/labBullet"));
            // At least one hit number above 200 must be on the screen after the skill press.
            Assert.Contains(Regex.Matches(s[11], @"HUDText: -(\d+)"), m => int.Parse(m.Groups[1].Value) > 200);
        }

        [Fact]
        public void ChestCarriersChestOpensDropJinXuanWhichGrantsItsGoodsFree()
        {
            string[] s = warehouse.Value;
            // s[1] follows "wait 8", when the last carrier, the chest carrier, has died; the price
            // shown is 0.
            Assert.Contains("DropJinXuan/Anchor/labTitle: 金选宝箱", s[1]);
            Assert.Contains("DropJinXuan/Anchor/btnPay/labPrice: 0", s[1]);
            // s[3] follows the pay click and the goods window's dismissal, with the chest's window
            // gone.
            Assert.Contains("GetGoodsWin/Anchor/goodsList/WeaponItem/labCount", s[3]);
            Assert.DoesNotContain("[DropJinXuan]", s[3]);
        }

        [Fact]
        public void TimeCarriersItemIsPickedUpInTheTimedStage()
        {
            string[] s = warehouse.Value;
            Assert.Contains("task/labTime: ", s[0]);
            Assert.DoesNotContain("限时增加", s[5]);
            Assert.Contains("HUDText: 限时增加", s[6]);
        }

        [Fact]
        public void TimeItemAddsItsFifteenSecondsToTheClock()
        {
            string[] s = warehouse.Value;
            Assert.InRange(Seconds(s[6]) - Seconds(s[5]), 13, 15); // 15 s, less the second walked
        }

        [Fact]
        public void CratesAreCollectedByStandingBesideThem()
        {
            string[] s = warehouse.Value;
            Assert.Contains("task/labTaskTip: 收集物资 0/3", s[0]);
            // Collection takes standing time: at s[7] the bar is shown but the count is still 0.
            // It reaches 1 only after the 2.5 s wait, at s[8].
            Assert.Contains("CollectProBar/labName: 物资箱", s[7]);
            Assert.Contains("task/labTaskTip: 收集物资 0/3", s[7]);
            Assert.Contains("task/labTaskTip: 收集物资 1/3", s[8]);
            Assert.Contains("HUDText: 收集成功", s[8]);
        }

        [Fact]
        public void TheThirdCrateCollectedWinsTheStage()
        {
            string[] s = warehouse.Value;
            Assert.Contains("task/labTaskTip: 收集物资 2/3", s[10]);
            // s[12] is after the walk to the third crate, still unwon; s[13] is after standing
            // there, at 3/3; s[14] is after the final wait.
            Assert.DoesNotContain("[FightOverPanel]", s[12]);
            Assert.Contains("task/labTaskTip: 收集物资 3/3", s[13]);
            Assert.Contains("FightOverPanel/Anchor/offset/victory (sprite): victory", s[14]);
        }

        [Fact]
        public void ProtectedRefugeeSurvivesTheFightWhoseKillsDropBuffsAndDiamonds()
        {
            // Six 5-second waits, so s[6] is the screen 30 s into the stage.
            string[] s = Stage(204, "wait 5", "wait 5", "wait 5", "wait 5", "wait 5", "wait 5");
            Assert.Contains("task/labTaskTip: 保护难民，倒下即失败 0/1", s[0]);
            Assert.Contains(s, screen => screen.Contains("HUDText: 攻击+"));
            Assert.Contains(s, screen => screen.Contains("HUDText: 防御+"));
            Assert.Contains("FightOverPanel/Anchor/offset/victory (sprite): victory", s[6]);
            Assert.Contains("task/labTaskTip: 保护难民，倒下即失败 0/1", s[6]);
            Assert.True(int.Parse(Label(s[6], "ScoreConent/labCash")) >= 5, "a diamond drop was picked up");
        }

        [Fact]
        public void RefugeeLeftToTheZombiesDiesAndTheStageFails()
        {
            // Turning the auto fight off leaves the zombies to the refugee; s[2] is 14 s later.
            string[] s = Stage(204, "click ControlPanelWindow/btnAuto", "wait 14");
            Assert.Contains("task/labTaskTip: 保护难民，倒下即失败 1/1", s[2]);
            Assert.Contains("AlertWindow/labMessage: 任务失败，返回基地", s[2]);
        }

        [Fact]
        public void PaidChestUnpaidGrantsNothing()
        {
            // s[2] follows the pay click with no payment, and the window stays open; s[3] follows
            // the close.
            string[] s = Stage(205, "wait 6", "click DropZongJi/Anchor/btnPay", "click DropZongJi/Anchor/btnClose");
            Assert.Contains("DropZongJi/Anchor/labTitle: 终极宝箱", s[1]);
            Assert.Contains("DropZongJi/Anchor/btnPay/labPrice: 6", s[1]);
            Assert.Contains("[DropZongJi]", s[2]);
            Assert.DoesNotContain("[GetGoodsWin]", s[2]);
            Assert.DoesNotContain("[DropZongJi]", s[3]);
        }
    }
}
