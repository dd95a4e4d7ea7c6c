/*
 * Tests CollisionBox and CollisionCircle for overlap, points, lines and containment, with each
 * shape placed by an entity's Transform. Edges count as touching, so many cases sit exactly on a
 * boundary or one unit past it. An optional offset shifts a shape for a single test only, and the
 * IsWithin checks confirm this by reading the position back.
 */
using Xunit;

namespace RalreLin.Tests
{
    public class CollisionTests
    {
        // Shapes of one entity never meet, so each shape gets an entity of its own
        private static T Shape<T>(float x, float y) where T : ICollision
        {
            Entity entity = new Entity("");
            entity.Create(new Transform(new Vector2(x, y)));
            return entity.AddComponent<T>();
        }

        private static CollisionBox Box(float x, float y, int width, int height)
        {
            CollisionBox box = Shape<CollisionBox>(x, y);
            box.Create(width, height);
            return box;
        }

        private static CollisionCircle Circle(float x, float y, float radius)
        {
            CollisionCircle circle = Shape<CollisionCircle>(x, y);
            circle.Create(radius);
            return circle;
        }

        [Fact]
        public void BoxesIntersectBoxesAndCirclesUpToTheirEdges()
        {
            CollisionBox box = Box(0, 0, 10, 10);
            Assert.True(box.IntersectsWith(Box(10, 10, 5, 5))); // corners touch
            Assert.False(box.IntersectsWith(Box(11, 0, 5, 5)));
            // The offset of 2 along x closes the 1-unit gap between x 10 and x 11.
            Assert.True(box.IntersectsWith(Box(11, 0, 5, 5), new Vector2(2, 0)));

            // The circle at x 14 with radius 4 reaches x 10, the box's edge, so they touch; from x
            // 15 it only reaches x 11.
            Assert.True(box.IntersectsWith(Circle(14, 5, 4)));
            Assert.False(box.IntersectsWith(Circle(15, 5, 4)));
            Assert.False(box.IntersectsWith(Circle(13, 13, 4))); // beyond the corner's reach
            // The nearest box corner is (10,10). From (12,12) it lies √8 ≈ 2.83 ≤ 3 away, and from
            // (13,13) it lies √18 ≈ 4.24 > 4 away. Both argument orders give the same answer.
            Assert.True(box.IntersectsWith(Circle(12, 12, 3)));
            Assert.True(Circle(12, 12, 3).IntersectsWith(box));
            Assert.False(Circle(13, 13, 4).IntersectsWith(box));

            CollisionBox centred = Shape<CollisionBox>(0, 0);
            // With its origin at half its size, the box spans −5 to 5 on each axis and meets the
            // box spanning −8 to −4. Placed from its corner, it would span 0 to 10 and miss.
            centred.Create(10, 10, Vector2.One / 2);
            Assert.True(centred.IntersectsWith(Box(-8, -8, 4, 4)));
        }

        [Fact]
        public void CirclesIntersectCirclesPointsAndLines()
        {
            CollisionCircle circle = Circle(0, 0, 5);
            // Centres 8 apart with radii 5 + 3 just touch; at (8,1) the distance √65 ≈ 8.06
            // exceeds 8.
            Assert.True(circle.IntersectsWith(Circle(8, 0, 3)));
            Assert.False(circle.IntersectsWith(Circle(8, 1, 3)));
            // (3,4) lies exactly 5 from the centre, while (4,4) lies √32 ≈ 5.66 away.
            Assert.True(circle.IntersectsWithPoint(new Vector2(3, 4)));
            Assert.False(circle.IntersectsWithPoint(new Vector2(4, 4)));
            Assert.True(circle.IntersectsWithLine(GraphAxis.Y_AXIS, -5));
            // An X_AXIS line stands at that x. The circle reaches x 5, short of 6, until the
            // offset of 2 carries it to 7.
            Assert.False(circle.IntersectsWithLine(GraphAxis.X_AXIS, 6));
            Assert.True(circle.IntersectsWithLine(GraphAxis.X_AXIS, 6, new Vector2(2, 0)));
        }

        [Fact]
        public void BoxesHoldPointsAndCrossLines()
        {
            CollisionBox box = Box(0, 0, 10, 20);
            // The corner (10,20) counts as inside and one unit below it does not. The Y_AXIS line
            // at y 15 crosses the box's height of 0 to 20, while the X_AXIS line at x 15 lies past
            // its width of 10.
            Assert.True(box.IntersectsWithPoint(new Vector2(10, 20)));
            Assert.False(box.IntersectsWithPoint(new Vector2(10, 21)));
            Assert.True(box.IntersectsWithLine(GraphAxis.Y_AXIS, 15));
            Assert.False(box.IntersectsWithLine(GraphAxis.X_AXIS, 15));
        }

        [Fact]
        public void IsWithinTellsWhetherOneShapeLiesInsideAnother()
        {
            CollisionBox room = Box(0, 0, 100, 100);
            Assert.True(Box(10, 10, 20, 20).IsWithin(room));
            Assert.False(Box(90, 10, 20, 20).IsWithin(room));
            Assert.False(Box(10, 10, 20, 20).IsWithin(Circle(20, 20, 50)));

            // These cases fit the rule that centre distance plus own radius must not exceed the
            // outer radius: 1 + 2 = 3 ≤ 5 holds, while 4 + 2 = 6 > 5 fails.
            Assert.True(Circle(0, 0, 2).IsWithin(Circle(1, 0, 5)));
            Assert.False(Circle(0, 0, 2).IsWithin(Circle(4, 0, 5)));
            Assert.False(Circle(1, 0, 5).IsWithin(Circle(0, 0, 2))); // the larger around the smaller

            CollisionCircle circle = new CollisionCircle(); // on no entity, so that its own position could move
            circle.Create(new Vector2(50, 50), 10);
            Assert.True(circle.IsWithin(room));
            // Spanning 40 to 60, the circle fits the room; shifted by 45, it would reach 105.
            Assert.False(circle.IsWithin(room, new Vector2(45, 0)));
            Assert.True(ICollision.IsWithin(circle, room));
            Assert.Equal(new Vector2(50, 50), circle.Position); // nothing moved
            // Radius 10 around x 5 reaches x −5, past the room's left edge.
            Assert.False(Circle(5, 50, 10).IsWithin(room));
        }

        [Fact]
        public void PausedShapesAndShapesOfOneEntityDoNotCollide()
        {
            CollisionBox box = Box(0, 0, 10, 10);
            box.Pause();
            Assert.False(box.IntersectsWith(Box(5, 5, 10, 10)));
            Assert.False(box.IntersectsWithPoint(new Vector2(5, 5)));

            // Both boxes share the entity's position and overlap fully, yet neither call reports
            // them meeting.
            Entity entity = new Entity("");
            entity.Create();
            CollisionBox first = entity.AddComponent<CollisionBox>(), second = entity.AddComponent<CollisionBox>();
            first.Create(10, 10);
            second.Create(10, 10);
            Assert.False(first.IntersectsWith(second));
            Assert.False(ICollision.Intersects(first, second));
        }
    }
}
