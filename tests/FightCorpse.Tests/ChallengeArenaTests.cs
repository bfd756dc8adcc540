using System;
using System.Linq;
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>
    /// The endless challenge and the arena through the game server stand-in: two players, 勇者 and 鹰眼, each with their
    /// own data folder, play one after the other against one server, which learns each of them from what their client
    /// sends and gives ids in the order it first hears of them (a list row is named by its player's id); 鹰眼's role is
    /// FriendChatTests'.
    /// </summary>
    public class ChallengeArenaTests
    {
        /// <summary>Enters the home scene, turns back to the owned career, plays the lines and returns the screen after each.</summary>
        static string[] Home(string data, Play.Server server, params string[] more)
        {
            string[] start = { "click StartWindow/btnStart", "wait 3", "click HomeInfoWnd/Bottom/btnPrev", "click HomeInfoWnd/Bottom/btnPrev" };
            return Play.Run(data, server.Url, start.Concat(more).ToArray()).Split("> ").Skip(start.Length + 1)
                .Select(screen => screen.Substring(screen.IndexOf('\n') + 1)).ToArray();
        }

        const string Challenge = "click HomeInfoWnd/Botton_Right/Challenge";
        const string Arena = "click ChallengeWindow/Anchor/btnArena";
        const string List = "ArenaWindow/Anchor/List/listView/listContent/";
        const string Ranking = "ChallengeWindow/Anchor/listView/listContent/";
        const string Result = "ArenaResultWindow/Anchor/";
        const string Mine = "ArenaWindow/Anchor/PlayerMsg/GameObject/";
        const string ChallengesLeft = "MainInfoWindow/Anchor/Container/valueInfo/value1/labValue: ";

        /// <summary>The challenge: a zombie, then berserkers that kill; the player dies in the second wave.</summary>
        static readonly string[] ChallengeRun = { Challenge, "click ChallengeWindow/Anchor/btnStart", "wait 5", "wait 12", "click ChallengeResultWindow/Anchor/btnOK" };

        /// <summary>
        /// The two level-up potions of a new role, drunk before a fight that the player is to win: the next login counts
        /// the new level's attributes, and two players of one level fight too close to call.
        /// </summary>
        internal static void DrinkPotions(string data, string server)
        {
            Play.Home(data, server, "click HomeInfoWnd/Bottom/btnUpgrade", "click UseDaoJuWin/Anchor/btnOK", "click PlayerLevelUpWin/Anchor/btnOK",
                "click UseDaoJuWin/Anchor/btnOK", "click PlayerLevelUpWin/Anchor/btnOK");
        }

        /// <summary>An arena fight from the challenge list: the countdown, the fight (the player fights back automatically), the result and back home.</summary>
        static string[] Fight(string row, params string[] during)
        {
            return new[] { Challenge, Arena, "click " + List + row + "/buttons/btnViewInfo", "wait 1", "wait 1", "wait 1", "wait 1" }
                .Concat(during).Concat(new[] { "wait 25", "click " + Result + "btnOK" }).ToArray();
        }

        [Fact]
        public void ChallengeRunsWaveByWaveUntilThePlayerDiesAndRanksTheScore()
        {
            using (Play.Server server = new Play.Server())
            {
                string a = Play.DataFolderWithRole(), b = FriendChatTests.SecondPlayer();
                Home(b, server, ChallengeRun); // 鹰眼 (id 1) sets a score first
                string[] screens = Home(a, server, new[] { "click HomeInfoWnd/Bottom/btnNext", Challenge, "click BuyRoleWindow/btnClose",
                    "click HomeInfoWnd/Bottom/btnPrev", "click HomeInfoWnd/Bottom/btnPrev" }.Concat(ChallengeRun).Concat(new[] { "click ChallengeWindow/Anchor/btnAward" }).ToArray());
                Assert.Contains("FlowFontTips/labMsg: 请先购买该角色", screens[1]);
                Assert.Contains("[BuyRoleWindow]", screens[1]);

                Assert.Contains("ChallengeWindow/Anchor/labScore: 我的最高积分：0", screens[5]);
                Assert.Contains(Ranking + "1/labName: 鹰眼", screens[5]);
                Assert.Contains(Ranking + "1/labJingJi: 230", screens[5]);
                Assert.Contains("scene ChallengeScene", screens[6]);
                Assert.Contains("ControlPanelWindow/task/labWave: 无尽挑战 第1波", screens[6]);
                Assert.Contains("ControlPanelWindow/task/labWave: 无尽挑战 第2波", screens[7]);
                // two waves reached (100 each), the first wave's zombie: a kill in a row (10) and a kill (20)
                Assert.Contains("CharacterHeadHUD/labName: 暴怒丧尸", screens[8]);
                Assert.Contains("ChallengeResultWindow/Anchor/labLun/labValue: 第2波", screens[8]);
                Assert.Contains("ChallengeResultWindow/Anchor/labScore/labValue: 230分", screens[8]);
                Assert.Contains("ChallengeResultWindow/Anchor/Label/labGold: ", screens[8]);

                Assert.Contains("scene HomeScene", screens[9]);
                Assert.Contains("ChallengeWindow/Anchor/labScore: 我的最高积分：230", screens[9]);
                Assert.Contains(Ranking + "2/labName: 勇者", screens[9]);
                Assert.Contains(Ranking + "2/labJingJi: 230", screens[9]);
                string award = "ChallengeAwardWindow/rankAwardList/ListView/ListContent/ChallengeRankAwardItem/";
                Assert.Contains(award + "labRank: 1" + Environment.NewLine + "  " + award + "spAwardIcon (sprite): cash", screens[10]);
                Assert.Contains(award + "labRecod: 鹰眼", screens[10]);
            }
        }

        [Fact]
        public void ArenaChallengeCountsDownFightsAndReturnsToTheArenaWithTheNewRank()
        {
            using (Play.Server server = new Play.Server())
            {
                string a = Play.DataFolderWithRole(), b = FriendChatTests.SecondPlayer();
                Home(b, server);
                DrinkPotions(a, server.Url);
                string[] fight = Fight("1");
                string[] screens = Home(a, server, fight.Take(2).Concat(new[] { "click ArenaWindow/Anchor/List/tabs/btn2", "click ArenaWindow/Anchor/List/tabs/btn1" })
                    .Concat(fight.Skip(2)).Concat(new[] { "click " + Mine + "btnAward" }).ToArray());
                Assert.Contains(List + "1/labName: 鹰眼", screens[1]);
                Assert.Contains(List + "1/buttons/btnViewInfo/labTianZhan: 挑战", screens[1]);
                Assert.Contains(List + "ArenaFreshItem/btnViewInfo/Label: 换一批", screens[1]);
                Assert.Contains(Mine + "labScore: 积分：1000", screens[1]);
                Assert.Contains(Mine + "labRank: 排名：2", screens[1]);
                Assert.Contains(ChallengesLeft + "10/10", screens[1]);
                Assert.Contains(List + "2/labName: 勇者", screens[2]);
                Assert.Contains(List + "2/buttons/ranknum (sprite): arenajz02", screens[2]);

                Assert.Contains("scene ArenaScene", screens[4]);
                Assert.Contains("ArenaPanelWindow/Anchor/otherPlayerInfoBar/labName: 鹰眼", screens[4]);
                Assert.Contains("ArenaPanelWindow/Anchor/labTimer: 3", screens[5]);
                Assert.Contains("ArenaPanelWindow/Anchor/labTimer: 2", screens[6]);
                Assert.Contains("ArenaPanelWindow/Anchor/labTimer: 1", screens[7]);
                Assert.Contains("ArenaPanelWindow/Anchor/labTimer: READY", screens[8]);
                Assert.Contains("ArenaPanelWindow/Anchor/otherPlayerInfoBar/labHp: 0 /1100", screens[9]);
                Assert.Contains(Result + "labTitle1: 胜利", screens[9]);
                Assert.Contains(Result + "me/labScore1: 积分 20", screens[9]);
                Assert.Contains(Result + "me/labHonour1: 荣誉 20", screens[9]);
                Assert.Contains(Result + "other/labName2: 鹰眼", screens[9]);
                Assert.Contains(Result + "other/labScore2: 积分 -10", screens[9]);

                Assert.Contains("scene HomeScene", screens[10]);
                Assert.Contains(Mine + "labScore: 积分：1020", screens[10]);
                Assert.Contains(Mine + "labRank: 排名：1", screens[10]);
                Assert.Contains(ChallengesLeft + "9/10", screens[10]);
                Assert.Contains("MainInfoWindow/Anchor/Container/valueInfo/value2/labValue: 20", screens[10]);
                Assert.Contains(List + "1/buttons/win (sprite)", screens[10]);
                Assert.DoesNotContain(List + "1/buttons/btnViewInfo", screens[10]);
                // the award ranks name the arena's first players, not the challenge's
                Assert.Matches("ChallengeRankAwardItem/labRecod: 勇者[^>]*ChallengeRankAwardItem/labRecod: 鹰眼", screens[11]);
            }
        }

        [Fact]
        public void ArenaScoresAndRanksChangeAfterAWinAndALossAndTheLoserMayTakeRevenge()
        {
            using (Play.Server server = new Play.Server())
            {
                string a = Play.DataFolderWithRole(), b = FriendChatTests.SecondPlayer();
                Home(a, server);
                DrinkPotions(b, server.Url);
                string won = Home(b, server, Fight("1"))[7]; // 鹰眼 (id 2) beats 勇者 (id 1)
                Assert.Contains(Result + "labTitle1: 胜利", won);

                // 勇者 takes revenge from the fight records, lets go of the auto fight (the joystick) and falls
                string[] screens = Home(a, server, new[] { Challenge, Arena, "click ArenaWindow/Anchor/List/tabs/btn3" }
                    .Concat(Fight("2", "hold Joystick/move/thumb 0.3 60 60").Skip(2)).Concat(new[] { "click ArenaWindow/Anchor/List/tabs/btn2" }).ToArray());
                Assert.Contains(Mine + "labScore: 积分：990", screens[1]);
                Assert.Contains(Mine + "labRank: 排名：2", screens[1]);
                Assert.Contains(List + "2/labName: 鹰眼", screens[2]);
                Assert.Contains(List + "2/buttons/btnViewInfo/labFuChou: 复仇", screens[2]);
                Assert.Contains("scene ArenaScene", screens[3]);
                Assert.Contains(Result + "labTitle2: 失败", screens[9]);
                Assert.Contains(Result + "me/labScore1: 积分 -10", screens[9]);
                Assert.Contains(Result + "me/labHonour1: 荣誉 5", screens[9]);
                Assert.Contains(Result + "other/labScore2: 积分 10", screens[9]);

                Assert.Contains(Mine + "labScore: 积分：980", screens[10]);
                Assert.Contains(Mine + "labRank: 排名：2", screens[10]);
                string ranks = screens[11];
                Assert.True(ranks.IndexOf(List + "2/labName: 鹰眼") < ranks.IndexOf(List + "1/labName: 勇者"), ranks);
                Assert.Contains(List + "2/labJingJi: 1030", ranks);
                Assert.Contains(List + "1/labJingJi: 980", ranks);

                string records = Home(b, server, Challenge, Arena, "click ArenaWindow/Anchor/List/tabs/btn3")[2];
                Assert.Contains(List + "1/labName: 勇者", records);
                Assert.Contains(List + "1/buttons/win (sprite)", records);
                Assert.DoesNotContain(List + "1/buttons/btnViewInfo", records);
            }
        }

        [Fact]
        public void ArenaChallengeIsRefusedWhenNoneIsLeft()
        {
            using (Play.Server server = new Play.Server(challenges: 1))
            {
                string a = Play.DataFolderWithRole(), b = FriendChatTests.SecondPlayer();
                Home(b, server);
                DrinkPotions(a, server.Url);
                string[] screens = Home(a, server, Fight("1").Concat(new[] { "click " + List + "ArenaFreshItem/btnViewInfo", "click " + List + "1/buttons/btnViewInfo" })
                    .ToArray());
                Assert.Contains(ChallengesLeft + "1/10", screens[1]);
                Assert.Contains(Result + "labTitle1: 胜利", screens[7]);
                Assert.Contains(ChallengesLeft + "0/10", screens[8]);
                Assert.Contains(ChallengesLeft + "0/10  29:", screens[9]);
                Assert.DoesNotContain(List + "ArenaFreshItem/btnViewInfo/Label: 换一批", screens[9]); // the next refresh waits
                Assert.Contains(List + "1/buttons/btnViewInfo/labTianZhan: 挑战", screens[9]);
                Assert.Contains("FlowFontTips/labMsg: 今日挑战次数已用完", screens[10]);
                Assert.Contains("scene HomeScene", screens[10]);
            }
        }
    }
}
