/*
 * Object that can be drawn, with a Depth value that also takes part in equality and hashing.
 */
using System;

namespace RalreLin
{
    public abstract class IRenderableObject : Object
    {
        public int Depth { get; set; } = 0;

        public IRenderableObject(string tag = "") : base(tag) { }
        ~IRenderableObject() => Destroy();

        internal virtual void DrawDebug() { }

        public abstract void Draw();

        /// <summary>
        /// Adds equal Depth to the base ID-and-Tag equality when the other value is also a
        /// renderable object.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equal = base.Equals(obj);
            if (obj is IRenderableObject)
                equal = equal && Depth == ((IRenderableObject)obj).Depth;

            return equal;
        }

        public override int GetHashCode()
        {
            // Combines the base hash with Depth, so objects that are equal by this Equals get the
            // same hash.
            int hashCode = -173935584;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + Depth.GetHashCode();
            return hashCode;
        }
    }
}
