using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using SDL2;

namespace RalreLin
{
    public static class Engine
    {
        #region Properties

        //Current engine run state: [Stop, Running, Restart]
        public static EngineState EngineState { get; set; } = EngineState.NONE;

        //Game application
        public static BaseGame Game;

        //Window handle
        public static IntPtr Window { get; private set; } = IntPtr.Zero;

        //Window size in pixels
        public static Vector2 WindowSize { get; private set; }

        //Random number generator
        public static Random Rand = new Random();
        
        //Current time of day on the system
        public static DateTime SystemTime { get { return DateTime.Now; } }

        //Whether the Engine is in debug mode or not
        public static bool IsDebugMode { get; private set; } = false;

        //Whether or not to update the Engine
        internal static bool UpdateFrame = false;

        //Root folder of the resources, next to the solution file
        private static readonly string ResourcesPath = GetSolutionDirectory() + "/Resources/";

        //Path to the resources that are needed by the engine
        public static readonly string GfxPath = ResourcesPath + "gfx/";
        public static readonly string FontsPath = ResourcesPath + "gfx/fonts/";
        public static readonly string SfxPath = ResourcesPath + "sfx/";

        //Counts the shutdowns: an SDL texture or font made before the last one went with the renderer and font library
        internal static int ShutdownCount { get; private set; } = 0;

        //Thread the engine runs on; SDL textures and fonts are released on it alone
        private static int ThreadID;

        //Releases asked for on another thread (by a finalizer), run on the engine's thread at its next update
        private static readonly ConcurrentQueue<(int, Action)> PendingReleases = new ConcurrentQueue<(int, Action)>();

        #endregion Properties

        #region Methods

        //Initializes the Engine
        public static void Initialize(string title, int width, int height, float renderScale = 1f)
        {
            ThreadID = Environment.CurrentManagedThreadId;
            SDL.SDL_Init(SDL.SDL_INIT_EVERYTHING);
            SDL_ttf.TTF_Init();
            Window = SDL.SDL_CreateWindow(title, SDL.SDL_WINDOWPOS_CENTERED, SDL.SDL_WINDOWPOS_CENTERED, width, height, SDL.SDL_WindowFlags.SDL_WINDOW_SHOWN);
            SDL.SDL_GetWindowSize(Window, out width, out height); //This will get the real window size in the case it is outside the screen bounds
            WindowSize = new Vector2(width, height);
            Timer.Initialize();
            InputManager.Initialize();
            GameControllerManager.Initialize();
            Renderer.Initialize(renderScale);
            FontManager.Initialize();
            AudioManager.Initialize();
            AchievementManager.Initialize();
            IsDebugMode = false;
            EngineState = EngineState.RUNNING;
        }

