/*
 * Base for entity components. It records an owning entity and a pause flag that callers set
 * through Pause, UnPause and TogglePause. The flag only stores state: nothing here skips Update
 * while paused, so subclasses or their callers must check IsPaused themselves. Destroy forwards to
 * Dispose, and the finalizer calls Destroy.
 */
namespace RalreLin
{
    /// <summary>
    /// <para>An entity component. Used with entities.</para>
    /// </summary>
    public abstract class IComponent : Object
    {
        #region Properties
        /// <summary>
        /// <para>The parent of this component.</para>
        /// </summary>
        public Entity Parent { get; protected set; }

        /// <summary>
        /// <para>If the component is paused:<br></br>
        /// True: Is paused<br></br>
        /// False: Is not paused<br></br>
        /// </para>
        /// </summary>
        public bool IsPaused { get; protected set; } = false;
        #endregion

        #region Methods
        /// <summary>
        /// <para>Construct the component.</para>
        /// </summary>
        /// <param name="parent">The parent of this component.</param>
        public IComponent(Entity parent = null) : base("") {
            // Parent may stay null; after construction only subclasses can change it, through the
            // protected setter.
            Parent = parent;
        }


        /// <summary>
        /// <para>Destruct the component.</para>
        /// </summary>
        ~IComponent()
        {
            // Destroy is virtual, so this reaches the most derived override, which must cope with
            // running during finalization.
            Destroy();
        }

        /// <summary>
        /// <para>Creates the component.</para>
        /// </summary>
        protected virtual void Create() { }

        /// <summary>
        /// <para>Update this component.</para>
        /// </summary>
        public override void Update() { }

        /// <summary>
        /// <para>Free destructs the component.</para>
        /// </summary>
        public override void Destroy() => Dispose();

        /// <summary>
        /// <para>Pauses this component.</para>
        /// </summary>
        public void Pause() => IsPaused = true;

        /// <summary>
        /// <para>Resumes this component.</para>
        /// </summary>
        public void UnPause() => IsPaused = false;

        /// <summary>
        /// <para>Toggle the pause on this component.</para>
        /// </summary>
        public void TogglePause() => IsPaused = !IsPaused;
        #endregion
    }
}
