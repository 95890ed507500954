/*
 * Plays rounds through the host: a click while the roll is in the zone, a roll that runs off the
 * edge, clicks outside the zone, and the high score saved and read across starts.
 */
using System.Globalization;
using Xunit;

namespace CaliforniaRoll.Tests
{
    public class RoundTests : Game
    {
        [Fact]
        public void AClickInTheZoneHitsTheRollAndGameOverShowsTheScore()
        {
            using var host = Start();
            string hit = Run(host, "press StartButton\ntick 119\nclick 300 300\ntick 1\nshow");
            Assert.Contains("CharactersCanvas Canvas Visible\n", hit);
            // One frame after the click, the hit effect is drawn at (510, 400).
            Assert.Contains("EffectCanvas Canvas Visible [Hit at (510, 400)]", hit);

            string over = Run(host, "tick 60\nshow");
            Assert.StartsWith("GameOver\n", over);
            Assert.Contains("ScoreText TextBlock Visible \"100\"", over);
            Assert.Contains("GameOver01Image Image Collapsed", over);
            // With no stored high score the title shows 10,000, so 100 is not a new best.
            Assert.Contains("NewHighScoreText TextBlock Collapsed", over);
            Assert.StartsWith("Title\n", Run(host, "press BtnToTitle\nshow"));
        }

        [Fact]
        public void ARollThatPassesTheRightEdgeEndsTheRoundWithNoHit()
        {
            using var host = Start();
            Assert.StartsWith("GameScreen\n", Run(host, "press StartButton\ntick 189\nshow"));

            // The round ends on frame 190 with score 0, and the miss image is shown.
            string over = Run(host, "tick 1\nshow");
            Assert.StartsWith("GameOver\n", over);
            Assert.Contains("ScoreText TextBlock Visible \"0\"", over);
            Assert.Contains("GameOver01Image Image Visible", over);
            // On this GameOver screen, a plain click at (10, 10) returns to the title.
            Assert.StartsWith("Title\n", Run(host, "click 10 10\nshow"));
        }

        [Fact]
        public void ClicksBeforeAndAfterTheZoneDoNotHit()
        {
            using var host = Start();
            // The roll is at 540 in frame 119 and at 580 in frame 123.
            string over = Run(host, "press StartButton\ntick 118\nclick 300 300\ntick 4\nclick 300 300\ntick 68\nshow");
            Assert.StartsWith("GameOver\n", over);
            Assert.Contains("ScoreText TextBlock Visible \"0\"", over);
        }

        [Fact]
        public void TheHighScoreIsSavedOnlyWhenBeatenAndReadBackAtTheNextStart()
        {
            // The stored "10,000" still parses where numbers group with dots.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using var host = Start();
                Assert.StartsWith("GameOver\n", Run(host, HitRound + "\nshow"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // A stored 100 equals the score of 100, so it is not beaten and no new high score text
            // appears.
            StoreHighScore("100");
            using (var host = Start())
            {
                Assert.Contains("NewHighScoreText TextBlock Collapsed", Run(host, HitRound + "\nshow"));
            }
            StoreHighScore("50");
            using (var host = Start())
            {
                // Against a stored 50 the score of 100 is higher, so it is marked as new and
                // saved.
                Assert.Contains("NewHighScoreText TextBlock Visible", Run(host, HitRound + "\nshow"));
            }
            using (var host = Start())
            {
                // This start reads back the 100 that the previous round saved.
                Assert.Contains("HighScoreText TextBlock Visible \"100\"", Run(host, "show"));
            }
        }
    }
}
