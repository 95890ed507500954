/*
 * Root visual that swaps whole screens by replacing its Content. It opens on Title when the XAML
 * supplies no content, and Navigate installs the next screen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CaliforniaRoll
{
    public partial class PageSwitcher : UserControl
    {
        public PageSwitcher()
        {
            InitializeComponent();

            if (this.Content == null)
            {
                this.Content = new Title();
            }
        }

        public void Navigate(UserControl next)
        {
            this.Content = next;
        }
    }
}
