/*
 * Builds a layered showcase scene. It holds a parallax background on layer 0, a controllable
 * character, a box collider and four sprites on layer 3, three kinds of text on layer 5, and an
 * arrow-key camera controller at speed 200. Each Update moves the camera, starts a red fade to
 * "test_scene" while the character's collision overlaps the box, and turns the text area by 30
 * units per second of delta time.
 */
using RalreLin;
using SDL2;

namespace TestGame
{
    public class TestScene2 : Scene
    {
        private CameraController CameraController;

        private Background bg1;
        private Character character;
        private CollisionBox col;

        private Sprite sprite1;
        private Sprite sprite2;
        private Sprite sprite3;
        private Sprite sprite4;

        TextArea textArea;
        TextBlock textBlock;
        FontSheetTextBlock fontSheetTextBlock;

        private float rotation = 0;

        public TestScene2(string id, string tag = "") : base(id, tag)
        {
            
        }

        public override void Create()
        {
            base.Create();

            AddNewLayers(5);

            // The controller isn't added through AddObject, so Update calls its Update directly.
            // Nothing in this class calls its Destroy.
            this.CameraController = new CameraController();
            CameraController.Create(200);

            bg1 = AddObject<Background>(0);
            bg1.Create("bg_LinksHouse.png");
            bg1.HorizontalParallaxValue = 1;

            character = AddObject<Character>(3);
            character.Create(new Transform(new Vector2(400, 200), 0, Vector2.One * 4));
            // Depth values within layer 3 are character 10, sprite1 5, sprite4 12 and sprite3 15.
            // sprite2 keeps its default.
            character.Depth = 10;

            col = AddObject<CollisionBox>(3);
            col.Create(100, 200, false);
            col.Position = new Vector2(300, 300);

            sprite1 = AddObject<Sprite>(3);
            sprite1.Create("test1.png");
            // Each sprite gets a random integer position bounded by the window's width and height.
            sprite1.Transform.Position = new Vector2(Engine.Rand.Next((int)Engine.WindowSize.X), Engine.Rand.Next((int)Engine.WindowSize.Y));
            sprite1.Transform.Scale = Vector2.One * 5;
            sprite1.Depth = 5;

            sprite2 = AddObject<Sprite>(3);
            sprite2.Create("test2.png");
            sprite2.Transform.Position = new Vector2(Engine.Rand.Next((int)Engine.WindowSize.X), Engine.Rand.Next((int)Engine.WindowSize.Y));
            sprite2.Transform.Scale = Vector2.One * 5;

            // sprite3 is declared as Sprite, so it has to be cast to reach AnimatedSprite's
            // Create, which takes an array of four image files.
            sprite3 = AddObject<AnimatedSprite>(3);
            (sprite3 as AnimatedSprite).Create(new string[] { "test1.png", "test2.png", "test3.png", "test4.png" }, 0.1f, AnimationType.WAVER);
            sprite3.Transform.Position = new Vector2(Engine.Rand.Next((int)Engine.WindowSize.X), Engine.Rand.Next((int)Engine.WindowSize.Y));
            sprite3.Transform.Scale = Vector2.One * 5;
            sprite3.Depth = 15;

            sprite4 = AddObject<Sprite>(3);
            sprite4.Create("test4.png");
            sprite4.Transform.Position = new Vector2(Engine.Rand.Next((int)Engine.WindowSize.X), Engine.Rand.Next((int)Engine.WindowSize.Y));
            sprite4.Transform.Scale = Vector2.One * 5;
            sprite4.Depth = 12;

            textArea = AddObject<TextArea>(5);
            // The doubled backslashes put a literal backslash before r, b and g in the text, while
            // \n is a real newline.
            textArea.Create("\\rHello, \\bWorld!\n\\gTest TextArea", "consola.ttf", 34, null, TextAlignment.CENTER);
            textArea.Transform.Position = new Vector2(600, 100);

            textBlock = AddObject<TextBlock>(5);
            textBlock.Create("\\yTest \\oTextBlock", "consola.ttf", 26);
            textBlock.Transform.Position = new Vector2(600, 500);

            // fontSheet is a local. Only the text block receives it, and this class never destroys
            // it.
            FontSheet fontSheet = new FontSheet();
            fontSheet.Create("fontSheetTest.jpg", "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789.,!?'@#$%&()/-+=", new Vector2(26, 34), 13, Vector2.One * 2, Vector2.One * 2);

            fontSheetTextBlock = AddObject<FontSheetTextBlock>(5);
            fontSheetTextBlock.Create(fontSheet, "Test FontSheetTextBlock");
            fontSheetTextBlock.Transform.Position = new Vector2(700, 300);
            fontSheetTextBlock.Transform.Scale = Vector2.One * 1.5f;
        }

        public override void Update()
        {
            base.Update();

            CameraController.Update();

            // GetComponent returns an IComponent, so the result is null-checked and cast back to
            // ICollision before the intersection test.
            IComponent otherCol = character.GetComponent<ICollision>();
            if (otherCol != null && otherCol is ICollision)
            {
                if (col.IntersectsWith(otherCol as ICollision))
                {
                    // FadeToScene is called on every frame the overlap lasts. The target ID
                    // matches the TestScene created in StartMain.
                    Engine.Game.FadeToScene("test_scene", Color.RED, Color.RED, 1.5f);
                }
            }

            // Rotation grows without wrapping. For example, after 12 seconds it reaches 360.
            rotation += Timer.DeltaTime * 30;
            textArea.Transform.Rotation = rotation;
        }

        public override void OnExit()
        {
            
        }

        public override void OnEnter()
        {
            
        }

        public override void OnEvent(Event _event)
        {
            
        }
    }
}
