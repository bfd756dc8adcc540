/*
 * Plays a fresh data folder from the opening window. One test creates a role, first with no name
 * and then with a typed one, and lands in the tutorial scene. The other picks the second server
 * from a served list and checks that the choice survives a new run.
 */
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>Log in, create a role, choose a server: StartSence, CreateRoleScene and the local AccountModel.</summary>
    public class LoginTests
    {
        const string Skip = "click OpenGameWindow/Bg1/btnSkip1";

        [Fact]
        public void NewPlayerCreatesRoleAndIsSentToTheTutorial()
        {
            string data = Play.NewDataFolder();
            // screens[4] follows the first create click, made with the name still empty;
            // screens[7] follows the final wait.
            string[] screens = Play.Run(data, Play.NoServer(), Skip, "click StartWindow/btnStart", "wait 3",
                "click CreateRoleWindow/btnCreate", "type CreateRoleWindow/txtName 勇者", "click CreateRoleWindow/btnCreate", "wait 2").Split("> ");
            Assert.Contains("scene CreateRoleScene", screens[3]);
            Assert.Contains("[CreateRoleWindow]", screens[3]);
            Assert.Contains("labMsg: 请输入角色名", screens[4]);
            Assert.Contains("scene NewStepScene", screens[7]);
        }

        [Fact]
        public void ChosenServerIsShownAndKept()
        {
            using (Play.Server server = new Play.Server())
            {
                string data = Play.NewDataFolder();
                string[] screens = Play.Run(data, server.Url, Skip, "click StartWindow/server/server_title",
                    "click ServerListWindow/scroll/itemContent/2").Split("> ");
                Assert.Contains("server_title: 风暴要塞", screens[1]);
                Assert.Contains("itemContent/1/Name: 风暴要塞", screens[2]);
                Assert.Contains("itemContent/2/Name: 烈焰峡谷", screens[2]);
                Assert.Contains("server_title: 烈焰峡谷", screens[3]);
                Assert.DoesNotContain("[ServerListWindow]", screens[3]);

                // A run with no steps on the same folder still shows the chosen server, so the
                // choice is kept in that folder.
                Assert.Contains("server_title: 烈焰峡谷", Play.Run(data, server.Url));
            }
        }
    }
}
