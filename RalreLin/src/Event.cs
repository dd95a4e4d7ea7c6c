/*
 * Message value carrying an ID, sender, receiver and an untyped payload.
 */
namespace RalreLin
{
    public struct Event
    {
        public ID EventID;
        public Object Sender;
        public Object Receiver;
        public object Variant;

        public Event(string id, Object sender = null, Object receiver = null, object variant = null)
        {
            // A null or empty id gets a generated unique ID.
            EventID = new ID(id);
            Sender = sender;
            Receiver = receiver;
            Variant = variant;
        }
    }
}
