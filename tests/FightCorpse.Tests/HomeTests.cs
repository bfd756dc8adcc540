/*
 * Plays the game from a saved role into the home scene and reads the printed screens. One test
 * checks that two runs on the same data folder show the same saved name and numbers. The other
 * checks that an unanswered rank request shows the network error window, that retry keeps it open,
 * and that cancel closes it.
 */
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>A player with a role enters the home scene; a command the game server does not answer.</summary>
    public class HomeTests
    {
        [Fact]
        public void RoleEntersHomeWithTheSavedNumbersEachRun()
        {
            string data = Play.DataFolderWithRole();
            for (int run = 0; run < 2; run++)
            {
                // Splitting on the prompt gives screens[0] before any step and screens[k] after
                // the k-th step, so screens[2] follows the wait.
                string[] screens = Play.Run(data, Play.NoServer(), "click StartWindow/btnStart", "wait 3").Split("> ");
                string home = screens[2];
                Assert.Contains("scene HomeScene", home);
                Assert.Contains("Player/labName: 勇者", home);
                Assert.Contains("value0/labValue: 5000", home);
                Assert.Contains("value1/labValue: 100", home);
                Assert.Contains("value2/labValue: 65/65", home);
                Assert.Contains("HomeInfoWnd/Bottom_Left/Rank", home);
            }
        }

        [Fact]
        public void UnansweredCommandOffersRetryAndCancel()
        {
            string data = Play.DataFolderWithRole();
            string[] screens = Play.Run(data, Play.NoServer(), "click StartWindow/btnStart", "wait 3",
                "click HomeInfoWnd/Bottom_Left/Rank", "click NetErrorWindow/Anchor/btnOK", "click NetErrorWindow/Anchor/btnCancel", "wait 2").Split("> ");
            // screens[3] follows the Rank click, screens[4] the retry, screens[5] the cancel and
            // screens[6] the final wait, when the rank window is showing.
            Assert.Contains("[NetErrorWindow]", screens[3]);
            Assert.Contains("labMessage: 无法连接服务器", screens[3]);
            Assert.Contains("[NetErrorWindow]", screens[4]);
            Assert.DoesNotContain("[NetErrorWindow]", screens[5]);
            Assert.DoesNotContain("[NetErrorWindow]", screens[6]);
            Assert.Contains("[FightRankWindow]", screens[6]);
        }
    }
}
