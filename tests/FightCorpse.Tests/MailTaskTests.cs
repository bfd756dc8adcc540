/*
 * Checks mail, tasks, the picture book, the appearance window and the home red dots in two ways.
 * PlayHome tests run a separate game on a fresh folder with a role and read its screens; their
 * indices count two opening steps, so screens[k + 2] follows the k-th extra step. The other tests
 * drive the shared in-process game: they enter home once, add mail or picture-book rows through
 * BaseModle, send commands through Handle and read the player row. They compare gains against
 * values read at their start and put back the bag size and pay answer they change.
 */
using System.Linq;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Mail;
using LitJson;
using SDK.Pay;
using UnityEngine;
using Xunit;
using static FightCorpse.Tests.InProcess;

namespace FightCorpse.Tests
{
    /// <summary>
    /// Mail, tasks, the picture book, the appearance window and the home buttons' red dots. A new role of
    /// career 1 holds the rifle 40000 (picture book row 40000_1, 10 cash) and the tasks 1 (own a rifle:
    /// the goods tasks are counted when mail is claimed) and 3; claiming task 1 brings task 2.
    /// </summary>
    [Collection(InProcess.Collection)]
    public class MailTaskTests
    {
        /// <summary>
        /// Makes a new data folder with a role on each call, so these runs don't see the in-process
        /// game's changes.
        /// </summary>
        static string[] PlayHome(params string[] more)
        {
            return Play.Home(Play.DataFolderWithRole(), Play.NoServer(), more);
        }

        /// <summary>
        /// These are the screen lines of the three red-dot sprites; a screen that contains one is
        /// showing that dot.
        /// </summary>
        const string TaskDot = "HomeInfoWnd/Left/Task/notice (sprite): redpoint";
        const string MailDot = "HomeInfoWnd/Left/Mail/notice (sprite): redpoint";
        const string UpgradeDot = "HomeInfoWnd/Bottom/btnUpgrade/notice (sprite): redpoint";

        [Fact]
        public void MailOfAFullBagIsReadAndClaimedOnce()
        {
            InProcess.EnterHome();
            InProcess.Click("HomeInfoWnd/Bottom/btnNext");
            InProcess.Click("HomeInfoWnd/Bottom/btnNext");
            InProcess.Click("HomeInfoWnd/Bottom/btnBuy");
            // StaticM gives the player row the purchase reads, so a zero cell_num makes the bag
            // full. The finally block restores it and the pay answer even if the click's assertion
            // fails.
            MData player = BaseModle.StaticM("player");
            JsonData cells = player["cell_num"];
            player["cell_num"] = 0; // no room left in the bag: the career's sniper rifle goes to the mail
            PayManager.AnswerPaid = true;
            string bought;
            try { bought = InProcess.Click("BuyRoleWindow/btnGet"); }
            finally { PayManager.AnswerPaid = false; player["cell_num"] = cells; }
            Assert.Contains("背包已满，物品已放入邮件", bought);
            // Single also asserts that exactly one mail exists. Its key is the mail id used in the
            // window paths below.
            int id = MailManager.Instance.mailList.Keys.Single();
            // The rifle count is taken before the claim, so the claim is checked as +1 whatever
            // the shared game already held.
            int rifles = GoodsListManage.Instance.GetGoodsCountById(40200);

            string mail = InProcess.Click("HomeInfoWnd/Left/Mail");
            Assert.Contains("btnXianShi/notice (sprite): redpoint", mail);
            string list = InProcess.Click("MailWindow/Anchor/List/tabs/btnXianShi");
            Assert.Contains("listContent/" + id + "/labTitle: 背包已满", list);
            string detail = InProcess.Click("MailWindow/Anchor/List/listView/listContent/" + id);
            Assert.Contains("MailDetailWindow/Anchor/labContent: 您的背包已满", detail);
            Assert.Contains("MailDetailWindow/Anchor/goods_content/labawardNum: X1", detail);
            Assert.Contains("MailDetailWindow/Anchor/btnGetAll/Label: 领取", detail);

            string claimed = InProcess.Click("MailDetailWindow/Anchor/btnGetAll");
            Assert.Contains("[GetGoodsWin]", claimed);
            Assert.DoesNotContain("[MailDetailWindow]", claimed);
            Assert.DoesNotContain("listContent/" + id, claimed);
            Assert.Equal(rifles + 1, GoodsListManage.Instance.GetGoodsCountById(40200));

            InProcess.Click("GetGoodsWin/clickbg");
            // A second claim-all, with no mail left, opens no reward window, and the count stays
            // at +1.
            string again = InProcess.Click("MailWindow/Anchor/btnGetAll");
            Assert.DoesNotContain("[GetGoodsWin]", again);
            Assert.Equal(rifles + 1, GoodsListManage.Instance.GetGoodsCountById(40200));
            string home = InProcess.Click("MailWindow/Anchor/btnClose");
            Assert.DoesNotContain("[MailWindow]", home);
            Assert.DoesNotContain(MailDot, home);
            // These two clicks undo the two btnNext clicks at the start, leaving the home view
            // where EnterHome put it.
            InProcess.Click("HomeInfoWnd/Bottom/btnPrev");
            InProcess.Click("HomeInfoWnd/Bottom/btnPrev");
        }

