/*
 * Generic controller base that keeps the parent given at construction; subclasses supply Create
 * and Update.
 */
namespace RalreLin
{
    public abstract class IController<T>
    {
        public T Parent { get; private set; }

        public IController(T parent)
        {
            Parent = parent;
        }

        public abstract void Create();
        public abstract void Update();

        public virtual void Destroy() { }
    }
}
