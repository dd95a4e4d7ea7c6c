/*
 * Scene entity that owns a transform, a physics object and a list of components. Update, Draw and
 * DrawDebug forward to the components in list order, and Draw and DrawDebug reach only the
 * components that are IRenderable. Create must run before any component call, because it builds
 * the list and the Physics object. Dispose and Destroy tear down every component and then the
 * physics.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalreLin
{
    public class Entity : IRenderableObject
    {
        public Transform Transform;
        protected List<IComponent> Components { get; set; }

        public Physics Physics { get; protected set; }

        public Scene ParentScene { get; internal set; } = null;

        public Entity(string tag) : base(tag) { }
        ~Entity() => Destroy();

        public void Create() => Create(new Transform());
        /// <summary>
        /// Replaces the component list and Physics on every call. Components added earlier are
        /// dropped from the entity without being destroyed.
        /// </summary>
        public virtual void Create(Transform transform)
        {
            Transform = transform;
            Components = new List<IComponent>();
            Physics = new Physics(this);
        }

        public override void Update()
        {
            foreach (IComponent c in Components)
                c.Update();
        }

        public override void Draw()
        {
            foreach (IRenderable renderable in Components.Where(c => c is IRenderable))
                renderable.Draw();
        }

        internal override void DrawDebug()
        {
            foreach (IRenderable renderable in Components.Where(c => c is IRenderable))
                renderable.DrawDebug();
        }

        public override void Destroy() => Dispose();

        public T AddComponent<T>(string tag = "") where T : IComponent
        {
            // T needs a constructor taking the owning entity, such as CollisionBox(Entity parent).
            // An empty tag becomes a generated unique tag, so an untagged component never matches
            // a tag search.
            T component = (T)Activator.CreateInstance(typeof(T), this);
            component.Tag = new ID(tag);
            Components.Add(component);
            return component;
        }

        public void RemoveComponent(IComponent component)
        {
            if (!Components.Contains(component))
                return;

            // The component is destroyed before it leaves the list.
            Components[Components.IndexOf(component)].Destroy();
            Components.Remove(component);
        }
        public void RemoveComponentByID(string id)
        {
            IComponent component = GetComponentByID(id);
            if (component != null)
            {
                component.Destroy();
                Components.Remove(component);
            }
        }
        public void RemoveComponentsByTag(string tag)
        {
            // An empty tag is refused, so this call can never remove untagged components.
            if (tag == "")
                return;

            // GetComponentsByTag returns a separate list, so removing from Components inside this
            // loop does not disturb the enumeration.
            foreach (var c in GetComponentsByTag(tag))
            {
                c.Destroy();
                Components.Remove(c);
            }
        }

        /// <summary>
        /// An empty tag means any tag; otherwise both the type and the tag must match.
        /// </summary>
        public List<IComponent> GetComponents<T>(string tag = "")
            => tag == "" ?
                Components.Where(c => c is T).ToList() :
                Components.Where(c => c is T && c.Tag == tag).ToList();

        public IComponent GetComponent<T>(string tag = "")
        {
            var results = GetComponents<T>(tag);
            return results.Count() == 0 ? null : results.First();
        }

        public List<IComponent> GetComponentsByType<T>() => Components.Where(c => c is T).ToList();
        public List<IComponent> GetComponentsByTag(string tag) => Components.Where(c => tag != "" && c.Tag == tag).ToList();

        /// <summary>
        /// Compares each component's ID with the string through ID's string equality operator and
        /// returns the first match, or null.
        /// </summary>
        public IComponent GetComponentByID(string id) { var comps = Components.Where(c => c.ID == id).ToList(); return comps.Count == 0 ? null : comps.First(); }

        public override void Dispose()
        {
            // Each component is destroyed and its slot set to null before the list is cleared. The
            // null-conditional handles an entity whose Create never ran.
            for (int i = 0; i < Components?.Count; i++)
            {
                Components[i].Destroy();
                Components[i] = null;
            }
            Components?.Clear();

            if (Physics != null)
            {
                Physics.Destroy();
                Physics = null;
            }
        }
    }
}
