/*
 * Base for game objects. It adds movement fields, a link to the drawing control, and a Moved
 * callback that Update raises so views can reposition themselves. Subclasses supply Remove.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CaliforniaRoll.Model
{
    public abstract class BaseObject : GameHelper.Model.Object
    {
        /// <summary>
        /// A public delegate field rather than an event, so views such as Foreground01 attach with
        /// += and anything can invoke it.
        /// </summary>
        public System.EventHandler Moved;

        public Point velocity;
        public double speed;
        public double radian;

        // reference to the control for manipulation.
        public UserControl usercontrol;


        public abstract void Remove();
        


        protected void OnMoved(object sender)
        {
            if (Moved != null)
            {
                Moved(sender, new EventArgs());
            }
        }
        public virtual void Update()
        {
            this.OnMoved(this);
        }
    }
}
