namespace RalreLin
{
    public static class EventManager
    {
        #region Properties

        //Game receiver that handles "game" and "scene" events only
        private static IEventReceiver GameReceiver = null;

        #endregion Properties

        #region Methods

        // Initializes the EventManager
        public static void Initialize(IEventReceiver gameReceiver) => GameReceiver = gameReceiver;

        // Manually sends a message
        public static void SendMessage(Event _event) => _event.Receiver.OnEvent(_event);

        // Manually sends a game message
        public static void SendGameMessage(Event _event) => GameReceiver.OnEvent(_event);

        #endregion Methods
    }
}
