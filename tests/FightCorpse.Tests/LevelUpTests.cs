/*
 * Opens the item window from the home scene and presses its use button, checking level, experience
 * and item count after each use. The second test starts a new run on the same folder to show that
 * the gain was saved. Lines appends a test's own steps to the three opening ones, so screens[3] is
 * the opened window and screens[3 + k] follows the k-th extra step.
 */
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>
    /// Levelling up with the level-up item 50098 (150 experience each; a new role of career 1 gets two):
    /// HomeInfoWnd's upgrade button opens UseDaoJuWin, using the item goes through GoodsModel.OnUseDaoJu.
    /// </summary>
    public class LevelUpTests
    {
        static readonly string[] OpenUseDaoJu = { "click StartWindow/btnStart", "wait 3", "click HomeInfoWnd/Bottom/btnUpgrade" };

        static string[] Lines(params string[] more)
        {
            string[] lines = new string[OpenUseDaoJu.Length + more.Length];
            OpenUseDaoJu.CopyTo(lines, 0);
            more.CopyTo(lines, OpenUseDaoJu.Length);
            return lines;
        }

        [Fact]
        public void UsingTheItemRaisesTheLevelUntilNoneIsLeft()
        {
            string[] screens = Play.Run(Play.DataFolderWithRole(), Play.NoServer(), Lines("click UseDaoJuWin/Anchor/btnOK",
                "click PlayerLevelUpWin/Anchor/btnOK", "click UseDaoJuWin/Anchor/btnOK", "click PlayerLevelUpWin/Anchor/btnOK",
                "click UseDaoJuWin/Anchor/btnOK")).Split("> ");
            // Worked numbers: 150 experience at level 1, which needs 100, gives level 2 with 50 of
            // 200. The second 150 makes exactly 200, giving level 3 at 0 of 300 with no items
            // left.
            Assert.Contains("UseDaoJuWin/Anchor/labLevel: 等级：1", screens[3]);
            Assert.Contains("UseDaoJuWin/Anchor/labExp: 0/100", screens[3]);
            Assert.Contains("UseDaoJuWin/Anchor/DaoJuListItem/labNum: x2", screens[3]);

            Assert.Contains("UseDaoJuWin/Anchor/labLevel: 等级：2", screens[4]);
            Assert.Contains("UseDaoJuWin/Anchor/labExp: 50/200", screens[4]);
            Assert.Contains("DaoJuListItem/labNum: x1", screens[4]);
            Assert.Contains("PlayerLevelUpWin/Anchor/labOldLevel: Lv.1", screens[4]);
            Assert.Contains("PlayerLevelUpWin/Anchor/labNewLevel: Lv.2", screens[4]);
            Assert.DoesNotContain("[PlayerLevelUpWin]", screens[5]);

            Assert.Contains("UseDaoJuWin/Anchor/labLevel: 等级：3", screens[6]);
            Assert.Contains("UseDaoJuWin/Anchor/labExp: 0/300", screens[6]);
            Assert.Contains("DaoJuListItem/labNum: x0", screens[6]);
            Assert.Contains("PlayerLevelUpWin/Anchor/labOldLevel: Lv.2", screens[6]);
            Assert.Contains("PlayerLevelUpWin/Anchor/labNewLevel: Lv.3", screens[6]);

            // The fifth step, a use with x0 items, only shows the shortage tip. Level and
            // experience stay as they were after the second use, and no level-up window opens.
            Assert.Contains("FlowFontTips/labMsg: 道具数量不足", screens[8]);
            Assert.Contains("UseDaoJuWin/Anchor/labLevel: 等级：3", screens[8]);
            Assert.Contains("UseDaoJuWin/Anchor/labExp: 0/300", screens[8]);
            Assert.DoesNotContain("[PlayerLevelUpWin]", screens[8]);
        }

        [Fact]
        public void ExperienceBeyondTheLevelCarriesOverAndIsKept()
        {
            string data = Play.DataFolderWithRole();
            Play.Run(data, Play.NoServer(), Lines("click UseDaoJuWin/Anchor/btnOK"));
            // A second run on the same folder, with only the opening steps, shows the state the
            // first run's single use left behind.
            string again = Play.Run(data, Play.NoServer(), Lines());
            Assert.Contains("UseDaoJuWin/Anchor/labLevel: 等级：2", again);
            Assert.Contains("UseDaoJuWin/Anchor/labExp: 50/200", again);
            Assert.Contains("DaoJuListItem/labNum: x1", again);
        }
    }
}
