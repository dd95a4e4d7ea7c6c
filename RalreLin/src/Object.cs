/*
 * Root engine object. It gives each instance a generated unique ID, a Tag built from the
 * constructor string, and a link to the scene layer holding it. Equality and hashing use the ID
 * and Tag values.
 */
using System;
using System.Collections.Generic;

namespace RalreLin
{
    public abstract class Object : IEventReceiver, IDisposable
    {
        public ID ID { get; protected set; }
        public ID Tag { get; set; }
        /// <summary>
        /// -1 when the object sits in no layer; otherwise the layer's Index, cast to int.
        /// </summary>
        public int SceneLayerIndex { get => ParentSceneLayer == null ? -1 : (int)ParentSceneLayer.Index; }
        internal SceneLayer ParentSceneLayer { get; set; } = null;

        internal Object(string tag = "")
        {
            // The Tag uses the given string, or a generated one when it is empty; the ID is always
            // generated.
            Tag = new ID(tag);
            ID = new ID();
        }

        public virtual void Update() { }
        public abstract void Destroy();
        public abstract void Dispose();

        public override bool Equals(object obj)
        {
            // Values that are not Object fall back to the default reference equality.
            if (!(obj is Object))
                return base.Equals(obj);

            Object other = obj as Object;

            return ID.Equals(other.ID) && Tag.Equals(other.Tag);
        }

        public override int GetHashCode()
        {
            // Hashes the ID and Tag values, matching the value comparison in Equals.
            int hashCode = 1087891091;
            hashCode = hashCode * -1521134295 + EqualityComparer<ID>.Default.GetHashCode(ID);
            hashCode = hashCode * -1521134295 + EqualityComparer<ID>.Default.GetHashCode(Tag);
            return hashCode;
        }
    }
}
