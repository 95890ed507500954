/*
 * Overlay for sending a score to the online ranking and showing the table it returns. Score must
 * be set before submitting. BtnSubmit posts it through a Ranking instance. That instance's receive
 * event fills the grid and switches from the posting canvas to the result panel. Its error event
 * shows a message and re-enables submit. GetHighScore shows the result panel and asks for the
 * table, while Cancel and Close hide everything.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CaliforniaRoll
{
    public partial class FormPostingHighScore : UserControl
    {
        // スコア
        private string score;
        public string Score
        {
            set
            {
                score = value;
                TextBlockScore.Text = value;
            }
        }

        /// <summary>
        /// One Ranking per form, so the handlers attached in the constructor stay wired for the
        /// form's lifetime.
        /// </summary>
        private GameHelper.Ranking ranking = new GameHelper.Ranking();

        public FormPostingHighScore()
        {
            InitializeComponent();

            ranking.RankingError += new GameHelper.Ranking.RankingErrorHandler(error);
            ranking.RankingReceive += new GameHelper.Ranking.RankingReceiveHandler(receive);

            this.Result.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void BtnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // Only an exactly empty name is refused; a name made of spaces passes.
            if (this.TextName.Text == "")
            {
                System.Windows.MessageBox.Show("Input your name.");
                return;
            }

            ranking.PostScore(this.TextName.Text, score);

            // Only the error handler turns submit back on, so after a successful post it stays
            // disabled.
            this.BtnSubmit.IsEnabled = false;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // A request cancelled here still completes, and it comes back through error as
            // "canceled".
            ranking.Cancel();

            this.PostingCanvas.Visibility = System.Windows.Visibility.Collapsed;
            this.Result.Visibility = System.Windows.Visibility.Collapsed;
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

        public void GetHighScore()
        {
            this.PostingCanvas.Visibility = System.Windows.Visibility.Collapsed;
            // The result panel appears at once, before any data arrives, and the grid shows its
            // previous rows until receive replaces them.
            this.Result.Visibility = System.Windows.Visibility.Visible;
            ranking.GetScore();
            this.Visibility = System.Windows.Visibility.Visible;
        }
        



        private void error(object sender, GameHelper.RankingErrorEventArgs e)
        {

            System.Windows.MessageBox.Show(e.Error);
            this.BtnSubmit.IsEnabled = true;
        }

        private void receive(object sender, GameHelper.RankingReceiveEventArgs e)
        {
            this.DataGridRanking.ItemsSource = e.data;

            this.PostingCanvas.Visibility = System.Windows.Visibility.Collapsed;
            this.Result.Visibility = System.Windows.Visibility.Visible;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.PostingCanvas.Visibility = System.Windows.Visibility.Collapsed;
            this.Result.Visibility = System.Windows.Visibility.Collapsed;
            this.Visibility = System.Windows.Visibility.Collapsed;
        }
    }


}
