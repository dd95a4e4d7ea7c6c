using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using SDL2;
using TestGame;
using Xunit;

// The engine's state is static: no two tests may run at once
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalreLin.Tests
{
    // A scene with nothing in it, for the engine's own tests
    public class ProbeScene : Scene
    {
        public int Entered, Exited;

        public ProbeScene(string id, string tag = "") : base(id, tag) { }

        public override void OnEnter() => Entered++;
        public override void OnExit() => Exited++;
    }

    // Sets the engine going headless as BaseGame does, and drives it a frame at a time
    public static class Harness
    {
        public static BaseGame Game { get; private set; }

        // What the game showed while StartMain.Main ran, and whether Main came back
        public static string MainTitle, MainSceneID;
        public static Vector2 MainWindowSize;
        public static float MainTargetFPS;
        public static bool MainReturned;

        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        private static bool started = false;

        // Done once, before the first game starts
        public static void Init()
        {
            if (started) return;
            started = true;

            // In the environment, since SDL_Quit forgets hints
            setenv("SDL_VIDEODRIVER", "dummy", 1);
            setenv("SDL_AUDIODRIVER", "dummy", 1);
            setenv("SDL_JOYSTICK_ALLOW_BACKGROUND_EVENTS", "1", 1); // a window with no display has no focus

            new ProbeScene("probe");
            new ProbeScene("probe2");

            // Runs the game as its users start it, once: StartMain registers the game's scenes
            Thread watcher = new Thread(() =>
            {
                while (Timer.FrameCount < 3) Thread.Sleep(10);
                MainTitle = SDL.SDL_GetWindowTitle(Engine.Window);
                MainWindowSize = Engine.WindowSize;
                MainSceneID = SceneManager.CurrentScene.ID.ToString();
                MainTargetFPS = Timer.TargetFPS;
                PushKey(SDL.SDL_Keycode.SDLK_ESCAPE, true);
                uint frame = Timer.FrameCount;
                while (Timer.FrameCount < frame + 2) Thread.Sleep(10);
                PushKey(SDL.SDL_Keycode.SDLK_ESCAPE, false);
            }) { IsBackground = true };
            watcher.Start();
            typeof(StartMain).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
            MainReturned = true;
        }

        // Finalizes what earlier runs left before the next starts, as finalizers queue SDL releases and remove input actions
        public static void CollectGarbage()
        {
            Init();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        // Starts a game on a scene as StartMain does, with the engine as BaseGame sets it going
        public static void Start(string sceneID, BaseGame game = null)
        {
            CollectGarbage();
            Engine.Game = Game = game ?? new Game2(sceneID);
            Game.BaseInitialize("Title", 800, 600, 1, "enemy01A.png");
            Camera.Position = Engine.WindowSize / 2f;
        }

        public static void Stop() => Game.BaseShutdown();

        // Runs whole frames of the game loop
        public static void Frames(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                do Game.BaseUpdate(); while (!Engine.UpdateFrame);
                Game.BaseRender();
            }
        }

        // Runs frames until the condition holds, at most the given number
        public static bool FramesUntil(Func<bool> condition, int most = 300)
        {
            for (int i = 0; i < most && !condition(); i++)
                Frames();
            return condition();
        }

        // Lets the game read the events already queued, a frame at a time as they come due
        public static void Drain()
        {
            while (SDL.SDL_HasEvents(SDL.SDL_EventType.SDL_FIRSTEVENT, SDL.SDL_EventType.SDL_LASTEVENT) == SDL.SDL_bool.SDL_TRUE)
            {
                Game.BaseUpdate();
                Game.BaseRender();
            }
        }

        // Queues an event behind those already read, so that the next frame reads it first
        public static void Push(SDL.SDL_Event e)
        {
            if (Game != null && Engine.EngineState == EngineState.RUNNING) Drain();
            SDL.SDL_PushEvent(ref e);
        }

        public static void PushKey(SDL.SDL_Keycode key, bool down)
        {
            SDL.SDL_Event e = new SDL.SDL_Event();
            e.type = down ? SDL.SDL_EventType.SDL_KEYDOWN : SDL.SDL_EventType.SDL_KEYUP;
            e.key.keysym.sym = key;
            Push(e);
        }

        // Presses a key for one frame and holds it
        public static void KeyDown(SDL.SDL_Keycode key)
        {
            PushKey(key, true);
            Frames();
        }

        public static void KeyUp(SDL.SDL_Keycode key)
        {
            PushKey(key, false);
            Frames();
        }

        // Presses and releases a key, a frame each
        public static void Tap(SDL.SDL_Keycode key)
        {
            KeyDown(key);
            KeyUp(key);
        }

        // Reads a pixel of what the renderer drew last
        public static Color Pixel(int x, int y)
        {
            SDL.SDL_Rect rect = new SDL.SDL_Rect { x = x, y = y, w = 1, h = 1 };
            IntPtr pixel = Marshal.AllocHGlobal(4);
            SDL.SDL_RenderReadPixels(Renderer.SDLRenderer, ref rect, SDL.SDL_PIXELFORMAT_ARGB8888, pixel, 4);
            uint argb = (uint)Marshal.ReadInt32(pixel);
            Marshal.FreeHGlobal(pixel);
            return new Color((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        // Counts the pixels in a rectangle that match
        public static int Count(Predicate<Color> match, int x, int y, int w, int h)
        {
            int count = 0;
            for (int j = y; j < y + h; j++)
                for (int i = x; i < x + w; i++)
                    if (match(Pixel(i, j))) count++;
            return count;
        }

        public static int PixelsOtherThan(Color color, int x, int y, int w, int h) => Count(c => c != color, x, y, w, h);

        // Makes objects in a frame of its own, so that the collector can take them once it returns
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Abandon(Action make) => make();

        // Writes a BMP, or a PNG if the name says so, into gfx/ with a left and a right half of two colours, under a name a test owns
        public static string WriteImage(string name, int width, int height, Color left, Color right)
        {
            IntPtr surface = SDL.SDL_CreateRGBSurfaceWithFormat(0, width, height, 32, SDL.SDL_PIXELFORMAT_ARGB8888);
            SDL.SDL_Rect half = new SDL.SDL_Rect { x = 0, y = 0, w = width / 2, h = height };
            SDL.SDL_FillRect(surface, ref half, (uint)left);
            half.x = width / 2;
            SDL.SDL_FillRect(surface, ref half, (uint)right);
            if (name.EndsWith(".png")) SDL_image.IMG_SavePNG(surface, Engine.GfxPath + name);
            else SDL.SDL_SaveBMP(surface, Engine.GfxPath + name);
            SDL.SDL_FreeSurface(surface);
            return name;
        }

        // Writes an 8 kHz, 8-bit mono PCM WAV file into sfx/ that plays for the given time
        public static string WriteWav(string name, int milliseconds)
        {
            Directory.CreateDirectory(Engine.SfxPath);
            int dataSize = 8 * milliseconds;
            using (BinaryWriter writer = new BinaryWriter(File.Create(Engine.SfxPath + name)))
            {
                writer.Write("RIFF".ToCharArray()); writer.Write(36 + dataSize); writer.Write("WAVE".ToCharArray());
                writer.Write("fmt ".ToCharArray()); writer.Write(16); writer.Write((short)1); writer.Write((short)1);
                writer.Write(8000); writer.Write(8000); writer.Write((short)1); writer.Write((short)8);
                writer.Write("data".ToCharArray()); writer.Write(dataSize); writer.Write(new byte[dataSize]);
            }
            return name;
        }
    }
}
