/*
 * Hit sprite for an Effect. The constructor registers itself as the effect's control and centres
 * itself on the effect's position. The storyboard plays once the control has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CaliforniaRoll.Model.Effect;

namespace CaliforniaRoll.Sprite.Effects
{
    public partial class Hit : UserControl
    {
        double drawPosY;
        double drawPosX;

        public Hit(Effect ef)
        {
            InitializeComponent();

            ef.usercontrol = this;

            // Half-size offsets centre the sprite; for example, a 40-by-20 control at (100, 50)
            // gets Left 80 and Top 40.
            this.drawPosY = -0.5 * this.Height;
            this.drawPosX = -0.5 * this.Width;

            this.SetValue(Canvas.LeftProperty, ef.position.X + this.drawPosX);
            this.SetValue(Canvas.TopProperty, ef.position.Y + this.drawPosY);
            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Storyboard1.Begin();
        }
    }
}
