/*
 * Gives components a Draw step they must implement, an optional internal DrawDebug hook, and a
 * Depth value that carries layer order for whatever sorts renderables.
 */
namespace RalreLin
{
    /// <summary>
    /// <para>An renderable component. Used to draw on screen.</para>
    /// </summary>
    public abstract class IRenderable : IComponent
    {

        #region Properties
        /// <summary>
        /// <para>The depth of the object. Used to layer the renderable objects based on depth priority.</para>   
        /// </summary>
        public int Depth { get; set; } = 0;
        #endregion

        #region Methods
        /// <summary>
        /// <para>Constructs the renderable.</para>
        /// </summary>
        /// <param name="parent">The parent of the renderable.</param>
        public IRenderable(Entity parent = null) : base(parent) {  }

        /// <summary>
        /// <para>Destructs the renderable.</para>
        /// </summary>
        ~IRenderable()
        {
            // Every finalizer in the chain calls Destroy, so a subclass's Dispose runs here and
            // again from IComponent's finalizer, and it must tolerate repeated calls.
            Destroy();
        }

        /// <summary>
        /// <para>Draws the object.</para>
        /// </summary>
        public abstract void Draw();

        /// <summary>
        /// <para>Draws the debug of the object.</para>
        /// </summary>
        internal virtual void DrawDebug() { }
        #endregion
    }
}
