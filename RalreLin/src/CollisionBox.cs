/*
 * Axis-aligned rectangle collision shape. Its Size is scaled by the parent entity's transform, and
 * its Position and OriginPoint come from ICollision. The overlap, point, line and containment
 * tests all rebuild the rectangle's top-left corner from Position, offset and OriginPoint, then
 * compare edges. Overlap tests against circles reuse the same corner to find the box center.
 */
using System;

namespace RalreLin
{
    public class CollisionBox : ICollision
    {
        private Vector2 size;

        /// <summary>
        /// The stored size is kept unscaled; each read multiplies it by the parent's
        /// Transform.Scale, so changing the parent's scale resizes the box without touching this
        /// field.
        /// </summary>
        public Vector2 Size
        {
            get
            {
                if (Parent != null)
                    return size * Parent.Transform.Scale;
                else
                    return size;
            }
            set => size = value;
        }

        public CollisionBox(Entity parent = null) : base(parent) { }
        ~CollisionBox() => Destroy();

        public void Create(int width, int height, bool isSolid = false) => Create(Vector2.Zero, width, height, Vector2.Zero, isSolid);
        public void Create(int width, int height, Vector2 originPoint, bool isSolid = false) => Create(Vector2.Zero, width, height, originPoint, isSolid);
        public void Create(Vector2 position, int width, int height, bool isSolid = false) => Create(position, width, height, Vector2.Zero, isSolid);
        /// <summary>
        /// The base Create sets Position, OriginPoint and IsSolid first; Size is set afterwards as
        /// the raw, unscaled width and height.
        /// </summary>
        public void Create(Vector2 position, int width, int height, Vector2 originPoint, bool isSolid = false)
        {
            Create(position, originPoint, isSolid);
            Size = new Vector2(width, height);
        }

        internal override void DrawDebug()
        {
            if (Engine.IsDebugMode)
            {
                Vector2 size = Size;
                DebugDraw.Rect(
                    Position - size * OriginPoint,
                    size,
                    DEBUG_OUTLINE_COLOR
                );
                DebugDraw.Plus(Position, Vector2.One * 10, DEBUG_CENTER_COLOR);
            }
        }

        public override bool IntersectsWith(ICollision collision, Vector2 offset)
        {
            if (IsPaused)
                return false;

            // Shapes owned by the same entity never collide with each other, which also excludes
            // this shape itself; two parentless shapes share a null parent and so never collide
            // either.
            if (Parent == collision.Parent)
                return false;

            Vector2 size1 = Size;
            // Top-left corner: OriginPoint is a fraction of the size, so position (100,50), size
            // (20,10) and origin (0.5,0.5) give a corner at (90,45). The offset moves only this
            // box, not the other shape.
            Vector2 origin1 = (Position + offset) - (size1 * OriginPoint);

            if (collision is CollisionBox)
            {
                Vector2 size2 = ((CollisionBox)collision).Size;
                Vector2 origin2 = collision.Position - (size2 * collision.OriginPoint);

                // v1 right < v2 left ||
                // v1 bottom < v2 top ||
                // v1 left > v2 right ||
                // v1 top > v2 bottom
                return !(
                    origin2.X + size2.X < origin1.X ||
                    origin2.Y + size2.Y < origin1.Y ||
                    origin2.X > origin1.X + size1.X ||
                    origin2.Y > origin1.Y + size1.Y
                );
            }
            else if (collision is CollisionCircle)
            {
                // Circle test: take the per-axis distance from the box center to the circle
                // center, reject if it exceeds half-size plus radius, and accept if it lies within
                // the half-size on either axis. Otherwise the circle can only touch a corner.
                // Example: box 20x20 centered at (0,0), circle at (15,15) with radius 8: 15 ≤ 18
                // passes, 15 > 10 on both axes, and corner distance squared is 5²+5² = 50 ≤ 64, so
                // they intersect.
                Vector2 boxSize = Size;
                // calculate rect center
                Vector2 boxCenter = origin1 + size1 / 2;
                Vector2 circlePosition = collision.Position;
                float circleRadius = ((CollisionCircle)collision).Radius;

                Vector2 circleDistance = new Vector2(Math.Abs(circlePosition.X - boxCenter.X), Math.Abs(circlePosition.Y - boxCenter.Y));

                if (circleDistance.X > (boxSize.X / 2 + circleRadius) || circleDistance.Y > (boxSize.Y / 2 + circleRadius))
                    return false;

                if (circleDistance.X <= (boxSize.X / 2) || circleDistance.Y <= (boxSize.Y / 2))
                    return true;

                // Squared distance from the nearest box corner to the circle center, compared
                // against radius squared to avoid a square root.
                float dist = new Vector2(circleDistance.X - boxSize.X / 2, circleDistance.Y - boxSize.Y / 2).LengthSquared();
                return dist <= circleRadius * circleRadius;
            }

            // if type is not supported
            else return false;
        }

        public override bool IntersectsWithPoint(Vector2 point, Vector2 offset)
        {
            if (IsPaused)
                return false;

            Vector2 size = Size;
            Vector2 origin = (Position + offset) - (size * OriginPoint);

            // v1 right < v2 left ||
            // v1 bottom < v2 top ||
            // v1 left > v2 right ||
            // v1 top > v2 bottom
            return !(
                point.X < origin.X ||
                point.Y < origin.Y ||
                point.X > origin.X + size.X ||
                point.Y > origin.Y + size.Y
            );
        }

        /// <summary>
        /// Y_AXIS tests whether the box's vertical span covers linePosition; X_AXIS and any other
        /// value test the horizontal span. Both ends are inclusive.
        /// </summary>
        public override bool IntersectsWithLine(GraphAxis axis, float linePosition, Vector2 offset)
        {
            Vector2 size = Size;
            Vector2 origin = (Position + offset) - (size * OriginPoint);

            switch (axis)
            {
                case GraphAxis.Y_AXIS: return linePosition >= origin.Y && linePosition <= origin.Y + size.Y;
                case GraphAxis.X_AXIS:
                default: return linePosition >= origin.X && linePosition <= origin.X + size.X;
            }
        }

        /// <summary>
        /// True only when this box, moved by offset, lies entirely inside another box, with edges
        /// allowed to coincide. Any other shape type gives false.
        /// </summary>
        public override bool IsWithin(ICollision collision, Vector2 offset)
        {
            if (IsPaused)
                return false;

            if (Parent == collision.Parent)
                return false;

            Vector2 size1 = Size;
            Vector2 origin1 = (Position + offset) - (size1 * OriginPoint);

            if (collision is CollisionBox)
            {
                Vector2 size2 = ((CollisionBox)collision).Size;
                Vector2 origin2 = collision.Position - (size2 * collision.OriginPoint);

                return
                    origin1.X >= origin2.X &&
                    origin1.Y >= origin2.Y &&
                    origin1.X + size1.X <= origin2.X + size2.X &&
                    origin1.Y + size1.Y <= origin2.Y + size2.Y;
            }

            // if type is not supported
            return false;
        }
    }
}
