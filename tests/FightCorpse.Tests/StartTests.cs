/*
 * Plays the opening story on a new data folder and checks that it shows only once. The first run
 * waits through two story screens and skips to StartWindow. A second run on the same folder must
 * open StartWindow at once, so the folder keeps the fact that the story was seen.
 */
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>The start: the opening story on a fresh data folder, then StartWindow; StartWindow at once after that.</summary>
    public class StartTests
    {
        [Fact]
        public void StoryPlaysOnceThenStartWindowShows()
        {
            string data = Play.NewDataFolder();
            string first = Play.Run(data, Play.NoServer(), "wait 2", "wait 2", "click OpenGameWindow/Bg2/btnSkip2");
            string[] screens = first.Split("> ");
            Assert.Contains("Bg1Text1: 魔兽入侵，大陆燃起战火。", screens[1]);
            Assert.Contains("Bg1Text2: 只有你能", screens[1]);
            Assert.Contains("Bg2Text1: 拿起武器，", screens[2]);
            Assert.DoesNotContain("[OpenGameWindow]", screens[3]);
            Assert.Contains("[StartWindow]", screens[3]);
            Assert.Contains("labClick: 点击开始游戏", screens[3]);

            string second = Play.Run(data, Play.NoServer());
            Assert.DoesNotContain("[OpenGameWindow]", second);
            Assert.Contains("[StartWindow]", second);
        }
    }
}
