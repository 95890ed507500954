/*
 * Drives the posting form and the ranking table through the host, and calls Ranking directly to
 * check posting, error reports and an unreachable server. Each answer is given 30 frames to
 * arrive.
 */
using GameHelper;
using Xunit;

namespace CaliforniaRoll.Tests
{
    public class RankingTests : Game
    {
        [Fact]
        public void ScoresPostedFromGameOverFollowInTheTableHighestFirst()
        {
            using var host = Start();
            // After 190 frames the roll has passed the right edge, which ends the round with score
            // 0.
            Run(host, "press StartButton\ntick 190");
            // Submitting with no name prints a prompt instead of posting.
            Assert.StartsWith("Input your name.\n", Run(host, "press BtnSubmit\ntick 30"));
            string first = Run(host, "type TextName Bob\npress BtnSubmit\ntick 30\nshow");
            Assert.Contains("PostingCanvas Canvas Collapsed", first);
            Assert.Contains("Result Canvas Visible", first);
            Assert.Contains("DataGridRanking DataGrid Visible Rank | Name | Score at (0, 0)\n      | 1 | Bob | 0\n    ButtonClose", first);
            Assert.Contains("PostingForm FormPostingHighScore Collapsed", Run(host, "press ButtonClose\nshow"));

            // Alice's 100 from a hit round is listed above Bob's 0, which this host's server still
            // holds.
            string second = Run(host, "press BtnToTitle\n" + HitRound + "\ntype TextName Alice\npress BtnSubmit\ntick 30\nshow");
            Assert.Contains("      | 1 | Alice | 100\n      | 2 | Bob | 0\n", second);
        }

        [Fact]
        public void TheTitlesHighScoreButtonShowsTheRanking()
        {
            using var host = Start();
            // The score text is posted as given, comma included, and shows unchanged in the table.
            new Ranking().PostScore("Carol", "1,200");
            host.Tick(30);
            string ranking = Run(host, "press HighScoreButton\ntick 30\nshow");
            Assert.Contains("PostingForm FormPostingHighScore Visible", ranking);
            Assert.Contains("PostingCanvas Canvas Collapsed", ranking);
            Assert.Contains("Result Canvas Visible", ranking);
            Assert.Contains("      | 1 | Carol | 1,200\n", ranking);
        }

        [Fact]
        public void AnAnswerThatIsNotOkIsReportedWithItsText()
        {
            using var host = Start();
            var ranking = new Ranking();
            string error = null;
            ranking.RankingError += (sender, e) => error = e.Error;
            // A successful answer would overwrite error, which makes the check fail.
            ranking.RankingReceive += (sender, e) => error = "received";
            ranking.PostScore("Carol", "many");
            host.Tick(30);
            Assert.Equal("The score is not a number.", error);
        }

        [Fact]
        public void AServerThatCannotBeReachedShowsTheErrorAndAllowsAnotherTry()
        {
            using var host = Start();
            Run(host, HitRound);
            // With the server disposed, the post fails with a WebException and the submit button
            // stays enabled for another try.
            host.RankingServer.Dispose();
            string failed = Run(host, "type TextName Alice\npress BtnSubmit\ntick 30\nshow");
            Assert.Contains("System.Net.WebException", failed);
            Assert.Contains("BtnSubmit Button Visible \"Submit\" enabled", failed);
            Assert.Contains("PostingForm FormPostingHighScore Collapsed", Run(host, "press BtnCancel\nshow"));
        }
    }
}
