/*
 * A minimal BaseGame subclass that passes the starting scene ID to the base. Its lifecycle hooks
 * are empty, and it forwards events only to the base handler.
 */
using RalreLin;

namespace TestGame
{
    public class Game2 : BaseGame
    {
        public Game2(string startingSceneID) : base(startingSceneID)
        {
        }

        public override void Initialize()
        {
            
        }

        public override void Update()
        {
            
        }

        public override void Render()
        {
            
        }

        public override void Shutdown()
        {
            
        }

        public override void OnEvent(Event _event)
        {
            base.OnEvent(_event);
        }
    }
}
