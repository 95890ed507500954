/*
 * Checks when CollisionHelper.IsHit reports a hit between circles, rects and segments, between
 * null or switched-off shapes, and between shapes chained through next. It also checks where a
 * segment puts its edge points. Each helper attaches a fresh shape to a new owner Object at the
 * given point.
 */
using System;
using System.Windows;
using GameHelper.Collisions;
using Xunit;
using Object = GameHelper.Model.Object;

namespace CaliforniaRoll.Tests
{
    public class CollisionTests
    {
        private static CollisionCircle Circle(double x, double y, double radius) =>
            new CollisionCircle(new Object { position = new Point(x, y) }) { radius = radius };

        private static CollisionRect Rect(double x, double y, double width, double height) =>
            new CollisionRect(new Object { position = new Point(x, y) }) { width = width, height = height };

        private static CollisionSegment Segment(double x, double y, double length, double angle) =>
            new CollisionSegment(new Object { position = new Point(x, y) }) { length = length, angle = angle };

        [Fact]
        public void NullOrSwitchedOffShapesNeverHit()
        {
            Assert.False(CollisionHelper.IsHit(null, Circle(0, 0, 10)));
            Assert.False(CollisionHelper.IsHit(Circle(0, 0, 10), null));
            var off = Circle(0, 0, 10);
            off.IsToCheck = false;
            Assert.False(CollisionHelper.IsHit(off, Circle(0, 0, 10)));
            Assert.False(CollisionHelper.IsHit(Circle(0, 0, 10), off));
        }

        [Fact]
        public void CirclesHitWhenTheyTouchOnEitherSide()
        {
            // The centres are 20 apart (12² + 16² = 400) and the radii also sum to 20, so circles
            // that only touch count as a hit.
            Assert.True(CollisionHelper.IsHit(Circle(0, 0, 10), Circle(12, 16, 10)));
            Assert.True(CollisionHelper.IsHit(Circle(12, 16, 10), Circle(0, 0, 10)));
            // At (12, 17) the distance is √433 ≈ 20.8, which is past the reach of 20.
            Assert.False(CollisionHelper.IsHit(Circle(0, 0, 10), Circle(12, 17, 10)));
            // The collision's own offset adds to its owner's place.
            var shifted = Circle(0, 0, 10);
            shifted.position = new Point(100, 0);
            // The centre at 0 + 100 = 100 is 15 from 115, which is inside the summed radii of 20.
            Assert.True(CollisionHelper.IsHit(shifted, Circle(115, 0, 10)));
        }

        [Fact]
        public void RectsThatShareOnlyAnEdgeDoNotHit()
        {
            // The spans 0..40 and 40..80 meet only at x 40, so shared edges must not count as
            // overlap.
            Assert.False(CollisionHelper.IsHit(Rect(0, 0, 40, 40), Rect(40, 0, 40, 40)));
            Assert.False(CollisionHelper.IsHit(Rect(0, 0, 40, 40), Rect(0, 40, 40, 40)));
            Assert.True(CollisionHelper.IsHit(Rect(0, 0, 40, 40), Rect(39, 39, 40, 40)));
            var centred = Rect(0, 0, 40, 40);
            centred.indexX = -20;
            // The test expects indexX -20 to make this rect end at x 20, where the other one
            // begins.
            Assert.False(CollisionHelper.IsHit(centred, Rect(20, 0, 40, 40)));
        }

        [Fact]
        public void CirclesHitSegmentsWithinTheirWidthUpToTheirEnds()
        {
            // The segment runs from (0,0) to (10,0).
            Assert.True(CollisionHelper.IsHit(Circle(5, 3, 3), Segment(5, 0, 10, 0)));
            Assert.True(CollisionHelper.IsHit(Segment(5, 0, 10, 0), Circle(5, 3, 3)));
            // The centre is 3 from the line, so radius 2 misses while radius 3 just touches.
            Assert.False(CollisionHelper.IsHit(Circle(5, 3, 2), Segment(5, 0, 10, 0)));
            var wide = Segment(5, 0, 10, 0);
            wide.width = 1;
            // Width 1 adds in full to the radius here: 2 + 1 = 3 meets the distance of 3.
            Assert.True(CollisionHelper.IsHit(Circle(5, 3, 2), wide));
            Assert.True(CollisionHelper.IsHit(Circle(13, 0, 3), Segment(5, 0, 10, 0)));
            // The centre is 3.5 from the end at (0,0), past radius 3, while (13,0) is exactly 3
            // from the end at (10,0).
            Assert.False(CollisionHelper.IsHit(Circle(-3.5, 0, 3), Segment(5, 0, 10, 0)));
            // A segment of zero length acts as a point: (3,4) is 5 from the origin, equal to the
            // radius.
            Assert.True(CollisionHelper.IsHit(Circle(3, 4, 5), Segment(0, 0, 0, 0)));
        }

        [Fact]
        public void ChainsThroughNextHitOnEitherSideAndOtherPairsNever()
        {
            var far = Rect(500, 500, 10, 10);
            far.next = Circle(0, 0, 10);
            // The far rect misses, but its next circle at (0,0) is 15 from (15,0), which is within
            // 20.
            Assert.True(CollisionHelper.IsHit(far, Circle(15, 0, 10)));
            Assert.True(CollisionHelper.IsHit(Circle(15, 0, 10), far));
            // Overlapping circle-rect and rect-segment pairs still report no hit.
            Assert.False(CollisionHelper.IsHit(Circle(0, 0, 10), Rect(0, 0, 10, 10)));
            Assert.False(CollisionHelper.IsHit(Rect(0, 0, 10, 10), Segment(0, 0, 10, 0)));
        }

        [Fact]
        public void SegmentEdgesLieHalfTheLengthFromTheOwnerAlongTheAngle()
        {
            Segment(3, 4, 10, 0).GetEdgePoints(out Point edge1, out Point edge2);
            // Half of 10 along angle 0 from (3,4) gives (3+5, 4) and (3-5, 4).
            Assert.Equal((8.0, 4.0, -2.0, 4.0), (edge1.X, edge1.Y, edge2.X, edge2.Y));
            Segment(3, 4, 10, Math.PI / 2).GetEdgePoints(out edge1, out edge2);
            // At π/2 the cosine is not exactly 0, so values compare to 9 places: (3, 4+5) and (3,
            // 4-5).
            Assert.Equal(3, edge1.X, 9);
            Assert.Equal(9, edge1.Y, 9);
            Assert.Equal(-1, edge2.Y, 9);
        }
    }
}
