/*
 * Collision shapes attached to a game Object. The base holds the owner, a position, a next link
 * for chaining shapes and an IsToCheck flag that starts true. Rectangle, circle and segment
 * variants add their own dimensions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GameHelper.Model;
using Object = GameHelper.Model.Object;

namespace GameHelper.Collisions
{
    public abstract class Collision
    {
        public bool IsToCheck;
        public Point position;
        /// <summary>
        /// Starts null, and a chain ends at the first shape whose next is null.
        /// </summary>
        public Collision next = null;
        public Object Owner;

        public Collision(Object obj)
        {
            Owner = obj;
            next = null;
            IsToCheck = true;
        }
    }

    public class CollisionRect : Collision
    {
        public double indexX, indexY;
        public double width, height;
        public CollisionRect(Object owner)
            : base(owner)
        {

        }
    }

    public class CollisionCircle : Collision
    {
        public double radius;
        public CollisionCircle(Object owner) : base(owner)
        {

        }
    }

    public class CollisionSegment : Collision
    {
        public double length;
        public double width;
        public double angle;
        public CollisionSegment(Object owner) : base(owner)
        {

        }

        /// <summary>
        /// Both ends are taken from the owner's position rather than this shape's position field,
        /// each half the length away along angle in radians. For example, length 10 and angle 0
        /// with the owner at (5, 5) give (10, 5) and (0, 5).
        /// </summary>
        public void GetEdgePoints(out Point edge1, out Point edge2)
        {
            edge1 = new Point();
            edge2 = new Point();

            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            double halfLength = length / 2.0;

            edge1.X = Owner.position.X + cos * halfLength;
            edge1.Y = Owner.position.Y + sin * halfLength;
            edge2.X = Owner.position.X - cos * halfLength;
            edge2.Y = Owner.position.Y - sin * halfLength;
        }
    }

}
