/*
 * Models the moving roll with a collision box and constant horizontal motion. Removal is deferred
 * to the game screen.
 */
using GameHelper.Collisions;

namespace CaliforniaRoll.Model.Characters
{
    //-----------------------------------------------------
    public class CaliforniaRoll : BaseObject
    {
        public CaliforniaRoll()
        {
            // A 40 × 40 box offset by -20 on each axis, so it is centred on position.
            collision = new CollisionRect(this)
            {
                indexX = -20,
                indexY = -20,
                height = 40,
                width = 40,
            };
        }
        public override void Update()
        {
            //家に帰ろう
            position.X += velocity.X;

            OnMoved(this);
        }


        public override void Remove()
        {
            // Only queues the roll; GameScreen.RemoveObjects deletes it after the frame's loops
            // finish.
            GameScreen.Instance.InstancesCaliforniaRoll2Del.Add(this);
        }
    }
}
