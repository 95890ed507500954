/*
 * Short-lived effect. Each Update increments a counter, and once the counter passes 40 the effect
 * queues itself on GameScreen's deletion list through Remove.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CaliforniaRoll.Model.Effect
{
    public class Effect : BaseObject
    {
        private int substatus;

        public new void Update()
        {
            if (substatus > 40)
            {
                this.Remove();
            }
            substatus++;
        }

        public override void Remove()
        {
            GameScreen.Instance.InstancesEffect2Del.Add(this);
        }
    }
}
