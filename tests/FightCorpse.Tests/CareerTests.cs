/*
 * Drives career purchase through the game's own screens and commands. The first test runs a
 * separate game on a data folder holding a role: it scripts clicks and reads back the screen
 * printed after each one. The other two tests act on the shared in-process game of the InProcess
 * collection, so they never run at the same time as that collection's other tests. The static
 * payment answer and the career table row that these two tests change are put back in finally
 * blocks.
 */
using System.IO;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.VO.Player;
using BrateLix.Local;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using LitJson;
using SDK.Pay;
using UnityEngine;
using Xunit;
using static FightCorpse.Tests.InProcess;

namespace FightCorpse.Tests
{
    /// <summary>Previewing, buying and switching careers from the home scene.</summary>
    [Collection(InProcess.Collection)]
    public class CareerTests
    {
        [Fact]
        public void UnpaidCareerStaysLocked()
        {
            string data = Play.DataFolderWithRole();
            // Splitting at the prompt makes element i the output after the i-th scripted line,
            // counted from 1; element 0 is whatever was printed before the first line.
            string[] screens = Play.Run(data, Play.NoServer(), "click StartWindow/btnStart", "wait 3", "click HomeInfoWnd/Bottom/btnNext",
                "click HomeInfoWnd/Bottom/btnBuy", "click BuyRoleWindow/btnGet", "click BuyRoleWindow/btnClose",
                "click HomeInfoWnd/Botton_Right/Map").Split("> ");
            Assert.Contains("HomeInfoWnd/Bottom/btnBuy", screens[3]);
            Assert.Contains("BuyRoleWindow/role2 (sprite): seer_ztx_02", screens[4]);
            Assert.Contains("BuyRoleWindow/btnGet", screens[5]);
            // Without a paid answer, the get button leaves the buy window open and shows no
            // success tip.
            Assert.DoesNotContain("购买成功", screens[5]);
            Assert.Contains("HomeInfoWnd/Bottom/btnBuy", screens[6]);
            // value0 is the gold label, and it still shows the untouched 5000.
            Assert.Contains("value0/labValue: 5000", screens[6]);
            // Opening the map while an unbought career is previewed is refused with a tip and
            // reopens the buy window.
            Assert.Contains("FlowFontTips/labMsg: 请先购买该角色", screens[7]);
            Assert.Contains("[BuyRoleWindow]", screens[7]);
            // The purchase is only written to PlayerPrefs.json once it is paid, as the next test
            // shows.
            Assert.DoesNotContain("buy_role_2", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
        }

        [Fact]
        public void PaidCareerIsGrantedAndEquipped()
        {
            InProcess.EnterHome();
            InProcess.Click("HomeInfoWnd/Bottom/btnNext");
            InProcess.Click("HomeInfoWnd/Bottom/btnBuy");
            // AnswerPaid is static and shared by the in-process game, so it is reset in finally
            // even when the click throws; otherwise later tests would buy for free.
            PayManager.AnswerPaid = true;
            string bought;
            try { bought = InProcess.Click("BuyRoleWindow/btnGet"); }
            finally { PayManager.AnswerPaid = false; }
            Assert.Contains("FlowFontTips/labMsg: 购买成功", bought);
            Assert.DoesNotContain("[BuyRoleWindow]", bought);
            Assert.Contains("HomeInfoWnd/Bottom/btnEquip", bought);
            // The paid purchase puts goods 40100 into the backpack as well as marking role 2 as
            // bought.
            Assert.NotNull(GoodsListManage.Instance.getOneTypeGoods(40100));
            Assert.True(GamePrefsManager.Instance.isBuyRole(2));
            Assert.Contains("buy_role_2", File.ReadAllText(Path.Combine(InProcess.Folder, "PlayerPrefs.json")));

            // Equipping switches the avatar and the role's career to the bought one; this test
            // leaves career 2 equipped.
            string equipped = InProcess.Click("HomeInfoWnd/Bottom/btnEquip");
            Assert.Contains("FlowFontTips/labMsg: 切换角色成功", equipped);
            Assert.Contains("tetAvatar (sprite): seer_ztx_02", equipped);
            Assert.Equal(2, RoleManager.Instance.roleBaseInfo.career);
        }



        [Fact]
        public void ChangeCareerRecalculatesAndLiBaoGrantsItsGoods()
        {
            InProcess.EnterHome();
            int career = RoleManager.Instance.roleBaseInfo.career;
            // The test relies on GetCareerInfo handing back the same instance that command 30018
            // reads, so setting hp to 20 changes the bonus; the old value is restored in finally.
            CareerVO three = MapManager.Instance.GetCareerInfo(3);
            int hp = three.hp;
            three.hp = 20;
            try
            {
                // no parts or VIP: the career adds its percentage of the base hp
                JsonData player = Handle(30018, new CCMD30018 { career = 3 })["playerinfo"];
                // Player values in the answer carry randnum added on, so it is taken off before
                // comparing.
                int rand = Int(player["randnum"]);
                Assert.Equal(3, Int(player["career"]));
                // The career's hp of 20 is a percentage of base hp: with a base of 1000 the added
                // hp is 200, both stored plus randnum.
                Assert.Equal((Int(player["hp"]) - rand) * 20 / 100, Int(player["addtion_attribute"]["hp"]) - rand);
                int gold = Int(player["gold"]);

                // Command 30007 with id 8 must add 20000 gold, list goods 40200 first and report
                // two got goods.
                JsonData answer = Handle(30007, new CCMD30007 { id = 8 });
                Assert.Equal(gold + 20000, Int(answer["playerinfo"]["gold"]));
                Assert.Equal("40200", answer["goods"][0]["goods_id"].ToString());
                Assert.Equal(2, answer["gotGoods"].Count);
            }
            finally
            {
                three.hp = hp;
                // Switches back to the career the role had on entry, through the same command.
                Handle(30018, new CCMD30018 { career = career });
            }
        }
    }
}
