/*
 * These tests check the world map, the stage window, stage start and the chapter star chest in two
 * ways. Most of them replay click scripts through Play.Run against a copied data folder with no
 * server, then look for text in each rendered screen. The rest call the local command handler in
 * process through Handle and read the save through BaseModle. The in-process save is shared across
 * the collection, so each test that changes it either puts it back or works on a copy. The
 * won-chapter save is built once and copied for each test that needs it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BrateLix.Local;
using BrateLix.Net.Command;
using BrateLix.Scene;
using LitJson;
using UnityEngine;
using Xunit;
using static FightCorpse.Tests.InProcess;

namespace FightCorpse.Tests
{
    /// <summary>The world map, the stage window, starting a stage and the chapter's star chest.</summary>
    [Collection(InProcess.Collection)]
    public class WorldMapTests
    {
        /// <summary>Into the home scene, back to the owned career (HomeScene may preview another).</summary>
        static readonly string[] Home = { "click StartWindow/btnStart", "wait 3", "click HomeInfoWnd/Bottom/btnPrev", "click HomeInfoWnd/Bottom/btnPrev" };

        /// <summary>
        /// Opens the world map, then the first stage of chapter 1.
        /// </summary>
        static readonly string[] Stage101 = { "click HomeInfoWnd/Botton_Right/Map", "click CityItem/101" };

        /// <summary>Home, then the lines; the screens after each of the lines.</summary>
        static string[] PlayFromHome(string data, params string[] lines)
        {
            // Each script line produces one screen, and the pieces are split on the "> " prompt.
            string[] screens = Play.Run(data, Play.NoServer(), Home.Concat(lines).ToArray()).Split("> ");
            // Skipping 1 + Home.Length drops the text before the first prompt and the four home
            // screens, so index 0 is the screen after the first of the lines. With no lines, one
            // fewer is skipped, which keeps the last home screen; callers read that with Last().
            return screens.Skip(lines.Length == 0 ? Home.Length : 1 + Home.Length).ToArray();
        }


        /// <summary>The local save's player value without its random offset.</summary>
        static int Player(string field)
        {
            BaseModle model = new BaseModle();
            // The save holds the value plus PLAYER_RAND_NUM. A stored 1065 with an offset of 1000
            // reads as 65.
            return int.Parse(model.PLAYER_INFO[field].ToString()) - model.PLAYER_RAND_NUM;
        }

        static void SetEnergy(int energy)
        {
            // This is the inverse of Player: writing offset + energy makes Player("energy") return
            // energy.
            LocalManager.Instance.UpdatePlayer("energy", (new BaseModle().PLAYER_RAND_NUM + energy).ToString());
        }

        static int Value(string screen, string label)
        {
            // Reads the first number after "label: ". "value2/labValue: 65/65" gives 65. With no
            // match the group is empty and int.Parse throws, so the test fails.
            return int.Parse(Regex.Match(screen, Regex.Escape(label) + @": (\d+)").Groups[1].Value);
        }

        static void CopyFiles(string from, string to)
        {
            // Copies only top-level files and overwrites any that already exist; subfolders are
            // skipped.
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }

        /// <summary>
        /// A copy of the in-process role after both stages of chapter 1 were won with 3 stars on the
        /// easy level, by the local commands a fight sends (12005, then 15305): 6 stars, the elite level open.
        /// The in-process save is then put back as it was, so that the other in-process tests see a role that never fought.
        /// </summary>
        static readonly Lazy<string> chapterWon = new Lazy<string>(() =>
        {
            // Lazy runs this once per test run. Each caller then copies the result through
            // ChapterWon, so no test changes the shared won save.
            InProcess.EnterHome();
            LocalManager.Instance.HandleCMD(10060, null);
            EngineLoop.Run(0.5f);
            string before = Play.NewDataFolder(), won = Play.NewDataFolder();
            // Snapshot of the untouched save, used below to restore it.
            CopyFiles(InProcess.Folder, before);
            foreach (int map in new[] { 101, 102 })
            {
                // Enter the stage on the easy level, then report a 3-star win. Two stages at 3
                // stars make 6 stars.
                Handle(12005, new CCMD12005 { cityId = 1, mapId = map, model = 1 });
                Handle(15305, new CCMD15305 { cityId = 1, mapId = map, score = 100, star = 3, goods_str = "", level = 1 });
            }
            CopyFiles(InProcess.Folder, won);
            // Delete before copying back, so that no file created by the fights stays behind.
            foreach (string file in Directory.GetFiles(InProcess.Folder))
                File.Delete(file);
            CopyFiles(before, InProcess.Folder);
            // Without clearing the cache, later reads could still see the won values instead of
            // the restored files.
            BaseModle.dbCacheDic.Clear();
            return won;
        });

        static string ChapterWon()
        {
            string data = Play.NewDataFolder();
            CopyFiles(chapterWon.Value, data);
            return data;
        }

        [Fact]
        public void WorldMapOpensFromTheMenuAndTheMapObject()
        {
            // The screens follow the lines: 0 map, 1 closed, 2 map opened from the ditu01 object,
            // 3 chapter 2 page, 4 click on 101 there, 5 back to chapter 1, 6 click on 101.
            string[] screens = PlayFromHome(Play.DataFolderWithRole(), "click HomeInfoWnd/Botton_Right/Map", "click WorldMap/btnClose",
                "touch ditu01", "click WorldMap/btnNext", "click CityItem/101", "click WorldMap/btnPrev", "click CityItem/101");
            string map = screens[0];
            Assert.Contains("CityItem/labName: 荒野边境", map);
            Assert.Contains("CityItem/star1 (sprite): winstar02", map);
            Assert.Contains("CityItem/101/labName: 废弃营地", map);
            Assert.DoesNotContain("CityItem/101/spLock", map);
            Assert.Contains("CityItem/102/spLock/labLock: 未开启", map);
            Assert.Contains("CityItem/labName: 沙漠遗迹", map);
            Assert.Contains("CityItem/201/spLock/labLock: 未开启", map);
            Assert.DoesNotContain("[WorldMap]", screens[1]);
            // A fresh role has full energy, 65 of 65.
            Assert.Contains("value2/labValue: 65/65", screens[1]);
            Assert.Contains("[WorldMap]", screens[2]);
            // on chapter 2's page the first chapter's stage is not the focus; back on its page it opens
            Assert.DoesNotContain("[FuBenWindow]", screens[4]);
            Assert.Contains("[FuBenWindow]", screens[6]);
        }

        [Fact]
        public void StageDetailsAndTheChosenDifficultyReachTheStart()
        {
            string data = ChapterWon();
            // The screens are: 0 map, 1 stage window, 2 difficulty window, 3 elite chosen, 4
            // details start, 5 final start.
            string[] screens = PlayFromHome(data, Stage101.Concat(new[] { "click FuBenWindow/Anchor_Left/MapList/top/btnModel",
                "click FuBenModelWindow/btnModel2", "click FuBenWindow/Anchor_Left/MapInfo/btnStart", "click FuBenWindow/Anchor_Left/Other/btnStart" }).ToArray());
            string stage = screens[1];
            Assert.Contains("MapInfo/labName: 废弃营地", stage);
            Assert.Contains("MapInfo/labRCLevel: 推荐等级：1", stage);
            Assert.Contains("MapInfo/labInfo: 营地里游荡着被感染的士兵，清理干净。", stage);
            Assert.Contains("MapInfo/Dorp/Drop1", stage);
            // The stage was won with 3 stars in the copied save.
            Assert.Contains("CityItem/101/star3 (sprite): winstar01", stage);
            int energy = Value(stage, "MapInfo/Power/labPower");
            Assert.Contains("FuBenModelWindow/btnModel2/Label: 精英", screens[2]);
            Assert.Contains("FuBenModelWindow/btnModel3/Background (sprite): wtsmb03_dis", screens[2]);
            Assert.Contains("btnModel/Label: 精英", screens[3]);
            Assert.DoesNotContain("[FuBenModelWindow]", screens[3]);
            Assert.Contains("scene NGameSence", screens[5]);
            // Relaunching from the same folder shows the saved energy. Elite is level 2, and 5 × 2
            // = 10 points are charged.
            string home = PlayFromHome(data).Last();
            Assert.Equal(energy - 10, Value(home, "value2/labValue"));
        }

        [Fact]
        public void StartingAStageChargesItsEnergyAndAsksForTheFight()
        {
            string data = Play.DataFolderWithRole();
            // Screen 2 is the friend picker that the details start opens, and screen 3 is after
            // the final start.
            string[] screens = PlayFromHome(data, Stage101.Concat(new[] { "click FuBenWindow/Anchor_Left/MapInfo/btnStart",
                "click FuBenWindow/Anchor_Left/Other/btnStart" }).ToArray());
            Assert.Contains("[SelectFriendWindow]", screens[2]);
            Assert.Contains("Anchor_TOP/offset/Label: 选择好友", screens[2]);
            Assert.Contains("scene NGameSence", screens[3]);
            // The easy level costs 5, so 65 becomes 60.
            Assert.Contains("value2/labValue: 60/65", PlayFromHome(data).Last());
        }

        [Fact]
        public void StarChestGivesAReachedRowOnce()
        {
            // The screens are: 0 map, 1 stage window, 2 chest list, 3 3-star reward, 4 reward
            // closed, 5 second claim, 6 9-star row.
            string[] screens = PlayFromHome(ChapterWon(), Stage101.Concat(new[] { "click FuBenWindow/Anchor_Left/MapList/top/btnAward",
                "click 1_3/btnAward", "click GetGoodsWin/clickbg", "click 1_3/btnAward", "click 1_9/btnAward" }).ToArray());
            string chest = screens[2];
            Assert.Contains("listContent/1_3/labStar: X3", chest);
            Assert.Contains("listContent/1_9/bg (sprite): tanchuangmb02", chest);
            // With 6 stars the 3-star row is reached and has no grey background, while the 9-star
            // row keeps one.
            Assert.DoesNotContain("listContent/1_3/bg (sprite)", chest);
            int gold = Value(chest, "value0/labValue");
            Assert.Contains("GetGoodsWin/Anchor/labTitle: 获得奖励", screens[3]);
            Assert.Equal(gold + 1000, Value(screens[3], "value0/labValue"));
            Assert.DoesNotContain("[GetGoodsWin]", screens[4]);
            // A second claim of the same row only shows a tip.
            Assert.Contains("FlowFontTips/labMsg: 该奖励已经领取", screens[5]);
            Assert.DoesNotContain("[GetGoodsWin]", screens[5]);
            // 9 stars are not reached, so clicking that row gives nothing and gold stays at +1000.
            Assert.DoesNotContain("[GetGoodsWin]", screens[6]);
            Assert.Equal(gold + 1000, Value(screens[6], "value0/labValue"));
        }

        [Fact]
        public void EnterSceneChargesEachDifficultyAndRefusesWithoutEnergy()
        {
            InProcess.EnterHome();
            // Kept so that finally can restore the shared in-process save.
            int energy = Player("energy");
            try
            {
                // full, so that no energy comes back while the test runs
                SetEnergy(int.Parse(new BaseModle().PLAYER_INFO["max_energy"].ToString()));
                for (int model = 1; model <= 3; model++)
                {
                    int before = Player("energy");
                    JsonData answer = Handle(12005, new CCMD12005 { cityId = 1, mapId = 101, model = model });
                    Assert.Equal("101", answer["sceneid"].ToString());
                    // Levels 1, 2 and 3 cost 5, 10 and 15, which is 30 in all from a full bar.
                    Assert.Equal(before - 5 * model, Player("energy"));
                }
                SetEnergy(4);
                // 4 is below the easy cost of 5, so the command is refused and nothing is charged.
                Assert.Equal("体力不足", Handle(12005, new CCMD12005 { cityId = 1, mapId = 101, model = 1 })["error"].ToString());
                Assert.Equal(4, Player("energy"));

                // The same refusal through the scene manager keeps HomeScene and offers the energy
                // shop.
                SceneManager.Instance.RequestEnterScence(1, 101);
                EngineLoop.Run(1f);
                string refused = Program.Screen();
                Assert.Contains("scene HomeScene", refused);
                Assert.Contains("FlowFontTips/labMsg: 体力不足", refused);
                Assert.Contains("BuyPowerWin/Anchor/DaoJuListItem/labName: 体力药水", refused);
                Assert.Equal(4, Player("energy"));
                // The role has no energy potion, so buying is refused.
                Assert.Contains("FlowFontTips/labMsg: 道具数量不足", InProcess.Click("BuyPowerWin/Anchor/btnOK"));
                Assert.DoesNotContain("[BuyPowerWin]", InProcess.Click("BuyPowerWin/Anchor/btnClose"));

                // six minutes bring back one point (one each five minutes), not a full bar
                SetEnergy(0);
                // 360 seconds at one point per 300 seconds restores 1 point before the check. That
                // is still below 5, so the command is refused and energy reads 1.
                new BaseModle().PLAYER_INFO["last_energy_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 360;
                Assert.Equal("体力不足", Handle(12005, new CCMD12005 { cityId = 1, mapId = 101, model = 1 })["error"].ToString());
                Assert.Equal(1, Player("energy"));
            }
            finally
            {
                SetEnergy(energy);
            }
        }

        [Fact]
        public void FuBenAwardIsGivenOnlyOnce()
        {
            InProcess.EnterHome();
            int gold = Player("gold");
            // The first claim of the 9-star row gives two goods, which the gold check shows
            // include 3000 gold.
            Assert.Equal(2, Handle(30003, new CCMD30003 { cityId = 1, star = 9 })["gotGoods"].Count);
            Assert.Equal(gold + 3000, Player("gold"));
            JsonData again = Handle(30003, new CCMD30003 { cityId = 1, star = 9 });
            // Repeating the claim returns no gotGoods key and no gold.
            Assert.False(((System.Collections.IDictionary)again).Contains("gotGoods"));
            Assert.Equal(gold + 3000, Player("gold"));
        }
    }
}
