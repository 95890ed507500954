/*
 * Draws a roll model by keeping the control's Canvas.Left and Canvas.Top at the model's position,
 * shifted by half the control's size. It registers itself as the model's usercontrol so that the
 * game screen can remove it, and it follows each Moved event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GameHelper.Collisions;
using CaliforniaRoll.Model.Characters;

namespace CaliforniaRoll.Sprite.Characters
{
    public partial class CaliforniaRoll : UserControl
    {
        private double drawPosY;
        private double drawPosX;

        public CaliforniaRoll(Model.Characters.CaliforniaRoll model)
        {
            InitializeComponent();
            model.Moved += new EventHandler(_model_moved);

            // Half-size offsets centre the control on the model's position; a control 40 wide gets
            // drawPosX = -20.
            drawPosY = -0.5 * this.Height;
            drawPosX = -0.5 * this.Width;

            //自分のスプライトを教えておきます
            model.usercontrol = this;

            SetProperty(model);

        }

        private void _model_moved(object sender, EventArgs e)
        {
            // The sender is cast back to the roll model, so this handler only works for Moved
            // events raised by a CaliforniaRoll.
            SetProperty((Model.Characters.CaliforniaRoll)sender);
        }

        private void SetProperty(Model.Characters.CaliforniaRoll model)
        {
            this.SetValue(Canvas.LeftProperty, model.position.X + drawPosX);
            this.SetValue(Canvas.TopProperty, model.position.Y + drawPosY);
        }
    }
}