        [Fact]
        public void DoneTaskIsClaimedAndTheNextOneAppears()
        {
            // The mail is claimed first, which counts the goods tasks. Then the first entry's
            // reward is claimed, and the third entry's detail is opened and closed.
            string[] screens = PlayHome("click HomeInfoWnd/Left/Mail", "click MailWindow/Anchor/btnGetAll", "click MailWindow/Anchor/btnClose",
                "click HomeInfoWnd/Left/Task", "click TaskWindow/Anchor/listView/listContent/1/buttons/btnViewInfo", "click GetGoodsWin/clickbg",
                "click TaskWindow/Anchor/listView/listContent/3", "click TaskDetailWindow/btnOK", "click TaskWindow/Anchor/btnClose");
            string tasks = screens[6];
            Assert.Contains("listContent/1/labName: 收藏枪械 (1/1)", tasks);
            Assert.Contains("listContent/1/buttons/btnViewInfo/labText: 领取奖励", tasks);
            Assert.Contains("listContent/2/labName: 初次出征 (0/1)", tasks);
            Assert.True(tasks.IndexOf("listContent/1/labName") < tasks.IndexOf("listContent/2/labName"));

            // After the claim the cash shows 100 + 10 = 110, the reward window shows x10, and the
            // claimed entry has left the list.
            Assert.Contains("value1/labValue: 110", screens[7]);
            Assert.Contains("GetGoodsWin/Anchor/goodsList/WeaponItem/labCount:  x10", screens[7]);
            Assert.DoesNotContain("listContent/1/labName", screens[7]);
            Assert.Contains("listContent/3/labName: 强化枪械 (0/1)", screens[7]);
            Assert.Contains("listContent/3/icon (sprite): redeg01", screens[8]);

            Assert.Contains("TaskDetailWindow/labTitle: 强化枪械 (0/1)", screens[9]);
            Assert.Contains("TaskDetailWindow/awards/award0/labValue: 1000", screens[9]);
            // Opening entry 3's detail switches its icon sprite from redeg01 to challengebt02.
            // Closing the detail and then the list leaves no task dot.
            Assert.Contains("listContent/3/icon (sprite): challengebt02", screens[9]);
            Assert.DoesNotContain("[TaskDetailWindow]", screens[10]);
            Assert.DoesNotContain("[TaskWindow]", screens[11]);
            Assert.DoesNotContain(TaskDot, screens[11]);
        }

        [Fact]
        public void PictureBookRewardIsClaimedOnce()
        {
            string[] screens = PlayHome("touch yifugui01", "click TuJianWindow/Anchor/listView/listContent/40000_1/btnGet",
                "click GetGoodsWin/clickbg", "click TuJianWindow/Anchor/listView/listContent/40000_1/btnGet", "click MainInfoWindow/Anchor_back/Container/btnBack");
            Assert.Contains("listContent/40000_1/labName: 制式步枪", screens[3]);
            Assert.Contains("listContent/40000_1/labAward: 奖励钻石 10", screens[3]);
            Assert.Contains("listContent/40000_1/btnGet/Label: 领取", screens[3]);
            Assert.Contains("value1/labValue: 110", screens[4]);
            Assert.Contains("GetGoodsWin/Anchor/goodsList/WeaponItem/labCount:  x10", screens[4]);
            // One claim pays 10 cash, so 110 shows, and relabels the button. The second press, in
            // screens[6], opens no reward window and leaves the cash at 110.
            Assert.Contains("listContent/40000_1/btnGet/Label: 已领取", screens[4]);
            Assert.DoesNotContain("[GetGoodsWin]", screens[6]);
            Assert.Contains("value1/labValue: 110", screens[6]);
            Assert.DoesNotContain("[TuJianWindow]", screens[7]);
        }

