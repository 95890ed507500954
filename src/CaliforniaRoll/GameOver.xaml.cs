/*
 * Shows the end-of-game page. Setting Score fills in the display and the posting form. Flags set
 * by the caller change the page once it loads. A click anywhere, or the button, returns to a new
 * Title page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Globalization;

namespace CaliforniaRoll
{
    public partial class GameOver : UserControl
    {
        private int score;
        public int Score
        {
            set
            {
                score = value;
                // Grouped digits in the invariant culture, so 1200 becomes "1,200" in both places.
                PostingForm.Score = ScoreText.Text = score.ToString("N0", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Both flags are read only in UserControl_Loaded, so they must be set before the control
        /// joins the visual tree.
        /// </summary>
        public bool IsAllClear = false;
        public bool IsNewHighScore = false;

        public GameOver(FrameworkElement parent)
        {
            InitializeComponent();
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Navigation needs this control to be hosted directly by a PageSwitcher.
            PageSwitcher navigator = this.Parent as PageSwitcher;

            Title title = new Title();
            navigator.Navigate(title);
        }

        private void BtnToTitle_Click(object sender, RoutedEventArgs e)
        {
            PageSwitcher navigator = this.Parent as PageSwitcher;

            Title title = new Title();
            navigator.Navigate(title);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsAllClear)
            {
                this.GameOver01Image.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (IsNewHighScore)
            {
                this.NewHighScoreText.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
