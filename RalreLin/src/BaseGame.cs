using SDL2;
using System;

namespace RalreLin
{
    public class BaseGame : IEventReceiver
    {
        #region Properties

        protected string TransitionTargetSceneID = "";
        protected bool TransitioningToScene = false;

        private Color TransitionFadeOutColor = Color.BLACK;
        private Color TransitionFadeInColor = Color.BLACK;
        private float TransitionFadeOutSpeed = 2.0f;
        private float TransitionFadeInSpeed = 2.0f;

        //Colour the window is cleared with each frame; null for the renderer's default grey
        private Color BgFillColor = null;
        #endregion Properties

        #region Methods

        // Constructor
        public BaseGame(string startingSceneID)
        {
            GC.SuppressFinalize(this); //until it is initialized
            SceneManager.SetCurrentScene(startingSceneID);
        }

        // Destructor: shuts down a game that was initialized and not shut down
        ~BaseGame() {  BaseShutdown(); }

        // Initializes the game
        internal void BaseInitialize(string title, int windowWidth, int windowHeight, float renderScale = 1, string windowIcon = "")
        {
            GC.ReRegisterForFinalize(this);
            Engine.Initialize(title, windowWidth, windowHeight, renderScale);
            if (windowIcon != "") Engine.SetWindowIcon(windowIcon);
            EventManager.Initialize(this);
            SceneManager.Initialize();
            Initialize();
        }
        
        //Updates the game
        internal void BaseUpdate()
        {
            Engine.HandleEvents();

            if(Engine.UpdateFrame)
            {
                Engine.Update();
                SceneManager.CurrentScene.Update();
                Update();
                InputManager.Update();
            }
        }

        //Renders the game
        internal void BaseRender()
        {
            if(Engine.UpdateFrame)
            {
                //clear the window and prepare for next frame draw
                SDL.SDL_SetRenderDrawBlendMode(Renderer.SDLRenderer, SDL.SDL_BlendMode.SDL_BLENDMODE_BLEND);
                Renderer.SetDrawColor(BgFillColor);
                Renderer.BeginFrame();

                SceneManager.CurrentScene.Draw();

                Render(); //Render all game objects first
                Engine.Render(); //Render Engine objects on top of game objects
                Renderer.EndFrame();
            }
        }

        // Shutdown the game
        internal void BaseShutdown()
        {
            SceneManager.CurrentScene.Destroy();
            SceneManager.Shutdown();
            Shutdown();
            Engine.Shutdown();
            GC.SuppressFinalize(this);
        }

        public virtual void Initialize() { }
        public virtual void Update() { }
        public virtual void Render() { }
        public virtual void Shutdown() { }

        //Public game-loop used to run the game loop
        public void Run(string title, int windowWidth = 640, int windowHeight = 480, float renderScale = 1, Color bgFillColor = null, string windowIcon = "")
        {
            BgFillColor = bgFillColor;
            Run(title, windowWidth, windowHeight, renderScale, windowIcon);
        }
        public void Run(string title, int windowWidth = 640, int windowHeight = 480, float renderScale = 1, string windowIcon = "")
        {
            BaseInitialize(title, windowWidth, windowHeight, renderScale, windowIcon);

            //Main game loop
            while (Engine.EngineState != EngineState.QUIT)
            {
                BaseUpdate();
                BaseRender();

                if (Engine.EngineState == EngineState.RESTART)
                {
                    BaseShutdown();
                    BaseInitialize(title, windowWidth, windowHeight, renderScale, windowIcon);
                }
            }

            BaseShutdown();
        }

        //Communicate to the Engine to restart the game
        public void Restart()
        {
            Engine.Restart();
        }

        //Fades from one scene to another. Defaults to black fade
        public virtual void FadeToScene(string toSceneID, float fadeOutSpeed = 1.5f, float fadeInSpeed = 1.5f)
        {
            FadeToScene(toSceneID, null, null, fadeOutSpeed, fadeInSpeed);
        }
        public virtual void FadeToScene(string toSceneID, Color fadeOutColor = null, Color fadeInColor = null, float fadeOutSpeed = 1.5f, float fadeInSpeed = 1.5f)
        {
            if (!TransitioningToScene)
            {
                if (!SceneManager.SceneExists(toSceneID)) throw new Exception("Scene \"" + toSceneID + "\" does not exist");

                TransitionTargetSceneID = toSceneID;
                TransitionFadeOutColor = fadeOutColor ?? Color.BLACK;
                TransitionFadeInColor = fadeInColor ?? Color.BLACK;
                TransitionFadeOutSpeed = fadeOutSpeed;
                TransitionFadeInSpeed = fadeInSpeed;
                TransitioningToScene = true;

                Renderer.FadeOut(TransitionFadeOutSpeed, TransitionFadeOutColor);
            }
        }

        //Does no fading but instantly transitions to a scene
        public virtual void TransitionToScene(string toSceneID)
        {
            if (!TransitioningToScene)
            {
                if (!SceneManager.SceneExists(toSceneID)) throw new Exception("Scene \"" + toSceneID + "\" does not exist");

                SceneManager.CurrentScene.OnExit();

                SceneManager.SetCurrentScene(toSceneID);

                SceneManager.CurrentScene.OnEnter();
            }
        }

        public override void OnEvent(Event _event)
        {
            if(TransitioningToScene && _event.EventID == "fade_out_complete") //End of fading out of current scene, start fading in new scene
            {
                TransitioningToScene = false;
                TransitionToScene(TransitionTargetSceneID);
                Renderer.FadeIn(TransitionFadeInSpeed, TransitionFadeInColor);
            }
        }

        #endregion Methods
    }
}
