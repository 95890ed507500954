/*
 * View that follows a ForeGround model. It subscribes to the model's Moved delegate, and on each
 * call it sets its Canvas position so the sprite's bottom centre sits on the model's position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CaliforniaRoll.Model.ForeGround;

namespace CaliforniaRoll.Sprite
{
    public partial class Foreground01 : UserControl
    {
        double drawPosY;
        double drawPosX;

        ForeGround _model;

        public Foreground01(ForeGround model)
        {
            InitializeComponent();

            _model = model;
            model.Moved += new EventHandler(_model_moved);

            // Full height up and half width left; for example, a 60-wide, 80-tall sprite at (200,
            // 300) lands at Left 170 and Top 220.
            this.drawPosY = -this.Height;
            this.drawPosX = -0.5 * this.Width;

            SetProperty(model);
        }

        void _model_moved(object sender, EventArgs e)
        {
            SetProperty(_model);
        }

        private void SetProperty(ForeGround model)
        {
            this.SetValue(Canvas.LeftProperty, model.position.X + this.drawPosX);
            this.SetValue(Canvas.TopProperty, model.position.Y + this.drawPosY);
        }
    }
}
