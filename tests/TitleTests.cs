/*
 * With no stored high score, the title shows 10,000 and an enabled Start button. One frame after
 * Start is pressed, the game screen shows its characters canvas.
 */
using Xunit;

namespace CaliforniaRoll.Tests
{
    public class TitleTests : Game
    {
        [Fact]
        public void StartShowsTheTitleWithTheHighScoreAndStartsARound()
        {
            using var host = Start();
            string title = Run(host, "show");
            Assert.StartsWith("Title\n", title);
            Assert.Contains("HighScoreText TextBlock Visible \"10,000\"", title);
            Assert.Contains("StartButton Button Visible \"Start\" enabled", title);
            Assert.Contains("HighScoreButton Button Visible", title);

            string game = Run(host, "press StartButton\ntick 1\nshow");
            Assert.StartsWith("GameScreen\n", game);
            Assert.Contains("CharactersCanvas Canvas Visible", game);
        }
    }
}
