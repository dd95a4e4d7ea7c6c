/*
 * Base class for collision shapes attached to an entity. It holds position, origin and solidity
 * and declares the geometric queries that subclasses implement. Each query has an overload that
 * supplies a zero offset. GetIntersecting collects every collision component from entities on the
 * parent's scene layer and keeps the ones this shape overlaps. The IntersectsWithSolid helpers
 * reduce that result to a yes or no for solid shapes.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalreLin
{
    public abstract class ICollision : IRenderable
    {
        public static readonly Color DEBUG_OUTLINE_COLOR = Color.RED;
        public static readonly Color DEBUG_CENTER_COLOR = Color.WHITE;

        private Vector2 position;

        internal abstract override void DrawDebug();

        /// <summary>
        /// With a parent, the position is always the parent's Transform.Position. The stored value,
        /// including the one passed to Create, is then ignored, so parented shapes cannot sit away
        /// from the entity's position.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                if (Parent != null)
                    return Parent.Transform.Position;
                else
                    return position;
            }
            set => position = value;
        }
        /// <summary>
        /// A fraction of the shape's size that locates Position within it. The box subtracts Size
        /// times this to find its top-left corner.
        /// </summary>
        public Vector2 OriginPoint { get; set; }
        public bool IsSolid { get; protected set; } = false;

        public ICollision(Entity parent = null) : base(parent) { }
        ~ICollision() => Destroy();

        protected void Create(Vector2 position, bool isSolid = false) => Create(position, Vector2.Zero, isSolid);
        protected virtual void Create(Vector2 position, Vector2 originPoint, bool isSolid = false)
        {
            Position = position;
            OriginPoint = originPoint;
            IsSolid = isSolid;
        }

        public override void Update() { }
        public override void Draw() { }

        /// <summary>
        /// Each overload passes a zero offset; the offset forms let a caller test a displaced
        /// position without moving the shape.
        /// </summary>
        public bool IntersectsWith(ICollision collision) => IntersectsWith(collision, Vector2.Zero);
        public abstract bool IntersectsWith(ICollision collision, Vector2 offset);
        public bool IntersectsWithPoint(Vector2 point) => IntersectsWithPoint(point, Vector2.Zero);
        public abstract bool IntersectsWithPoint(Vector2 point, Vector2 offset);
        public bool IntersectsWithLine(GraphAxis axis, float linePosition) => IntersectsWithLine(axis, linePosition, Vector2.Zero);
        public abstract bool IntersectsWithLine(GraphAxis axis, float linePosition, Vector2 offset);
        public bool IsWithin(ICollision collision) => IsWithin(collision, Vector2.Zero);
        public abstract bool IsWithin(ICollision collision, Vector2 offset);

        public static bool Intersects(ICollision collision1, ICollision collision2) => collision1.IntersectsWith(collision2);
        public static bool IsWithin(ICollision collision1, ICollision collision2) => collision1.IsWithin(collision2);

        /// <summary>
        /// True when any shape found by GetIntersecting is solid.
        /// </summary>
        public bool IntersectsWithSolid() => GetIntersecting().Where(c => c.IsSolid).Count() > 0;
        public bool IntersectsWithSolid(Vector2 offset) => GetIntersecting(offset).Where(c => c.IsSolid).Count() > 0;

        /// <summary>
        /// Reads Parent's scene layer, so the shape needs a parent. A layer index of -1 means the
        /// parent is in no layer. An index past the current scene's layer count also yields an
        /// empty list.
        /// </summary>
        public List<ICollision> GetIntersecting()
        {
            // check if parent entity has a scene layer
            int index = Parent.SceneLayerIndex;
            if (index == -1 || index >= SceneManager.CurrentScene.LayerCount)
                return new List<ICollision>();

            SceneLayer parentLayer = SceneManager.CurrentScene.GetLayer((uint)index);

            // get all collisions of other entities
            List<ICollision> collisions = new List<ICollision>();
            for (int i = 0; i < parentLayer.Objects.Count; i++)
            {
                if (parentLayer.Objects[i] is Entity)
                {
                    // GetComponents returns IComponent items, so they are cast back to ICollision.
                    // Shapes on the same entity are gathered here but dropped by IntersectsWith's
                    // same-parent check.
                    collisions.AddRange(((Entity)parentLayer.Objects[i]).GetComponents<ICollision>().Cast<ICollision>());
                }
            }

            return collisions.Where(c => IntersectsWith(c)).ToList();
        }
        /// <summary>
        /// Same as the parameterless version, but the overlap test moves this shape by offset.
        /// </summary>
        public List<ICollision> GetIntersecting(Vector2 offset)
        {
            // check if parent entity has a scene layer
            int index = Parent.SceneLayerIndex;
            if (index == -1 || index >= SceneManager.CurrentScene.LayerCount)
                return new List<ICollision>();

            SceneLayer parentLayer = SceneManager.CurrentScene.GetLayer((uint)index);

            // get all collisions of other entities
            List<ICollision> collisions = new List<ICollision>();
            foreach (Entity e in parentLayer.Objects.Where(o => o is Entity))
            {
                collisions.AddRange(e.GetComponents<ICollision>().Cast<ICollision>());
            }

            return collisions.Where(c => IntersectsWith(c, offset)).ToList();
        }

        public override void Destroy() => Dispose();
        public override void Dispose() { }
    }
}
