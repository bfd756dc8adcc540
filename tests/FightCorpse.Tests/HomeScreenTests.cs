/*
 * Runs the game as separate runs, with no server or with a short-session Play.Server, and checks
 * the settings window, the quit prompt and the expired-login alert. It reads these from the output
 * split at each "> " prompt.
 */
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>The home screen's own jobs: settings, leaving the game, being logged out.</summary>
    public class HomeScreenTests
    {
        /// <summary>
        /// Every run starts with these lines. After splitting at "&gt; ", screens[0] is the output
        /// before the first prompt, so screens[3] is the screen after the first extra line.
        /// </summary>
        static readonly string[] EnterHome = { "click StartWindow/btnStart", "wait 3" };

        /// <summary>
        /// Puts EnterHome in front of the test's own lines; for example, two extra lines give an
        /// array of four.
        /// </summary>
        static string[] Lines(params string[] more)
        {
            string[] lines = new string[EnterHome.Length + more.Length];
            EnterHome.CopyTo(lines, 0);
            more.CopyTo(lines, EnterHome.Length);
            return lines;
        }

        [Fact]
        public void SettingsSwitchMusicAndSoundAndKeepThem()
        {
            string data = Play.DataFolderWithRole();
            string[] screens = Play.Run(data, Play.NoServer(), Lines("click MainInfoWindow/Anchor/Container/btnSetting",
                "click SettingWindow/Anchor/btnBGMusic", "click SettingWindow/Anchor/btnMusic", "click SettingWindow/Anchor/btnMusic")).Split("> ");
            // screens[3] opens the window with background music on. The next three clicks turn
            // background music off, then music off, then music on again.
            Assert.Contains("SettingWindow/Anchor/Label1: 背景音乐", screens[3]);
            Assert.Contains("btnBGMusic/ON: 开", screens[3]);
            Assert.Contains("btnBGMusic/OFF: 关", screens[4]);
            Assert.Contains("btnMusic/ON: 开", screens[4]);
            Assert.Contains("btnMusic/OFF: 关", screens[5]);
            Assert.Contains("btnMusic/ON: 开", screens[6]);

            // A second run on the same folder opens with the settings as they were left.
            string again = Play.Run(data, Play.NoServer(), Lines("click MainInfoWindow/Anchor/Container/btnSetting"));
            Assert.Contains("btnBGMusic/OFF: 关", again);
            Assert.Contains("btnMusic/ON: 开", again);
        }

        [Fact]
        public void EscapeAsksBeforeQuitting()
        {
            // After btnOK the game quits, so "show" is never played.
            string output = Play.Run(Play.DataFolderWithRole(), Play.NoServer(), Lines("key Escape", "click ExitGameWindow/btnCancel",
                "key Escape", "click ExitGameWindow/btnOK", "show"));
            string[] screens = output.Split("> ");
            Assert.Contains("ExitGameWindow/labMessage: 确定要退出游戏吗？", screens[3]);
            Assert.DoesNotContain("[ExitGameWindow]", screens[4]);
            Assert.Contains("[ExitGameWindow]", screens[5]);
            // The output ends with quit and has no "> show" echo, so the run stopped at the OK.
            Assert.EndsWith("quit" + System.Environment.NewLine, output);
            Assert.DoesNotContain("> show", output);
        }

        [Fact]
        public void ExpiredSessionLogsOutToTheStartScene()
        {
            // offlineSeconds: 5 lets the session lapse during "wait 40".
            using (Play.Server server = new Play.Server(offlineSeconds: 5))
            {
                string[] screens = Play.Run(Play.DataFolderWithRole(), server.Url, Lines("click HomeInfoWnd/Bottom_Left/Rank",
                    "click FightRankWindow/btnClose", "wait 40", "click HomeInfoWnd/Bottom_Left/Rank", "click AlertWindow/btnOK")).Split("> ");
                // The first rank open (screens[3]) works. After the wait, the rank button brings
                // the login alert (screens[6]), and its OK goes back to the start scene.
                Assert.Contains("labMyInfo: 我的战力1310", screens[3]);
                Assert.Contains("AlertWindow/labMessage: 登录已失效，请重新登录", screens[6]);
                Assert.Contains("scene StartSence", screens[7]);
                Assert.Contains("[StartWindow]", screens[7]);
            }
        }
    }
}
