using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace GameHelper
{
    /// <summary>
    /// Keeps which keys are held on the element it is given, from its KeyDown and KeyUp.
    /// </summary>
    public class KeyHandler
    {
        private readonly HashSet<Key> heldKeys = new HashSet<Key>();

        public KeyHandler(FrameworkElement element)
        {
            element.KeyDown += (sender, e) => heldKeys.Add(e.Key);
            element.KeyUp += (sender, e) => heldKeys.Remove(e.Key);
        }
    }
}
