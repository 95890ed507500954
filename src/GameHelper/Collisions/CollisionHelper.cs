/*
 * Decides whether two collision shapes overlap in screen space, where each shape's offset is added
 * to its owner's position. IsHit rejects null or disabled shapes and picks a test by the pair of
 * shape types. It then follows the next links, so chained shapes are tested too. Circle pairs,
 * rectangle pairs and circle–segment pairs have tests; any other pairing gives no hit from that
 * pair.
 */
using System;
using System.Windows;

namespace GameHelper.Collisions
{
    //-----------------------------------------------------
    //衝突判定を扱うクラス
    //-----------------------------------------------------
    public class CollisionHelper
    {
        public static bool IsHit(Collision a, Collision b)
        {
            bool isHit = false;

            // 当たり判定の無い場合には、離れてる
            if (a == null || b == null)
            {
                return false;
            }

            //共に判定がオフの場合にはこの先の条件分岐を行わずに終了
            if (a.IsToCheck == false || b.IsToCheck == false)
            {
                // A single shape with checking turned off is enough to return false.
                return false;
            }

            // 共に円形の時
            if (a is CollisionCircle && b is CollisionCircle)
            {
                // Only the pairs handled below have a test; any other pairing leaves isHit false
                // here.
                isHit = IsHitCircles((CollisionCircle)a, (CollisionCircle)b);
            }

            //共に四角形の時
            else if(a is  CollisionRect && b is CollisionRect)
            {
                isHit = IsHitRect((CollisionRect)a, (CollisionRect)b);
            }

            //円と線の時
            else if (a is CollisionCircle && b is CollisionSegment)
            {
                isHit = IsHitSegmentCircle(a as CollisionCircle, b as CollisionSegment);
            }

            else if (b is CollisionCircle && a is CollisionSegment)
            {
                isHit = IsHitSegmentCircle(b as CollisionCircle, a as CollisionSegment);
            }

            //nextがあったら続きもやるよ！
            if (b.next != null && isHit == false)
            {
                // Together these two recursions compare every shape in a's chain with every shape
                // in b's chain, and they stop at the first hit.
                isHit = IsHit(a, b.next);
            }

            if (isHit == false && a.next != null)
            {
                isHit = IsHit(a.next, b);

            }
            return isHit;
        }

        public static bool IsHitCircles(CollisionCircle a, CollisionCircle b)
        {
            // Centres are the shape offsets plus their owners' positions.
            double radiusSum = a.radius + b.radius;
            double opx = a.position.X + a.Owner.position.X - (b.position.X + b.Owner.position.X);
            double opy = a.position.Y + a.Owner.position.Y - (b.position.Y + b.Owner.position.Y);

            if (opx > radiusSum || opy > radiusSum)
            {
                return false;
            }

            // Touching counts as a hit. Radii 10 and 20 with differences 18 and 24 give 324 + 576
            // = 900, which equals 30².
            if (opx * opx + opy * opy <= radiusSum * radiusSum)
            {
                return true;
            }

            return false;
        }

        public static bool IsHitRect(CollisionRect a, CollisionRect b)
        {
            double aposx = a.Owner.position.X + a.position.X;
            double bposx = b.Owner.position.X + b.position.X;
            double aposy = a.Owner.position.Y + a.position.Y;
            double bposy = b.Owner.position.Y + b.position.Y;

            double A1 = aposx + a.indexX;
            double A2 = aposx + a.indexX + a.width;
            double B1 = bposx + b.indexX;
            double B2 = bposx + b.indexX + b.width;
            double A3 = aposy + a.indexY;
            double A4 = aposy + a.indexY + a.height;
            double B3 = bposy + b.indexY;
            double B4 = bposy + b.indexY + b.height;

            // Strict inequalities mean that boxes which only share an edge do not hit. Two roll
            // boxes (indexX -20, width 40) at X 100 and 140 span 80–120 and 120–160, so A2 > B1
            // fails.
            if (A1 < B2 && A2 > B1 && A3 < B4 && A4 > B3)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 円と線分が交差してるかを判定する関数
        /// </summary>
        /// <param name="cir">円のクラス</param>
        /// <param name="seg">線分のクラス</param>
        /// <returns></returns>
        public static bool IsHitSegmentCircle(CollisionCircle cir, CollisionSegment seg)
        {
            double posx = cir.Owner.position.X + cir.position.X;
            double posy = cir.Owner.position.Y + cir.position.Y;
            double distance;

            Point sp, ep;
            seg.GetEdgePoints(out sp, out ep);

            double vx = ep.X - sp.X;
            double vy = ep.Y - sp.Y;
            double ux = sp.X - posx;
            double uy = sp.Y - posy;

            // t is the squared length of the segment; a zero-length segment is treated as the
            // point sp.
            double t = vx * vx + vy * vy;
            if (t == 0)
            {
                distance = Math.Sqrt(ux * ux + uy * uy);
            }
            else
            {
                double tt = (vx * ux + vy * uy);
                // t2 is the centre's projection onto the segment as a fraction of its length,
                // clamped to 0..1 so the closest point stays on the segment. For (0,0) to (10,0)
                // with centre (5,3): tt = -50, t = 100, t2 = 0.5, so the closest point is (5,0) at
                // distance 3.
                double t2 = -(tt / t);

                //円の中心ともっとも近い線分上の点を求める
                if (t2 < 0)
                {
                    t2 = 0;
                }
                if (t2 > 1)
                {
                    t2 = 1;
                }
                double spx = t2 * vx + sp.X;
                double spy = t2 * vy + sp.Y;

                distance = Math.Sqrt((spx - posx) * (spx - posx) + (spy - posy) * (spy - posy));
            }

            // seg.width thickens the segment, so in the example above the shapes hit when radius
            // plus width is at least 3.
            if (distance <= cir.radius + seg.width)
            {
                return true;
            }
            return false;
        }
    }
}
