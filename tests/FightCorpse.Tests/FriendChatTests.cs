/*
 * Drives two game clients, 勇者 and 鹰眼, against one Play.Server and checks friend requests,
 * profiles, chat, fight ranks and a friend's help in a stage from the text screens each typed line
 * leaves. Most tests play each client as a separate run through Home, which returns one screen per
 * line. One test plays 勇者 in the test's own process through InProcess and EngineLoop. SecondPlayer
 * copies a 鹰眼 role, built once by secondRole, into a fresh folder. Most tests let 鹰眼 reach the
 * server first, and row paths such as List + "1/" rely on that order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BralaVio.FightCorpse.Scene.Characters.OtherPlayer;
using BralaVio.FightCorpse.Scene.Skill;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Scene;
using BrateLix.Scene.Friend;
using BrateLix.Scene.VO.Player;
using UnityEngine;
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>
    /// Friends, player profiles, chat and fight ranks through the game server stand-in: two players, 勇者 and
    /// 鹰眼, each with their own data folder, play one after the other against one server, which learns each
    /// of them from what their client sends. Ids are given in the order the server first hears of a player.
    /// A friend in a stage needs VIP, which only a payment gives: that test plays 勇者 in the test's own process.
    /// </summary>
    [Collection(InProcess.Collection)]
    public class FriendChatTests
    {
        /// <summary>
        /// Built once per test run and read only through SecondPlayer, so creating the role
        /// (skipping the opening, naming it 鹰眼) is paid for only once.
        /// </summary>
        static readonly Lazy<string> secondRole = new Lazy<string>(() =>
        {
            string data = Play.NewDataFolder();
            // Runs against Play.NoServer, so no server hears of 鹰眼 here; a test's server first
            // learns of it in that test's own run.
            Play.Run(data, Play.NoServer(), "click OpenGameWindow/Bg1/btnSkip1", "click StartWindow/btnStart", "wait 3",
                "type CreateRoleWindow/txtName 鹰眼", "click CreateRoleWindow/btnCreate", "wait 2");
            return data;
        });

        /// <summary>A fresh data folder holding a role named 鹰眼 (its own account).</summary>
        internal static string SecondPlayer()
        {
            string data = Play.NewDataFolder();
            // Copies only the top-level files of the shared folder, so each test can change its
            // own copy without touching the cached one.
            foreach (string file in Directory.GetFiles(secondRole.Value))
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            return data;
        }

        /// <summary>Enters the home scene, plays the lines and returns the screen after each (the typed line left out).</summary>
        static string[] Home(string data, Play.Server server, params string[] more)
        {
            // Skip(3) drops the screens of entering home, so entry i is the screen after more[i].
            // Substring past the first newline strips the echoed line; a screen with no newline is
            // kept whole, since IndexOf gives -1 and -1 + 1 is 0.
            return Play.Home(data, server.Url, more).Skip(3)
                .Select(screen => screen.Substring(screen.IndexOf('\n') + 1)).ToArray();
        }

        /// <summary>
        /// Prefix of a FriendWindow row. Rows are named by player id, so List + "1/" is 鹰眼 and List
        /// + "2/" is 勇者 whenever 鹰眼 was heard of first.
        /// </summary>
        const string List = "FriendWindow/Anchor/listView/listContent/";

        /// <summary>鹰眼 (id 1) is heard of first; 勇者 (id 2) asks from the recommended players, 鹰眼 agrees.</summary>
        static void Befriend(string a, string b, Play.Server server)
        {
            // Opening the friend window as 鹰眼 first is what makes the server hear of it first.
            Home(b, server, "click HomeInfoWnd/Left/Friend");
            // In the recommended tab 鹰眼 is row 1, and its btnAdd sends the request.
            Home(a, server, "click HomeInfoWnd/Left/Friend", "click FriendWindow/Anchor/tabs/btnRecommend", "click " + List + "1/buttons/btnAdd");
            // In the apply tab, btnViewInfo on 勇者's row 2 is the agree button (同意).
            Home(b, server, "click HomeInfoWnd/Left/Friend", "click FriendWindow/Anchor/tabs/btnApply", "click " + List + "2/buttons/btnViewInfo");
        }

        /// <summary>
        /// The line the home screen prints while the friend button shows its red dot; the tests
        /// expect it for a pending request and expect it gone once the request is handled.
        /// </summary>
        const string FriendDot = "HomeInfoWnd/Left/Friend/notice (sprite): redpoint";

        [Fact]
        public void AskedPlayerSeesTheRedDotAndAgrees()
        {
            using (Play.Server server = new Play.Server())
            {
                string a = Play.DataFolderWithRole(), b = SecondPlayer();
                // 鹰眼 goes first so that its id is 1.
                Home(b, server, "click HomeInfoWnd/Left/Friend");
                // touch beizi01 opens FriendWindow from the home scene itself, as asking[0] shows.
                string[] asking = Home(a, server, "touch beizi01", "click FriendWindow/Anchor/tabs/btnRecommend", "click " + List + "1/buttons/btnAdd");
                Assert.Contains("[FriendWindow]", asking[0]);
                Assert.Contains(List + "1/labName: 鹰眼", asking[1]);
                Assert.Contains(List + "1/buttons/btnAdd/labSel: 添加", asking[1]);
                Assert.Contains("FlowFontTips/labMsg: 好友申请已发送", asking[2]);

                // Waits for the home screen's poll so that the pending request shows as the red
                // dot in asked[0].
                string[] asked = Home(b, server, "wait 10", "click HomeInfoWnd/Left/Friend", "click FriendWindow/Anchor/tabs/btnApply",
                    "click " + List + "2/buttons/btnViewInfo", "click FriendWindow/Anchor/tabs/btnFriend", "click FriendWindow/Anchor/btnClose");
                Assert.Contains(FriendDot, asked[0]);
                Assert.Contains(List + "2/labName: 勇者", asked[2]);
                Assert.Contains(List + "2/buttons/btnViewInfo/labSel: 同意", asked[2]);
                Assert.Contains(List + "2/buttons/btnGive/labSel: 拒绝", asked[2]);
                // Once 鹰眼 agrees, the apply tab in asked[3] no longer has 勇者's row.
                Assert.DoesNotContain(List + "2/", asked[3]);
                Assert.Contains(List + "2/labName: 勇者", asked[4]);
                // The same btnViewInfo reads 删除 in the friend tab; a button's label depends on the
                // tab it is in.
                Assert.Contains(List + "2/buttons/btnViewInfo/labSel: 删除", asked[4]);
                // Closing the window with nothing pending leaves no red dot.
                Assert.DoesNotContain(FriendDot, asked[5]);

                // 勇者's friend tab now lists 鹰眼, and there btnGive is the profile button (资料).
                string[] friends = Home(a, server, "click HomeInfoWnd/Left/Friend", "click " + List + "1/buttons/btnGive");
                Assert.Contains(List + "1/labName: 鹰眼", friends[0]);
                Assert.Contains(List + "1/buttons/btnGive/labSel: 资料", friends[0]);
                Assert.Contains("UserInfoWindow/Anchor_TOP/Right/msgBox/labName: 名字：鹰眼", friends[1]);
            }
        }

        [Fact]
        public void FightRankRowOpensTheProfileWithItsAddButton()
        {
            using (Play.Server server = new Play.Server())
            {
                string a = Play.DataFolderWithRole(), b = SecondPlayer();
                // Opening the rank window as 鹰眼 first gives it id 1.
                Home(b, server, "click HomeInfoWnd/Bottom_Left/Rank");
                // listContent2 is the world list. Its row 1 opens 鹰眼's profile, and the profile's
                // add button sends a request.
                string[] screens = Home(a, server, "click HomeInfoWnd/Bottom_Left/Rank", "click FightRankWindow/listView2/listContent2/1",
                    "click UserInfoWindow/Anchor_TOP/PlayerMsg/btnAddFriend");
                string profile = screens[1];
                Assert.Contains("UserInfoWindow/Anchor_TOP/Right/msgBox/labName: 名字：鹰眼", profile);
                Assert.Contains("UserInfoWindow/Anchor_TOP/Right/msgBox/labID: ID：1", profile);
                Assert.Contains("UserInfoWindow/Anchor_TOP/Right/msgBox/labLevel: 等级：1", profile);
                Assert.Contains("UserInfoWindow/Anchor_TOP/Right/msgBox/expPro/txtProg: 0/100", profile);
                Assert.Contains("labMsg: 攻击 : 130 / 生命 : 1100 / 防御 : 55 / ", profile);
                Assert.Contains("UserInfoWindow/Anchor_TOP/PlayerMsg/gun1/WeaponItem/labEquip: E", profile);
                Assert.Contains("FlowFontTips/labMsg: 好友申请已发送", screens[2]);
            }
        }

        [Fact]
        public void StageListsTheFriendsAndChoosingOneWithoutVipOpensVipWindow()
        {
            using (Play.Server server = new Play.Server())
            {
                string a = Play.DataFolderWithRole(), b = SecondPlayer();
                // Befriends first so that 鹰眼 is on 勇者's friend list when the stage opens.
                Befriend(a, b, server);
                // screens[4] is the screen after btnStart, where SelectFriendWindow lists the
                // friends; screens[5] is the screen after choosing item_0 without VIP.
                string[] screens = Home(a, server, "click HomeInfoWnd/Bottom/btnPrev", "click HomeInfoWnd/Bottom/btnPrev", "click HomeInfoWnd/Botton_Right/Map",
                    "click CityItem/101", "click FuBenWindow/Anchor_Left/MapInfo/btnStart", "click SelectFriendWindow/Anchor/offset/friendList/ListView/ListContent/item_0");
                string item = "SelectFriendWindow/Anchor/offset/friendList/ListView/ListContent/item_0/";
                Assert.Contains(item + "labName: 鹰眼", screens[4]);
                Assert.Contains(item + "labId: 1", screens[4]);
                Assert.Contains(item + "labLevel: Lv1", screens[4]);
                Assert.Contains("FlowFontTips/labMsg: 成为VIP后才能邀请好友助战", screens[5]);
                Assert.Contains("[VipWindow]", screens[5]);
            }
        }

        [Fact]
        public void ChosenFriendOfAVipFightsBesideThePlayerInTheStage()
        {
            using (Play.Server server = new Play.Server())
            {
                // Only 鹰眼 runs as a separate run; 勇者 is played in this process.
                string b = SecondPlayer();
                Home(b, server, "click HomeInfoWnd/Left/Friend");
                // Points this process at the test's server. The finally block puts it back and
                // clears FightFriends, which is shared by everything in the process, whether or
                // not an assertion fails.
                InProcess.EnterHome();
                EngineLoop.ServerAddress = server.Url;
                try
                {
                    ShopTests.KeepingVip(() =>
                    {
                        InProcess.Click("HomeInfoWnd/Right/Vip");
                        // Paid on the VIP window's OK is the payment that grants VIP.
                        ShopTests.Paid("VipWindow/Anchor/btnOK");
                        // Sends 勇者's request to 鹰眼, who is row 1 in the recommended tab.
                        foreach (string path in new[] { "VipWindow/Anchor/btnClose", "HomeInfoWnd/Left/Friend", "FriendWindow/Anchor/tabs/btnRecommend",
                            List + "1/buttons/btnAdd", "FriendWindow/Anchor/btnClose" })
                            InProcess.Click(path);
                        // 鹰眼 agrees in its own run against the same server.
                        Home(b, server, "click HomeInfoWnd/Left/Friend", "click FriendWindow/Anchor/tabs/btnApply", "click " + List + "2/buttons/btnViewInfo");
                        FightTests.BackHome();
                        foreach (string path in new[] { "HomeInfoWnd/Botton_Right/Map", "CityItem/101", "FuBenWindow/Anchor_Left/MapInfo/btnStart" })
                            InProcess.Click(path);
                        // With VIP, choosing item_0 selects 鹰眼 at level 1 instead of opening
                        // VipWindow.
                        string chosen = InProcess.Click("SelectFriendWindow/Anchor/offset/friendList/ListView/ListContent/item_0");
                        Assert.Contains("SelectFriendWindow/Anchor/offset/selected/level1: Lv.1", chosen);
                        Assert.DoesNotContain("[VipWindow]", chosen);

                        Assert.Contains("scene NGameSence", InProcess.Click("FuBenWindow/Anchor_Left/Other/btnStart"));
                        // Entering the stage leaves exactly one fight friend, 鹰眼.
                        PlayerBaseVo fighter = Assert.Single(FriendManager.Instance.FightFriends);
                        Assert.Equal("鹰眼", fighter.name);
                        OtherPlayerCharacter friend = GameObject.Find("other_player_1").GetComponent<OtherPlayerCharacter>();
                        // The friend's FriendAIController follows the current scene's own player.
                        Assert.Same(SceneManager.Instance.CurrentSence.Player, friend.GetComponent<FriendAIController>().followTarget);
                        BaseAct act = friend.GetComponent<BaseAct>();
                        // Steps at most 300 frames of 1/30 s each, that is 10 s of play, and stops
                        // as soon as the friend's act shows skill 11000.
                        for (int frame = 0; frame < 300 && act.SkillID != 11000; frame++) EngineLoop.Run(1f / 30);
                        Assert.Equal(11000, act.SkillID); // the rifle's shot at a monster
                        SceneManager.Instance.EnterHomeScence();
                        FightTests.BackHome();
                    });
                }
                finally
                {
                    EngineLoop.ServerAddress = Play.NoServer();
                    FriendManager.Instance.FightFriends.Clear();
                }
            }
        }

        [Fact]
        public void ChatLineReachesTheOtherPlayerWithTheSendersNameAndARareLotteryWinIsANotice()
        {
            using (Play.Server server = new Play.Server())
            {
                string a = Play.DataFolderWithRole(), b = SecondPlayer();
                // sent[2] is the screen after btnSend: the line shows as 勇者:大家好 and the input is
                // emptied.
                string[] sent = Home(a, server, "click HomeInfoWnd/Bottom_Left/Chat", "type ChatWindow/Input/Input 大家好", "click ChatWindow/Input/Input/btnSend");
                Assert.Contains("[ChatWindow]", sent[0]);
                Assert.Contains("ChatWindow/messageList/messageContent/1/Labmessage: 勇者:大家好", sent[2]);
                Assert.Contains("ChatWindow/Input/Input (input): " + Environment.NewLine, sent[2]);

                // the home screen's first poll (10 s) brings the line before anything else makes ChatManager (the lottery's notice does)
                string[] read = Home(b, server, "wait 10", "touch zuozi02", "click BetWindow/Anchor/bets/cash/btnOne", "click MainInfoWindow/Anchor_back/Container/btnBack",
                    "click HomeInfoWnd/Bottom_Left/Chat", "click ChatWindow/messageList/messageContent/1", "click UserInfoWindow/Anchor_TOP/btnClose",
                    "click ChatWindow/messageList/messageContent/MessageItem/goods");
                // read[2] is the screen after the single draw (btnOne). The captured item name is
                // used again to match the notice and the tip.
                string won = Regex.Match(read[2], "goodsList/WeaponItem/labCount: (.+)").Groups[1].Value;
                Assert.Contains("ChatWindow/messageList/messageContent/1/Labmessage: 勇者:大家好", read[4]);
                // read[4] is the chat window after going back home. It holds 勇者's line and a
                // notice of 鹰眼's 5-star win with that item.
                Assert.Contains("ChatWindow/messageList/messageContent/MessageItem/Labmessage: 鹰眼 在抽奖中获得了5星" + won, read[4]);
                // Clicking 勇者's line (row 1) opens its sender's profile.
                Assert.Contains("UserInfoWindow/Anchor_TOP/Right/msgBox/labName: 名字：勇者", read[5]);
                // Clicking the notice's goods opens WeaponTip for the won item.
                Assert.Contains("WeaponTip/labName: " + won + Environment.NewLine, read[7]);
            }
        }

        [Fact]
        public void FightRanksOrderThePlayersByTheirReportedPower()
        {
            using (Play.Server server = new Play.Server())
            {
                string a = Play.DataFolderWithRole(), b = SecondPlayer();
                Home(b, server, "click HomeInfoWnd/Bottom/btnUpgrade", "click UseDaoJuWin/Anchor/btnOK"); // level 2 from the next login on
                // 勇者 needs to reach the server only once to appear in the world list.
                Home(a, server, "click HomeInfoWnd/Bottom_Left/Rank");
                string rank = Home(b, server, "click HomeInfoWnd/Bottom_Left/Rank")[0];
                // 鹰眼 reports 1425 and is first in both lists. Since the two are not friends, the
                // friend list has no row 2.
                Assert.Contains("FightRankWindow/labMyInfo: 我的战力1425 好友排名1 世界排名1", rank);
                Assert.Contains("FightRankWindow/listView1/listContent1/1/labName: 鹰眼", rank);
                Assert.DoesNotContain("listContent1/2/", rank);
                // Cuts from the world list onward, so rows of the friend list cannot satisfy the
                // checks below.
                string world = rank.Substring(rank.IndexOf("listContent2"));
                // Ordered by power: 1425 ranks above 1310, and ranks 1 and 2 show arenajz01 and
                // arenajz02.
                Assert.True(world.IndexOf("listContent2/1/labName: 鹰眼") < world.IndexOf("listContent2/2/labName: 勇者"), world);
                Assert.Contains("listContent2/1/buttons/ranknum (sprite): arenajz01", world);
                Assert.Contains("listContent2/1/labJingJi: 1425", world);
                Assert.Contains("listContent2/2/buttons/ranknum (sprite): arenajz02", world);
                Assert.Contains("listContent2/2/labJingJi: 1310", world);
            }
        }

        [Fact]
        public void AskingOneselfOrAFriendIsRefusedAndRefusingOrDeletingClearsTheLists()
        {
            using (Play.Server server = new Play.Server())
            {
                string a = Play.DataFolderWithRole(), b = SecondPlayer();
                // Opens the search tab and searches for 勇者's own name; both of 勇者's runs below
                // start with it.
                string[] search = { "click HomeInfoWnd/Left/Friend", "click FriendWindow/Anchor/tabs/btnSearch", "type FriendWindow/Anchor/search/txtName 勇者",
                    "click FriendWindow/Anchor/search/btnSearch" };
                // 鹰眼 first, so it is row 1 and 勇者 is row 2.
                Home(b, server, "click HomeInfoWnd/Left/Friend");
                string[] self = Home(a, server, search.Concat(new[] { "click " + List + "2/buttons/btnAdd", "type FriendWindow/Anchor/search/txtName 鹰眼",
                    "click FriendWindow/Anchor/search/btnSearch", "click " + List + "1/buttons/btnAdd" }).ToArray());
                // Searching for oneself lists 勇者 as row 2. Adding it gives the refusal in self[4],
                // while adding 鹰眼 sends a request (self[7]).
                Assert.Contains(List + "2/labName: 勇者", self[3]);
                Assert.Contains("FlowFontTips/labMsg: 不能添加自己为好友", self[4]);
                Assert.Contains("FlowFontTips/labMsg: 好友申请已发送", self[7]);

                // In the apply tab btnGive is the refuse button (拒绝). refused[2] shows the row
                // gone, and closing leaves no red dot.
                string[] refused = Home(b, server, "click HomeInfoWnd/Left/Friend", "click FriendWindow/Anchor/tabs/btnApply",
                    "click " + List + "2/buttons/btnGive", "click FriendWindow/Anchor/btnClose");
                Assert.Contains(List + "2/labName: 勇者", refused[1]);
                Assert.DoesNotContain(List + "2/", refused[2]);
                Assert.DoesNotContain(FriendDot, refused[3]);

                Befriend(a, b, server);
                // again[6] is the screen after adding an existing friend, again[7] the friend tab
                // with 鹰眼, and again[8] the screen after its 删除 button.
                string[] again = Home(a, server, search.Concat(new[] { "type FriendWindow/Anchor/search/txtName 鹰眼", "click FriendWindow/Anchor/search/btnSearch",
                    "click " + List + "1/buttons/btnAdd", "click FriendWindow/Anchor/tabs/btnFriend", "click " + List + "1/buttons/btnViewInfo" }).ToArray());
                Assert.Contains("FlowFontTips/labMsg: 对方已经是你的好友", again[6]);
                Assert.Contains(List + "1/labName: 鹰眼", again[7]);
                Assert.DoesNotContain(List + "1/", again[8]);

                // Deleting on 勇者's side also removes 勇者 from 鹰眼's friend list.
                string[] deleted = Home(b, server, "click HomeInfoWnd/Left/Friend");
                Assert.DoesNotContain(List + "2/", deleted[0]);
            }
        }

        [Fact]
        public void ChatLineIsTrimmedFilteredAndCutAndAnEmptyOneIsNotSent()
        {
            using (Play.Server server = new Play.Server())
            {
                // Sixty characters, ten more than a sent line keeps.
                string line = "这一行一共有六十个字这一行一共有六十个字这一行一共有六十个字这一行一共有六十个字这一行一共有六十个字这一行一共有六十个字";
                // Types two leading ideographic spaces before the text, then sends once more with
                // the input empty, then sends the long line.
                string[] screens = Home(Play.DataFolderWithRole(), server, "click HomeInfoWnd/Bottom_Left/Chat",
                    "type ChatWindow/Input/Input \u3000\u3000你这个笨蛋", "click ChatWindow/Input/Input/btnSend",
                    "click ChatWindow/Input/Input/btnSend", "type ChatWindow/Input/Input " + line, "click ChatWindow/Input/Input/btnSend");
                string content = "ChatWindow/messageList/messageContent/1/Labmessage: ";
                // The leading spaces are trimmed and the filtered word is starred.
                Assert.Contains(content + "勇者:你这个**" + Environment.NewLine, screens[2]);
                // Counts the prefix: screens[3], after the empty send, still holds one message, so
                // nothing was sent.
                Assert.Equal(1, screens[3].Split(content).Length - 1);
                // The long line is cut to its first 50 characters, and screens[5] holds two
                // messages.
                Assert.Contains(content + "勇者:" + line.Substring(0, 50) + Environment.NewLine, screens[5]);
                Assert.Equal(2, screens[5].Split(content).Length - 1);
            }
        }
    }
}
