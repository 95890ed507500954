/*
 * Minimal game object: a position plus a collision shape.
 */
using System.Windows;

namespace GameHelper.Model
{
    public class Object
    {
        public Point position;
        public GameHelper.Collisions.Collision collision;
    }
}