        [Fact]
        public void AppearanceWindowShowsTheOutfitAndReturnsHome()
        {
            string[] screens = PlayHome("click HomeInfoWnd/Bottom_Left/Avatar", "click ChangeAvatarWindow/Anchor/PlayerMsg/btnTrunLeft",
                "click ChangeAvatarWindow/Anchor/btnClose");
            Assert.Contains("ChangeAvatarWindow/Anchor/labTitle: 形象", screens[3]);
            Assert.Contains("PlayerMsg/clothes/Label: 衣服", screens[3]);
            Assert.Contains("PlayerMsg/gun1/WeaponItem/labEquip: E", screens[3]);
            Assert.Contains("ChangeAvatarWindow/Anchor/labAvatar: 服装 0  发型 0", screens[3]);
            Assert.Contains("[ChangeAvatarWindow]", screens[4]);
            Assert.DoesNotContain("[ChangeAvatarWindow]", screens[5]);
            Assert.Contains("[HomeInfoWnd]", screens[5]);
        }

        [Fact]
        public void RedDotsLightWhileSomethingWaits()
        {
            string[] screens = PlayHome("click HomeInfoWnd/Bottom/btnPrev", "click HomeInfoWnd/Bottom/btnPrev",
                "click HomeInfoWnd/Left/Mail", "click MailWindow/Anchor/btnGetAll", "click MailWindow/Anchor/btnClose",
                "click HomeInfoWnd/Bottom/btnUpgrade", "click UseDaoJuWin/Anchor/btnOK", "click PlayerLevelUpWin/Anchor/btnOK",
                "click UseDaoJuWin/Anchor/btnOK", "click PlayerLevelUpWin/Anchor/btnOK", "click UseDaoJuWin/Anchor/btnClose");
            // After the two btnPrev clicks only the upgrade dot shows, as the role holds two
            // level-up items. Claiming the mail, in screens[7], lights the task dot. Using both
            // items, in screens[13], clears the upgrade dot while the task dot stays.
            Assert.Contains(UpgradeDot, screens[4]);
            Assert.DoesNotContain(TaskDot, screens[4]);
            Assert.DoesNotContain(MailDot, screens[4]);
            Assert.Contains(TaskDot, screens[7]);
            Assert.DoesNotContain(UpgradeDot, screens[13]);
            Assert.Contains(TaskDot, screens[13]);
        }


        /// <summary>How many goods an answer says were gained (an empty list is left out of the answer).</summary>
        static int Got(JsonData answer)
        {
            // The key is tested through IDictionary before indexing, so an answer without gotGoods
            // counts as 0.
            return ((System.Collections.IDictionary)answer).Contains("gotGoods") ? answer["gotGoods"].Count : 0;
        }


        /// <summary>
        /// Reads the raw stored value without Real's randnum subtraction; the tests only compare it
        /// with earlier reads of the same field.
        /// </summary>
        static int Player(string field)
        {
            return Int(BaseModle.StaticM("player")[field]);
        }

        /// <summary>
        /// Scans player_task for the matching task_id and returns null if there is none. Command
        /// 15608 is given the row's id field, not task_id.
        /// </summary>
        static JsonData Task(int taskId)
        {
            MData tasks = BaseModle.StaticM("player_task");
            for (int i = 0; i < tasks.Count; i++)
                if (Int(tasks[i]["task_id"]) == taskId) return tasks[i];
            return null;
        }