        //Event handler for the Engine
        public static void HandleEvents()
        {
            UpdateFrame = Timer.Update();

            SDL.SDL_PollEvent(out SDL.SDL_Event toPopulate);

            InputInfo inputInfo;

            switch (toPopulate.type)
            {
                case SDL.SDL_EventType.SDL_KEYDOWN: //Keyboard
                    inputInfo = new InputInfo(DeviceType.KEYBOARD, 0, toPopulate.key.keysym.sym, 1);
                    InputManager.OnInput(inputInfo);
                    break;
                case SDL.SDL_EventType.SDL_KEYUP:
                    inputInfo = new InputInfo(DeviceType.KEYBOARD, 0, toPopulate.key.keysym.sym, 0);
                    InputManager.OnInput(inputInfo);
                    break;

                case SDL.SDL_EventType.SDL_MOUSEBUTTONDOWN: //Mouse
                    inputInfo = new InputInfo(DeviceType.MOUSE, 0, (MouseButton)toPopulate.button.button, 1);
                    InputManager.OnInput(inputInfo);
                    break;
                case SDL.SDL_EventType.SDL_MOUSEBUTTONUP:
                    inputInfo = new InputInfo(DeviceType.MOUSE, 0, (MouseButton)toPopulate.button.button, 0);
                    InputManager.OnInput(inputInfo);
                    break;

                case SDL.SDL_EventType.SDL_CONTROLLERDEVICEADDED: //Game Controller
                    GameControllerManager.OnControllerConnected(toPopulate.jdevice.which);
                    break;
                case SDL.SDL_EventType.SDL_CONTROLLERDEVICEREMOVED:
                    GameControllerManager.OnControllerDisconnected(toPopulate.jdevice.which);
                    break;
                case SDL.SDL_EventType.SDL_CONTROLLERBUTTONDOWN:
                    inputInfo = new InputInfo(DeviceType.GAME_CONTROLLER, toPopulate.jdevice.which, (SDL.SDL_GameControllerButton)toPopulate.cbutton.button, 1);
                    InputManager.OnInput(inputInfo);
                    break;
                case SDL.SDL_EventType.SDL_CONTROLLERBUTTONUP:
                    inputInfo = new InputInfo(DeviceType.GAME_CONTROLLER, toPopulate.jdevice.which, (SDL.SDL_GameControllerButton)toPopulate.cbutton.button, 0);
                    InputManager.OnInput(inputInfo);
                    break;
                case SDL.SDL_EventType.SDL_CONTROLLERAXISMOTION:
                    int axisValue = toPopulate.caxis.axisValue;
                    if (Math.Abs(axisValue) < GameControllerManager.AXIS_DEAD_ZONE) axisValue = 0;
                    inputInfo = new InputInfo(DeviceType.GAME_CONTROLLER, toPopulate.jdevice.which, (SDL.SDL_GameControllerAxis)toPopulate.caxis.axis, axisValue);
                    InputManager.OnInput(inputInfo);
                    break;

                case SDL.SDL_EventType.SDL_QUIT:
                    EngineState = EngineState.QUIT;
                    break;
            }
        }

        //Updates the Engine
        public static void Update()
        {
            while (PendingReleases.TryDequeue(out (int, Action) pending))
                Release(pending.Item1, pending.Item2);

            Renderer.Update();
            AudioManager.Update();

            //debug mode hotkey
            if (InputManager.IsPressed(SDL.SDL_Keycode.SDLK_BACKQUOTE))
                IsDebugMode = !IsDebugMode;

            DebugDraw.UpdateDebugInfo();

            //engine hotkeys
            if (InputManager.IsReleased(SDL.SDL_Keycode.SDLK_ESCAPE)) //Exit engine
                EngineState = EngineState.QUIT;
        }

        //Does final rendering of of Engine immediately before back-buffer shown
        public static void Render()
        {
            Renderer.Render();
            DebugDraw.DebugInfo();
        }

        //Cleansup the Engine
        public static void Shutdown()
        {
            AudioManager.Shutdown();

            FontManager.Shutdown();
            DebugDraw.Destroy();
            TextureManager.Shutdown();
            Renderer.Shutdown();
            GameControllerManager.Shutdown();
            InputManager.Shutdown();
            Timer.Shutdown();

            SDL.SDL_DestroyWindow(Window);
            SDL_ttf.TTF_Quit();
            SDL.SDL_Quit();
            ShutdownCount++;
        }

        //Releases an SDL texture or font made before the given number of shutdowns, on the engine's thread
        internal static void Release(int shutdownCount, Action release)
        {
            if (shutdownCount != ShutdownCount) return; //it went at a shutdown since
            if (Environment.CurrentManagedThreadId == ThreadID) release();
            else PendingReleases.Enqueue((shutdownCount, release));
        }

        //Restarts the Engine
        public static void Restart()
        {
            EngineState = EngineState.RESTART;
        }

        //Sets the window icon
        public static void SetWindowIcon(string filename)
        {
            IntPtr iconSurface = SDL_image.IMG_Load(GfxPath + filename);
            SDL.SDL_SetWindowIcon(Window, iconSurface);
            SDL.SDL_FreeSurface(iconSurface);
        }

        /* Walks up from the working directory to the first folder that holds a solution file,
         * so that resource paths can be relative to it. Returns "N/A" when none is found.
         */
        private static string GetSolutionDirectory()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(Directory.GetCurrentDirectory());
            while (directoryInfo != null && !directoryInfo.GetFiles("*.sln").Any())
                directoryInfo = directoryInfo.Parent;
            return directoryInfo == null ? "N/A" : directoryInfo.FullName;
        }

        #endregion Methods
    }
}
