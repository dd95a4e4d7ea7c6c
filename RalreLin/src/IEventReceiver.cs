/*
 * Base class whose OnEvent ignores events unless a subclass overrides it.
 */
namespace RalreLin
{
    public abstract class IEventReceiver
    {
        public virtual void OnEvent(Event _event) { }
    }
}
