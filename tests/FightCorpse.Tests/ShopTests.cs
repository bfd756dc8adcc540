/*
 * Tests the home scene's shop, cash shop, VIP, gift packs, lottery and daily check-in in two ways.
 * The first six tests play the Player process through Play with typed lines and check the printed
 * screens, split at each "> " prompt. The later tests run in the shared in-process game, call the
 * local command handler through Handle and read the saved player model. Saved numbers there are
 * stored with the save's "randnum" added, so Real and Set take it off or put it on. Tests that pay
 * run inside KeepingVip so the VIP level and recharge total are put back for the other tests of
 * the collection.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Net.Command;
using BrateLix.Scene.Characters;
using LitJson;
using SDK.Pay;
using UnityEngine;
using Xunit;
using static FightCorpse.Tests.InProcess;

namespace FightCorpse.Tests
{
    /// <summary>
    /// The shop (shop.txt 100-120), the cash shop, VIP, the gift packs, the lottery (zuozi02) and the daily check-in
    /// of the home scene. A new role holds 5000 gold, 100 cash, no honour or love, two level-up potions 50098.
    /// </summary>
    [Collection(InProcess.Collection)]
    public class ShopTests
    {
        /// <summary>
        /// Each call copies a new data folder holding the created role and gives an address where
        /// nothing answers, so these tests share no saved state and run offline.
        /// </summary>
        static string[] PlayHome(params string[] lines)
        {
            return Play.Home(Play.DataFolderWithRole(), Play.NoServer(), lines);
        }

        /// <summary>
        /// value0 and value1 of the main info window show gold and cash, as the asserts on 5000 and
        /// 100 for a new role show; List prefixes every label of a shop row.
        /// </summary>
        const string Gold = "value0/labValue: ", Cash = "value1/labValue: ", List = "listContent/ShopItem/";

        [Fact]
        public void TheShopOpensOnHonourAndSellsForGold()
        {
            // Home adds two lines before these and splits on "> ", so s[3] is the screen after the
            // first line here and s[11] the one after the ninth.
            string[] s = PlayHome("click HomeInfoWnd/Right/Shop", "click ShopItem/btnBuy", "click ShopWindow/Anchor/List/tabs/btn1", "click ShopItem/btnBuy",
                "click ShopWindow/Anchor/List/tabs/btn3", "click ShopWindow/Anchor/btnClose", "click MainInfoWindow/Anchor/Container/valueInfo/value2/btnAdd",
                "click ShopWindow/Anchor/btnClose", "click HomeInfoWnd/Bottom/btnUpgrade");
            // The shop opens on the honour tab, where the row costs 100 honour; a new role has
            // none, so the buy in s[4] is refused and gold stays 5000.
            Assert.Contains("tabs/btn2/labSel: 荣誉兑换", s[3]);
            Assert.Contains(List + "labName: 强化石\n", s[3]);
            Assert.Contains(List + "price_icon (sprite): honour", s[3]);
            Assert.Contains(List + "labPrice: 100", s[3]);
            Assert.Contains("PlayerMsg/gun1/WeaponItem/labEquip: E", s[3]);
            Assert.Contains("FlowFontTips/labMsg: 荣誉不足", s[4]);
            Assert.Contains(Gold + "5000", s[4]);
            Assert.Contains("tabs/btn1/labSel: 金币商城", s[5]);
            // On the gold tab the first row is the potion at 1000 gold; the buy in s[6] takes gold
            // from 5000 to 4000.
            Assert.Contains(List + "labName: 经验药水\n  ShopWindow/Anchor/List/listView/" + List + "price_icon (sprite): gold\n  ShopWindow/Anchor/List/listView/" + List + "labPrice: 1000", s[5]);
            Assert.Contains(List + "labName: 体力药水", s[5]);
            Assert.DoesNotContain("强化石", s[5]);
            Assert.Contains("FlowFontTips/labMsg: 购买成功", s[6]);
            Assert.Contains(Gold + "4000", s[6]);
            // s[7] is the btn3 tab, whose row costs 20; s[8] is after closing, and in s[9] the
            // value2 add button reopens the shop on the honour tab.
            Assert.Contains(List + "labPrice: 20\n", s[7]);
            Assert.DoesNotContain("[ShopWindow]", s[8]);
            Assert.Contains("tabs/btn2/labSel: 荣誉兑换", s[9]);
            // s[11] is the upgrade window, whose item count x3 is one more than the two potions a
            // new role holds.
            Assert.Contains("DaoJuListItem/labNum: x3", s[11]);
        }

        [Fact]
        public void TheCashShopListsItsRowsAndAnUnpaidRechargeAddsNothing()
        {
            // Without a paid answer, the click on the row in s[4] leaves cash at 100 and shows no
            // success message; s[5] is after closing.
            string[] s = PlayHome("click MainInfoWindow/Anchor/Container/valueInfo/value1/btnAdd", "click CashShopItem", "click CashShopWindow/Anchor/btnClose");
            Assert.Contains("CashShopWindow/Anchor/labNotice: 首次充值，钻石翻倍", s[3]);
            Assert.Contains("CashShopItem/labCash: 60钻石\n  CashShopWindow/Anchor/listView/listContent/CashShopItem/labPrice: ￥6", s[3]);
            Assert.Contains("CashShopItem/recommand/labRecommand: 推荐", s[3]);
            Assert.Contains("CashShopItem/labDec: 980钻石，加赠120钻石", s[3]);
            Assert.Contains(Cash + "100", s[4]);
            Assert.DoesNotContain("充值成功", s[4]);
            Assert.DoesNotContain("[CashShopWindow]", s[5]);
        }

        [Fact]
        public void TheVipWindowShowsTheNextLevelAndAnUnpaidBuyChangesNothing()
        {
            // s[4] follows the unpaid VIP buy, with the window still open and cash unchanged; s[6]
            // shows the vip icon of the player panel reopening the same window.
            string[] s = PlayHome("click HomeInfoWnd/Right/Vip", "click VipWindow/Anchor/btnOK", "click VipWindow/Anchor/btnClose",
                "click MainInfoWindow/Anchor_player/Container/Player/vip");
            Assert.Contains("VipWindow/Anchor/labMyVip: 累计充值100元 / 即可成为VIP1", s[3]);
            Assert.Contains("VipWindow/Anchor/labMessage: 可邀请好友助战 / 每日签到奖励加倍 / 副本经验 +10% / 弹夹容量 +0% / 攻击 +2%", s[3]);
            Assert.Contains("VipWindow/Anchor/goods/goods0/labNum: x1", s[3]);
            Assert.Contains("VipWindow/Anchor/btnOK/labButton: 成为VIP\n", s[3]);
            Assert.Contains("[VipWindow]", s[4]);
            Assert.Contains(Cash + "100", s[4]);
            Assert.DoesNotContain("恭喜", s[4]);
            Assert.DoesNotContain("[VipWindow]", s[5]);
            Assert.Contains("labMyVip: 累计充值100元", s[6]);
        }

        [Fact]
        public void GiftPacksShowTheirGoodsAndGrantNothingUnpaid()
        {
            // The folder is kept in a variable so its PlayerPrefs.json can be read once the run
            // has ended.
            string data = Play.DataFolderWithRole();
            string[] s = Play.Home(data, Play.NoServer(), "click HomeInfoWnd/Right/XinShou", "click XinShowLiBao/btnGet", "click XinShowLiBao/btnClose",
                "click HomeInfoWnd/Right/ZuanShi", "click ZuanShiLiBao/btnClose", "click MainInfoWindow/Anchor/Container/valueInfo/value0/btnAdd",
                "click JinBiLiBao/btnClose", "click HomeInfoWnd/Bottom/btnUpgrade", "click UseDaoJuWin/Anchor/btnOne", "click PlayerUpLevelLiBao/btnGet",
                "click PlayerUpLevelLiBao/btnClose", "click UseDaoJuWin/Anchor/btnClose", "click HomeInfoWnd/Right/TongGuan", "click DropJinXi/Anchor/btnPay",
                "click DropJinXi/Anchor/btnClose", "click HomeInfoWnd/Right/ZhanDui", "click DropHaoHua/Anchor/btnPay");
            // s[3] is the newcomer pack; s[6], s[8], s[11], s[15] and s[18] are the other packs
            // opened by their buttons in the played order.
            Assert.Contains("XinShowLiBao/goodsList/WeaponItem/labCount:  x10000", s[3]);
            Assert.Contains("XinShowLiBao/goodsList/WeaponItem/labCount: x3", s[3]);
            Assert.Contains("XinShowLiBao/btnGet/labPrice: 0.1", s[3]);
            Assert.Contains("[XinShowLiBao]", s[4]);
            Assert.Contains("HomeInfoWnd/Right/XinShou", s[5]);
            Assert.Contains("ZuanShiLiBao/goodsList/WeaponItem/labCount:  x600", s[6]);
            Assert.Contains("JinBiLiBao/goodsList/WeaponItem/labCount:  x50000", s[8]);
            Assert.Contains("PlayerUpLevelLiBao/goodsList/WeaponItem/labCount: x5", s[11]);
            // s[12] is the upgrade window, still at level 1 because the pack bought in s[11] was
            // not paid.
            Assert.Contains("UseDaoJuWin/Anchor/labLevel: 等级：1", s[12]);
            Assert.Contains("DropJinXi/Anchor/items/item0/labCount: x20000\n  DropJinXi/Anchor/items/item1/labCount: x60\n  DropJinXi/Anchor/items/item2/labCount: x3", s[15]);
            Assert.Contains("DropJinXi/Anchor/btnPay/labPrice: 6", s[15]);
            Assert.Contains("[DropJinXi]", s[16]);
            Assert.Contains("DropHaoHua/Anchor/items/item2/labCount: x1", s[18]);
            Assert.Contains("DropHaoHua/Anchor/btnPay/labPrice: 30", s[18]);
            Assert.Contains("[DropHaoHua]", s[19]);
            // From s[4] on, no screen mentions success, and at the end gold and cash are still the
            // new role's 5000 and 100.
            Assert.All(s.Skip(4), screen => Assert.DoesNotContain("成功", screen));
            Assert.Contains(Gold + "5000\n", s[19]);
            Assert.Contains(Cash + "100\n", s[19]);
            // The saved prefs must contain neither "buy_role" nor "xinshou" in any case after the
            // unpaid packs.
            string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
            Assert.DoesNotContain("buy_role", prefs);
            Assert.DoesNotContain("xinshou", prefs.ToLower());
        }

        /// <summary>Answers every request as the game server does an unknown one and keeps what was posted.</summary>
        sealed class RecordingServer : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            public readonly ConcurrentQueue<string> Posted = new ConcurrentQueue<string>();
            public readonly string Url;

            /// <summary>
            /// Serves plain HTTP on a loopback port so the lottery test can see what the game
            /// posts.
            /// </summary>
            public RecordingServer()
            {
                // Binding port 0 lets the system pick a free port; it is released before
                // HttpListener takes it.
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                // HttpListener prefixes have to end with "/".
                listener.Prefixes.Add(Url + "/");
                listener.Start();
                // The loop serves one request at a time on a background task while the listener is
                // listening.
                Task.Run(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context;
                        // An HttpListenerException from GetContext, as when Dispose closes the
                        // listener, ends the task.
                        try { context = listener.GetContext(); } catch (HttpListenerException) { return; }
                        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        // Each record joins the query string and the URL-decoded body with a
                        // space, so a test can look for a cmd or content pair in either.
                        Posted.Enqueue(context.Request.Url.Query + " " + WebUtility.UrlDecode(body));
                        // Every request gets the same JSON body with an "error" key, whatever was
                        // asked.
                        byte[] answer = Encoding.UTF8.GetBytes("{\"error\": \"\"}");
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose()
            {
                // Closing stops the listener, which makes the waiting GetContext throw and ends
                // the loop.
                listener.Close();
            }
        }

        [Fact]
        public void TheLotteryDrawsForGoldAndCashNoticesARareWinAndRefusesWithoutTheCurrency()
        {
            string[] s;
            using (RecordingServer server = new RecordingServer())
            {
                // touch zuozi02 opens the lottery; s[4] and s[5] follow the gold and cash draws,
                // s[6] the refused second cash draw, s[8] the refused love draw and s[10] the
                // weapon window.
                s = Play.Home(Play.DataFolderWithRole(), server.Url, "touch zuozi02", "click BetWindow/Anchor/bets/gold/btnOne", "click BetWindow/Anchor/bets/cash/btnOne",
                    "click BetWindow/Anchor/bets/cash/btnOne", "click ZuanShiLiBao/btnClose", "click BetWindow/Anchor/bets/love/btnOne",
                    "click MainInfoWindow/Anchor_back/Container/btnBack", "click HomeInfoWnd/Bottom/Weapon");
                // The name of the weapon won by the cash draw is read from s[5]; the server must
                // have been posted command 30006 with a content naming the role and that weapon.
                string won = Regex.Match(s[5], "goodsList/WeaponItem/labCount: (.+)").Groups[1].Value;
                Assert.Contains(server.Posted, post => post.Contains("cmd=30006") && post.Contains("content=勇者 在抽奖中获得了5星" + won));
                // The weapon window row holding the won weapon is EnhanceItem3 for 精英狙击枪 and
                // EnhanceItem2 for the other.
                Assert.Contains("EnhanceItem" + (won == "精英狙击枪" ? 3 : 2) + "/BagWeapon/btnEquip/Label: 装  备", s[10]);
            }
            // One gold draw costs 1000 and ten cost 9000; love costs 10 and 90.
            Assert.Contains("bets/gold/labCost1: 1000\n  BetWindow/Anchor/bets/gold/labCost2: 9000", s[3]);
            Assert.Contains("bets/love/labCost1: 10\n  BetWindow/Anchor/bets/love/labCost2: 90", s[3]);
            Assert.Contains("value2 (sprite): love", s[3]);
            // The gold draw takes 1000 of 5000; the cash draw takes all 100 cash, so the second
            // cash draw is refused and opens the diamond pack.
            Assert.Contains(Gold + "4000", s[4]);
            Assert.Matches("goodsList/WeaponItem/labCount: (制式步枪|突击步枪|重型霰弹枪)\n", s[4]);
            Assert.Contains(Cash + "0", s[5]);
            Assert.Matches("goodsList/WeaponItem/labCount: (重型霰弹枪|精英狙击枪)\n", s[5]);
            Assert.Contains("FlowFontTips/labMsg: 钻石不足", s[6]);
            Assert.Contains("[ZuanShiLiBao]", s[6]);
            Assert.Contains("FlowFontTips/labMsg: 友情值不足", s[8]);
            // The refused love draw leaves gold at the 4000 left by the gold draw.
            Assert.Contains(Gold + "4000", s[8]);
        }

        [Fact]
        public void TheDailyCheckInIsClaimedOnceAndStaysClaimed()
        {
            // The same folder is played twice, so the second run reads the claim that the first
            // run saved.
            string data = Play.DataFolderWithRole();
            string[] s = Play.Home(data, Play.NoServer(), "click HomeInfoWnd/Left/Dialy", "click DialyCheckWindow/Anchor/listView/listContent/day1/btnGet",
                "click GetGoodsWin/clickbg");
            string[] again = Play.Home(data, Play.NoServer(), "click HomeInfoWnd/Left/Dialy");
            // The window has one row per day of the current month, e.g. 30 rows in a 30-day month,
            // so day31 must be missing.
            int days = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
            Assert.Contains("DialyCheckWindow/Anchor/labTotal: 本月已签到0天", s[3]);
            Assert.Contains("listContent/day" + days + "/labDay: 第" + days + "天", s[3]);
            Assert.DoesNotContain("day" + (days + 1), s[3]);
            // Day 1 gives 500 gold, so claiming it in s[4] takes gold from 5000 to 5500.
            Assert.Contains("listContent/day1/labNum: x500", s[3]);
            Assert.Contains("listContent/day7/labNum: x20", s[3]);
            Assert.Contains("listContent/day1/btnGet", s[3]);
            Assert.DoesNotContain("labGot", s[3]);
            Assert.Contains("GetGoodsWin/Anchor/goodsList/WeaponItem/labCount:  x500", s[4]);
            Assert.Contains(Gold + "5500", s[4]);
            // s[5] is the window after closing the goods window, and again[3] the window opened in
            // the second run; both show day 1 claimed and no button.
            foreach (string screen in new[] { s[5], again[3] })
            {
                Assert.Contains("DialyCheckWindow/Anchor/labTotal: 本月已签到1天", screen);
                Assert.Contains("listContent/day1/labGot: 已领取", screen);
                Assert.DoesNotContain("btnGet", screen);
                Assert.Contains(Gold + "5500", screen);
            }
        }

        /// <summary>
        /// Looked up on every use, so a test always reads the model the game currently holds.
        /// </summary>
        static MData Player { get { return BaseModle.StaticM("player"); } }


        /// <summary>A saved field without the check number the save adds to it; Set writes one.</summary>
        static int Real(string field)
        {
            // For example, with randnum 7 a stored honour of 106 is a real 99.
            return Int(Player[field]) - Int(Player["randnum"]);
        }

        static void Set(string field, int value)
        {
            Player[field] = value + Int(Player["randnum"]);
        }


        /// <summary>
        /// Returns null when the key is absent, so a test can assert that no info came back.
        /// </summary>
        static string Answer(JsonData answer, string key)
        {
            return ((IDictionary)answer).Contains(key) ? answer[key].ToString() : null;
        }

        /// <summary>
        /// Runs steps that pay and puts the save's VIP level and recharge total back afterwards, so that the other
        /// in-process tests keep a player without VIP.
        /// </summary>
        internal static void KeepingVip(Action steps)
        {
            // When nothing has been paid yet, "0" is kept so the total goes back to zero.
            MData total = BaseModle.StaticM("pay_total");
            string sum = total.Count > 0 ? total["total"].ToString() : "0";
            JsonData vip = Player["vip"];
            try { steps(); }
            finally
            {
                // Both models are written back and saved even when a step fails, so a failed test
                // still leaves a player without VIP.
                total["total"] = float.Parse(sum);
                Player["vip"] = vip;
                total.Save();
                Player.Save();
                LocalManager.Instance.HandleCMD(10060, null); // written to the save's files, which a later test may copy back
                EngineLoop.Run(0.5f);
            }
        }

        internal static string Paid(string path)
        {
            // The finally turns the paid answer off again even when the click throws, so only this
            // one click is paid.
            PayManager.AnswerPaid = true;
            try { return InProcess.Click(path); }
            finally { PayManager.AnswerPaid = false; }
        }

        [Fact]
        public void APaidRechargeAddsTheRowsCash()
        {
            InProcess.EnterHome();
            KeepingVip(() =>
            {
                InProcess.Click("MainInfoWindow/Anchor/Container/valueInfo/value1/btnAdd");
                int cash = RoleManager.Instance.roleBaseInfo.cash;
                // With an empty pay log this is the first recharge, which is doubled: the 60-cash
                // row then gives 120, otherwise 60.
                int first = BaseModle.StaticM("pay_log").Count == 0 ? 2 : 1;
                string paid = Paid("CashShopItem");
                Assert.Contains("FlowFontTips/labMsg: 充值成功", paid);
                Assert.Equal("cash_6", PayManager.Instance.LastPayId);
                Assert.Equal(cash + 60 * first, RoleManager.Instance.roleBaseInfo.cash);
                Assert.Contains(Cash + (cash + 60 * first), paid);
                InProcess.Click("CashShopWindow/Anchor/btnClose");
            });
        }

        [Fact]
        public void APaidVipBuyRaisesTheLevel()
        {
            InProcess.EnterHome();
            KeepingVip(() =>
            {
                // Each paid buy raises the level by one, and the button then offers the level
                // after that.
                int vip = RoleManager.Instance.roleBaseInfo.vipLevel;
                InProcess.Click("HomeInfoWnd/Right/Vip");
                string paid = Paid("VipWindow/Anchor/btnOK");
                Assert.Equal("vip", PayManager.Instance.LastPayId);
                Assert.Equal(vip + 1, RoleManager.Instance.roleBaseInfo.vipLevel);
                Assert.Contains("FlowFontTips/labMsg: 恭喜成为VIP" + (vip + 1), paid);
                Assert.Contains("VipWindow/Anchor/btnOK/labButton: 升级到VIP" + (vip + 2), paid);
                InProcess.Click("VipWindow/Anchor/btnClose");
            });
        }

        [Fact]
        public void BuyShopGoodsTakesHonourForHonourRowsAndTheEnergyItemRefillsEnergy()
        {
            InProcess.EnterHome();
            // Set writes the offset value, so the handler sees exactly 99 honour, 300 gold and 100
            // cash.
            Set("honour", 99);
            Set("gold", 300);
            Set("cash", 100);
            int stones = GoodsCount(50001), potions = GoodsCount(10000);
            // Row 110 costs 100 honour: at 99 it is refused and honour stays 99; at 100 it leaves
            // 0 and adds one 50001.
            Assert.Equal("荣誉不足", Answer(Handle(15019, new CCMD15019 { id = 110 }), "error"));
            Assert.Equal(99, Real("honour"));
            Set("honour", 100);
            Assert.Equal("购买成功", Answer(Handle(15019, new CCMD15019 { id = 110 }), "info"));
            Assert.Equal(0, Real("honour"));
            Assert.Equal(stones + 1, GoodsCount(50001));

            // Row 101 raises energy by max_energy instead of adding goods 10000, takes all 300
            // gold and leaves cash at 100.
            Set("energy", 10);
            Handle(15019, new CCMD15019 { id = 101 });
            Assert.Equal(10 + Int(Player["max_energy"]), Real("energy"));
            Assert.Equal(potions, GoodsCount(10000));
            Assert.Equal(0, Real("gold"));
            Assert.Equal(100, Real("cash"));
        }

        static int GoodsCount(int goodsId)
        {
            // A goods id can span several rows, each with its own randnum, so real counts are
            // summed; 0 when no row matches.
            MData goods = BaseModle.StaticM("goods");
            int num = 0;
            for (int i = 0; i < goods.Count; i++)
                if (Int(goods[i]["goods_id"]) == goodsId) num += Int(goods[i]["num"]) - Int(goods[i]["randnum"]);
            return num;
        }

        [Fact]
        public void OnPayMentDoublesOnlyTheFirstRecharge()
        {
            InProcess.EnterHome();
            KeepingVip(() =>
            {
                // An empty pay log makes the next recharge the first: row 2 gives 660 from 0, then
                // 330 more for 990.
                BaseModle.StaticM("pay_log").Clear();
                Set("cash", 0);
                Handle(30000, new CCMD30000 { id = 2 });
                Assert.Equal(660, Real("cash"));
                Handle(30000, new CCMD30000 { id = 2 });
                Assert.Equal(990, Real("cash"));
            });
        }

        [Fact]
        public void BuyLiBaoRaisesVipByOneUpToFive()
        {
            InProcess.EnterHome();
            KeepingVip(() =>
            {
                // From VIP 3 the pack raises 4 then 5; the third buy answers no info and VIP stays
                // 5.
                Player["vip"] = 3;
                Assert.Equal("恭喜成为VIP4", Answer(Handle(30007, new CCMD30007 { id = 14 }), "info"));
                Assert.Equal("恭喜成为VIP5", Answer(Handle(30007, new CCMD30007 { id = 14 }), "info"));
                Assert.Null(Answer(Handle(30007, new CCMD30007 { id = 14 }), "info"));
                Assert.Equal(5, Int(Player["vip"]));
            });
        }

        [Fact]
        public void BetGoodsChargesEachDrawInItsCurrency()
        {
            InProcess.EnterHome();
            // Each currency is one below its cost (ten gold draws 9000, one cash draw 100, one
            // love draw 10), so all three are refused and unchanged.
            Set("gold", 8999);
            Set("cash", 99);
            Set("love", 9);
            Assert.Equal("金币不足", Answer(Handle(15300, new CCMD15300 { type = 0, num = 10 }), "error"));
            Assert.Equal("钻石不足", Answer(Handle(15300, new CCMD15300 { type = 1, num = 1 }), "error"));
            Assert.Equal("友情值不足", Answer(Handle(15300, new CCMD15300 { type = 2, num = 1 }), "error"));
            Assert.Equal(new[] { 8999, 99, 9 }, new[] { Real("gold"), Real("cash"), Real("love") });

            // With exact amounts, ten gold draws give ten goods of 1 to 3 stars, a cash draw gives
            // 5 stars and a love draw 50001 or 50098, leaving all three at 0.
            Set("gold", 9000);
            JsonData ten = Handle(15300, new CCMD15300 { type = 0, num = 10 })["goods"];
            Assert.Equal(10, ten.Count);
            Assert.All(Enumerable.Range(0, 10), i => Assert.InRange(Int(ten[i]["star"]), 1, 3));
            Set("cash", 100);
            Assert.Equal(5, Int(Handle(15300, new CCMD15300 { type = 1, num = 1 })["goods"][0]["star"]));
            Set("love", 10);
            Assert.Contains(Int(Handle(15300, new CCMD15300 { type = 2, num = 1 })["goods"][0]["goods_id"]), new[] { 50001, 50098 });
            Assert.Equal(new[] { 0, 0, 0 }, new[] { Real("gold"), Real("cash"), Real("love") });
        }

        [Fact]
        public void DoCheckInTakesOnlyTheWaitingDayOnceADay()
        {
            InProcess.EnterHome();
            KeepingVip(() =>
            {
                Player["vip"] = 1; // VIP 1 doubles the reward (dailycheck 200)
                JsonData list = new DialyCheckModel().GetDialyCheckInfo()["list"];
                // Single requires exactly one waiting row (status 1); the row after it, wrapping
                // to the first, is claimed to be refused.
                int waiting = Enumerable.Range(0, list.Count).Single(i => Int(list[i]["status"]) == 1);
                int id = Int(list[waiting]["id"]), other = Int(list[(waiting + 1) % list.Count]["id"]);
                Assert.Equal("今天已经签到过了", Answer(Handle(61000, new CCMD61000 { id = other }), "error"));

                // The claim gives twice the row's number at VIP 1; after it every claim is refused
                // and the row's status is 2 with none left at 1.
                JsonData got = Handle(61000, new CCMD61000 { id = id })["gotGoods"][0];
                Assert.Equal(Int(list[waiting]["num"]) * 2, Int(got["num"]));
                Assert.Equal("今天已经签到过了", Answer(Handle(61000, new CCMD61000 { id = id }), "error"));
                Assert.Equal("今天已经签到过了", Answer(Handle(61000, new CCMD61000 { id = other }), "error"));
                JsonData after = new DialyCheckModel().GetDialyCheckInfo()["list"];
                Assert.Equal(2, Int(after[waiting]["status"]));
                Assert.DoesNotContain(Enumerable.Range(0, after.Count), i => Int(after[i]["status"]) == 1);
            });
        }
    }
}
