/*
 * Base class for camera controllers; the finalizer calls the overridable Destroy.
 */
namespace RalreLin
{
    public abstract class ICameraController
    {
        public abstract void Create();
        public abstract void Update();
        ~ICameraController() => Destroy();
        public virtual void Destroy() { }
    }
}
