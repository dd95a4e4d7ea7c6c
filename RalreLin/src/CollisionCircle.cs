/*
 * Circle collision shape. Its Position is the center and its Radius is scaled by the parent's
 * horizontal scale. It answers the same overlap, point, line and containment queries as the box.
 * Circle-circle tests compare center distance with radii, and circle-box tests mirror the box's
 * center-distance method. The offset always moves this circle, never the other shape.
 */
using System;

namespace RalreLin
{
    public class CollisionCircle : ICollision
    {
        private float radius = 0;

        public float Radius
        {
            // Only Scale.X is applied, so a parent scaled (2,1) doubles the radius and the circle
            // stays round.
            get
            {
                if (Parent != null)
                    return radius * Parent.Transform.Scale.X;
                else
                    return radius;
            }
            set => radius = value;
        }

        public CollisionCircle(Entity parent = null) : base(parent) { }
        ~CollisionCircle() => Destroy();

        public void Create(float radius, bool isSolid = false) => Create(Vector2.Zero, radius, isSolid);
        public void Create(Vector2 position, float radius, bool isSolid = false)
        {
            // The origin point is set to zero and is never read by the circle's own tests, because
            // Position is used directly as the center.
            Create(position, Vector2.Zero, isSolid);
            Radius = radius;
        }

        internal override void DrawDebug()
        {
            if (Engine.IsDebugMode)
            {
                DebugDraw.Circle(Position, Radius, DEBUG_OUTLINE_COLOR);
                DebugDraw.Plus(Position, Vector2.One * 10, DEBUG_CENTER_COLOR);
            }
        }

        public override bool IntersectsWith(ICollision collision, Vector2 offset)
        {
            if (IsPaused)
                return false;

            if (Parent == collision.Parent)
                return false;

            Vector2 center = Position + offset;

            if (collision is CollisionCircle)
            {
                // Overlap holds when Vector2.Length of the two centers is no more than the sum of
                // both radii; touching counts.
                return Vector2.Length(center, collision.Position) <= Radius + ((CollisionCircle)collision).Radius;
            }
            else if (collision is CollisionBox)
            {
                Vector2 boxSize = ((CollisionBox)collision).Size;
                // The other box's center is its top-left corner (Position minus size times its
                // OriginPoint) plus half its size.
                Vector2 boxCenter = collision.Position - (boxSize * collision.OriginPoint) + boxSize / 2;

                Vector2 circleDistance = new Vector2(Math.Abs(center.X - boxCenter.X), Math.Abs(center.Y - boxCenter.Y));

                if (circleDistance.X > (boxSize.X / 2 + Radius) || circleDistance.Y > (boxSize.Y / 2 + Radius))
                    return false;

                // Within the half-size on either axis, the circle overlaps a side and not just a
                // corner.
                if (circleDistance.X <= (boxSize.X / 2) || circleDistance.Y <= (boxSize.Y / 2))
                    return true;

                float dist = new Vector2(circleDistance.X - boxSize.X / 2, circleDistance.Y - boxSize.Y / 2).LengthSquared();
                return dist <= Radius * Radius;
            }

            // if type is not supported
            else return false;
        }

        public override bool IntersectsWithPoint(Vector2 point, Vector2 offset)
        {
            if (IsPaused)
                return false;

            return Vector2.Length(Position + offset, point) <= Radius;
        }

        public override bool IntersectsWithLine(GraphAxis axis, float linePosition, Vector2 offset)
        {
            switch (axis)
            {
                // Y_AXIS measures the vertical distance from the center to the line; X_AXIS and
                // any other value measure the horizontal distance.
                case GraphAxis.Y_AXIS: return Math.Abs(Position.Y + offset.Y - linePosition) <= Radius;
                case GraphAxis.X_AXIS:
                default: return Math.Abs(Position.X + offset.X - linePosition) <= Radius;
            }
        }

        public override bool IsWithin(ICollision collision, Vector2 offset)
        {
            if (IsPaused)
                return false;

            if (Parent == collision.Parent)
                return false;

            if (collision is CollisionCircle)
            {
                // Containment needs the center distance to be at most the outer radius minus this
                // radius; a larger inner circle makes the bound negative, so the test fails.
                return Vector2.Length(Position + offset, collision.Position) <= ((CollisionCircle)collision).Radius - Radius;
            }
            else if (collision is CollisionBox)
            {
                Vector2 size = ((CollisionBox)collision).Size;
                Vector2 origin = collision.Position - (size * collision.OriginPoint);
                Vector2 center = Position + offset;

                // Every side of the circle's bounding square must lie within the box, edges
                // included.
                return
                    center.X - Radius >= origin.X &&
                    center.Y - Radius >= origin.Y &&
                    center.X + Radius <= origin.X + size.X &&
                    center.Y + Radius <= origin.Y + size.Y;
            }

            // if type is not supported
            else return false;
        }
    }
}
