/*
 * Moves a background cloud right by its velocity each frame, wraps it back to x = -200 once it
 * passes 200 px beyond the screen's right edge, and then raises Moved.
 */
using GameHelper;
using GameHelper.Collisions;
using System.Windows;

namespace CaliforniaRoll.Model.Background
{
    //-----------------------------------------------------
    public class Cloud : BaseObject
    {
        public void Update()
        {
            position.X += velocity.X;

            if (position.X > GameScreen.Instance.Width + 200)
            {
                position.X = -200;
           }

            OnMoved(this);
        }

        public override void Remove()
        {
            //いらない
        }

    }
}
