/*
 * Title screen that shows the stored high score, starts a game by handing a new GameScreen to the
 * parent PageSwitcher, and opens the ranking overlay.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Browser;

namespace CaliforniaRoll
{
    public partial class Title : UserControl
    {
        public Title()
        {
            InitializeComponent();
            // Reads the static field directly; App's constructor filled it before this screen
            // existed.
            this.HighScoreText.Text = HighScore._highestScore;
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            this.BeToGame();
        }
  
        private void BeToGame()
        {
            // Relies on the title being the PageSwitcher's direct content, as PageSwitcher sets
            // up.
            PageSwitcher ps = this.Parent as PageSwitcher;
            GameScreen game = new GameScreen(ps);
            ps.Navigate(game);
        }

        private void HighScoreButton_Click(object sender, RoutedEventArgs e)
        {
            this.PostingForm.GetHighScore();
        }
    }
}