        [Fact]
        public void MailAwardsEachFormOnce()
        {
            InProcess.EnterHome();
            BaseModle model = new BaseModle();
            // These are starting values, so each check below is a difference from what earlier
            // in-process tests left.
            int gold = Player("gold"), cash = Player("cash"), energy = Player("energy"), love = Player("love");
            int goods = model.M("goods").Count;
            // Each mail holds one award: the goods string "1" is gold, "2" cash, "3" energy, "4"
            // love, and "goods_id|star" is a gun; the number after it is the amount. The return
            // value is the mail id.
            int first = model.PushGoodsInMail(2, "t", "c", "1", 500, "", "");
            model.PushGoodsInMail(2, "t", "c", "2", 50, "", "");
            model.PushGoodsInMail(2, "t", "c", "3", 5, "", "");
            model.PushGoodsInMail(2, "t", "c", "4", 7, "", "");
            int gun = model.PushGoodsInMail(2, "t", "c", "40100|2", 1, "", "");

            // Claiming one mail by id gives one award and +500 gold. Claiming the same id again
            // gives nothing and leaves the gold unchanged.
            JsonData one = Handle(61001, new CCMD61001 { id = first });
            Assert.Equal(1, Got(one));
            Assert.Equal(gold + 500, Player("gold"));
            Assert.Equal(0, Got(Handle(61001, new CCMD61001 { id = first })));
            Assert.Equal(gold + 500, Player("gold"));

            MData player = BaseModle.StaticM("player");
            JsonData cells = player["cell_num"];
            // With no free bag cells, the gun mail fails with the bag-full error and, as the
            // claim-all below shows, the mail is kept.
            player["cell_num"] = 0;
            JsonData full;
            try { full = Handle(61001, new CCMD61001 { id = gun }); }
            finally { player["cell_num"] = cells; }
            Assert.Equal("背包已满", full["error"].ToString());

            // An id of -1 claims every mail left: cash, energy, love and the gun, 4 awards, since
            // the gold mail is already gone. The gun becomes the last goods row, with goods_id
            // 40100 and star 2 from the mail string.
            JsonData all = Handle(61001, new CCMD61001 { id = -1 });
            Assert.Equal(4, Got(all));
            Assert.Equal(cash + 50, Player("cash"));
            Assert.Equal(energy + 5, Player("energy"));
            Assert.Equal(love + 7, Player("love"));
            JsonData added = model.M("goods")[model.M("goods").Count - 1];
            Assert.Equal(goods + 1, model.M("goods").Count);
            Assert.Equal("40100", added["goods_id"].ToString());
            Assert.Equal("2", added["star"].ToString());
            Assert.Equal(0, Got(Handle(61001, new CCMD61001 { id = -1 })));
            Assert.Equal(cash + 50, Player("cash"));

            // a full bag stops the claim at the gun: the cash before it is given and told, the gun's mail stays
            model.PushGoodsInMail(2, "t", "c", "2", 30, "", "");
            model.PushGoodsInMail(2, "t", "c", "40100|2", 1, "", "");
            player["cell_num"] = 0;
            JsonData part;
            try { part = Handle(61001, new CCMD61001 { id = -1 }); }
            finally { player["cell_num"] = cells; }
            Assert.False(((System.Collections.IDictionary)part).Contains("error"));
            Assert.Equal(1, Got(part));
            Assert.Equal(cash + 80, Player("cash"));
            // With room again, the kept gun mail is the only one left and gives 1 award.
            Assert.Equal(1, Got(Handle(61001, new CCMD61001 { id = -1 })));
        }

        [Fact]
        public void TaskAwardIsGivenOnceAndBringsTheNextTask()
        {
            InProcess.EnterHome();
            BaseModle model = new BaseModle();
            // Recounting the goods tasks brings task 1 to state 2; this needs task 1 still
            // unclaimed in the shared game.
            new BaseModle().CheckTask(new[] { "goods" });
            JsonData first = Task(1);
            Assert.Equal("2", first["state"].ToString());
            int cash = Player("cash"), gold = Player("gold");

            // The answer's task list shows its first row at state 3 and adds task 2 at state 0
            // with a total of 1.
            JsonData answer = Handle(15608, new CCMD15608 { task_id = Int(first["id"]) });
            Assert.Equal(cash + 10, Player("cash"));
            JsonData tasks = answer["task"];
            Assert.Equal("3", tasks[0]["state"].ToString());
            JsonData next = tasks.Cast<JsonData>().Single(t => t["task_id"].ToString() == "2");
            Assert.Equal("0", next["state"].ToString());
            Assert.Equal("1", next["total_num"].ToString());

            // Claiming task 1 again, or task 3, which is not done, returns an empty string rather
            // than JSON, so HandleCMD is called directly. Cash and gold are then unchanged.
            Assert.Equal("", LocalManager.Instance.HandleCMD(15608, new CCMD15608 { task_id = Int(first["id"]) }));
            Assert.Equal("", LocalManager.Instance.HandleCMD(15608, new CCMD15608 { task_id = Int(Task(3)["id"]) }));
            EngineLoop.Run(0.5f);
            Assert.Equal(cash + 10, Player("cash"));
            Assert.Equal(gold, Player("gold"));
        }

        [Fact]
        public void PictureBookPaysEachCollectedStarOnce()
        {
            InProcess.EnterHome();
            BaseModle model = new BaseModle();
            // Adds the rifle's stars 2 and 3 to the picture book.
            model.AddTuJian(40000, 2);
            model.AddTuJian(40000, 3);
            int cash = Player("cash");

            // the rifle's first star, collected at role creation, and the two added: 10 + 20 + 30
            JsonData answer = Handle(30004, new CCMD30004 { goods_id = 40000 });
            // One 30004 claim for the goods id pays all three rows at once and sets each status to
            // 2; a second claim gains nothing, and cash stays at +60.
            Assert.Equal(cash + 60, Player("cash"));
            Assert.Equal(3, answer["tujian"].Count);
            Assert.All(answer["tujian"].Cast<JsonData>(), t => Assert.Equal("2", t["status"].ToString()));
            Assert.Equal(0, Got(Handle(30004, new CCMD30004 { goods_id = 40000 })));
            Assert.Equal(cash + 60, Player("cash"));
        }
    }
}
