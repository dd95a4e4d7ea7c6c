/*
 * Holds one scene layer: its owning scene, its position in that scene's layer list and the objects
 * placed on it. Create must run first, since it sets the parent and makes the object list. Update
 * calls every object, while Draw and DrawDebug handle only objects implementing IRenderableObject
 * or IRenderable, ordered by ascending Depth. AddObject and RemoveObject set and clear an object's
 * ParentSceneLayer, and DestroyObject and Dispose also destroy objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalreLin
{
    public class SceneLayer : IDisposable
    {
        #region Member Variables
        public Scene Parent { get; private set; } = null;

        /// <summary>
        /// Scene sets this to match the layer's list position.
        /// </summary>
        public uint Index { get; set; } = 0;

        public List<Object> Objects { get; private set; } = null;
        #endregion

        #region Constructor/Destructor
        public SceneLayer() { }

        ~SceneLayer()
        {
            Destroy();
        }
        #endregion

        #region Member Methods
        public void Create(Scene parent)
        {
            Parent = parent;
            Objects = new List<Object>();
        }

        public void Create(Scene parent, params Object[] objects)
        {
            Create(parent);

            // Each object is pointed at this layer before the batch is appended.
            for (int i = 0; i < objects.Length; i++)
                objects[i].ParentSceneLayer = this;

            if (objects.Count() != 0) Objects.AddRange(objects);
        }

        public void Update()
        {
            Objects.ForEach(o => o.Update());
        }

        public void Draw()
        {
            // OrderBy is stable, so objects with equal Depth keep the order they were added; lower
            // Depth draws first and ends up underneath.
            List<Object> drawables = Objects.Where(o => o is IRenderableObject || o is IRenderable).OrderBy(o => (o is IRenderableObject) ? ((IRenderableObject)o).Depth : ((IRenderable)o).Depth).ToList();
            foreach (Object obj in drawables)
            {
                if (obj is IRenderableObject) ((IRenderableObject)obj).Draw();
                else if (obj is IRenderable) ((IRenderable)obj).Draw();
            }
        }

        internal void DrawDebug()
        {
            // The flag is checked again here, so a call outside debug mode draws nothing.
            if (Engine.IsDebugMode)
            {
                List<Object> drawables = Objects.Where(o => o is IRenderableObject || o is IRenderable).OrderBy(o => (o is IRenderableObject) ? ((IRenderableObject)o).Depth : ((IRenderable)o).Depth).ToList();
                foreach (Object obj in drawables)
                {
                    if (obj is IRenderableObject) ((IRenderableObject)obj).DrawDebug();
                    else if (obj is IRenderable) ((IRenderable)obj).DrawDebug();
                }
            }
        }

        public void Destroy() => Dispose();

        public void Dispose()
        {
            // Each object is destroyed and its slot cleared before the list is emptied.
            for (int i = 0; i < Objects.Count; i++)
            {
                Objects[i].Destroy();
                Objects[i] = null;
            }

            Objects.Clear();
        }

        #region Object Methods
        public void AddObject(Object obj)
        {
            obj.ParentSceneLayer = this;
            Objects.Add(obj);
        }

        public T AddObject<T>(string tag = "") where T : Object
        {
            // The object is built through a constructor that takes one argument, passed null; a
            // type without such a constructor makes CreateInstance throw. Only Entity objects get
            // their scene and layer links set here.
            T obj = (T)Activator.CreateInstance(typeof(T), new object[] { null });

            if (obj is Entity)
            {
                (obj as Entity).ParentScene = Parent;
                (obj as Entity).ParentSceneLayer = this;
            }

            obj.Tag = new ID(tag);
            Objects.Add(obj);

            return obj;
        }

        /// <summary>
        /// Detaches without destroying, so the object can be added to another layer, as
        /// Scene.MoveObjectToLayer does.
        /// </summary>
        public void RemoveObject(Object obj)
        {
            if (!Objects.Contains(obj)) return;

            obj.ParentSceneLayer = null;
            Objects.Remove(obj);
        }

        public void DestroyObject(Object obj)
        {
            if (!Objects.Contains(obj)) return;

            int index = Objects.IndexOf(obj);
            Objects[index].Destroy();
            Objects[index] = null;
            Objects.RemoveAt(index);
        }

        /// <summary>
        /// An empty tag skips the tag filter and returns every object of type T.
        /// </summary>
        public List<Object> GetObjects<T>(string tag = "") => (tag == "") ? Objects.Where(o => o is T).ToList() : Objects.Where(o => o is T && o.Tag == tag).ToList();

        public Object GetObject(Object obj) => (!Objects.Contains(obj)) ? null : Objects[Objects.IndexOf(obj)];

        public Object GetObject<T>(string tag = "")
        {
            List<Object> objs = GetObjects<T>(tag);
            if (objs.Count() != 0) return objs.First();

            return null;
        }

        public List<Object> GetObjectsByType<T>() => GetObjects<T>();

        /// <summary>
        /// Here an empty tag matches nothing and gives an empty list.
        /// </summary>
        public List<Object> GetObjectsByTag(string tag) => Objects.Where(c => tag != "" && c.Tag == tag).ToList();

        public Object GetObjectByID(string id)
        {
            List<Object> objs = Objects.Where(o => o.ID == id).ToList();
            if (objs.Count() != 0) return objs.First();

            return null;
        }
        #endregion

        /// <summary>
        /// Objects is compared with object.Equals, which for a List means the same instance. Two
        /// layers are therefore equal only when they share that list, the parent and the Index.
        /// Anything that is not a SceneLayer falls back to the base comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is SceneLayer)) return base.Equals(obj);

            SceneLayer layer = (SceneLayer)obj;
            return Parent.Equals(layer.Parent) &&
                   Index == layer.Index &&
                   object.Equals(Objects, layer.Objects);
        }

        /// <summary>
        /// Mixes the same three fields that Equals compares, so equal layers get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -1312594565;
            hashCode = hashCode * -1521134295 + EqualityComparer<Scene>.Default.GetHashCode(Parent);
            hashCode = hashCode * -1521134295 + Index.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<List<Object>>.Default.GetHashCode(Objects);
            return hashCode;
        }
        #endregion
    }
}
