/*
 * Builds a demo scene on five added layers. It holds three parallax backgrounds, a character, a
 * fixed collision box, four sprites at random positions, two text objects, a font-sheet text block
 * and an animated tilemap. Each frame, Update advances the camera controller and tests whether the
 * character's collision component overlaps the box; on overlap it starts a fade to the scene with
 * id "test_scene2". It then spins the text area. Create must run before Update, because Update
 * reads character, col, textArea and CameraController, which only Create assigns.
 */
using RalreLin;

namespace TestGame
{
    public class TestScene : Scene
    {
        private CameraController CameraController;

        private Background bg1;
        private Background bg2;
        private Background bg3;
        private Character character;
        private CollisionBox col;
        private Sprite sprite1;
        private Sprite sprite2;
        private Sprite sprite3;
        private Sprite sprite4;
        private TextArea textArea;
        private TextBlock textBlock;
        private FontSheetTextBlock fontSheetTextBlock;
        /// <summary>
        /// Angle fed to the text area each frame; it starts at zero in the constructor and only
        /// ever grows.
        /// </summary>
        private float rotation;
        private Tilemap tilemap1;

        public TestScene(string id, string tag = "") : base(id, tag)
        {
            rotation = 0.0f;
        }

        public override void Create()
        {
            base.Create();
            AddNewLayers(5);

            CameraController = new CameraController();
            // The controller is a plain object, not added to a layer, so the scene itself must
            // call its Update each frame.
            CameraController.Create(200);

            bg1 = AddObject<Background>(0);
            bg1.Create("parallaxTest_0.png");
            // The three backgrounds take parallax factors 1, 0.5 and 0. Only the two with factors
            // below 1 are set to loop horizontally.
            bg1.HorizontalParallaxValue = 1;
            bg2 = AddObject<Background>(1);
            bg2.Create("parallaxTest_1.png");
            bg2.HorizontalParallaxValue = 0.5f;
            bg2.LoopAroundScreenHorizontal = true;
            bg3 = AddObject<Background>(2);
            bg3.Create("parallaxTest_2.png");
            bg3.HorizontalParallaxValue = 0.0f;
            bg3.LoopAroundScreenHorizontal = true;

            character = AddObject<Character>(3);
            character.Create(new Transform(new Vector2(200, 200), 0, Vector2.One * 4));
            character.Depth = 10;

            col = AddObject<CollisionBox>(3);
            col.Create(100, 200, false);
            col.Position = new Vector2(300, 300);

            //sprites
            sprite1 = AddObject<Sprite>(3);
            sprite1.Create("test1.png", Color.WHITE);
            // Random.Next(n) returns 0 to n-1 after the window size is truncated to int, so an
            // 800-wide window gives X from 0 to 799.
            sprite1.Transform.Position = new Vector2(Engine.Rand.Next((int)Engine.WindowSize.X), Engine.Rand.Next((int)Engine.WindowSize.Y));
            sprite1.Transform.Scale = Vector2.One * 5;
            sprite1.Depth = 5;

            sprite2 = AddObject<Sprite>(3);
            sprite2.Create("test2.png");
            sprite2.Transform.Position = new Vector2(Engine.Rand.Next((int)Engine.WindowSize.X), Engine.Rand.Next((int)Engine.WindowSize.Y));
            sprite2.Transform.Scale = Vector2.One * 5;

            sprite3 = AddObject<AnimatedSprite>(3);
            ((AnimatedSprite)sprite3).Create(new[] { "test1.png", "test2.png", "test3.png", "test4.png" }, Color.WHITE, 0.1f, AnimationType.WAVER);
            sprite3.Transform.Position = new Vector2(Engine.Rand.Next((int)Engine.WindowSize.X), Engine.Rand.Next((int)Engine.WindowSize.Y));
            sprite3.Transform.Scale = Vector2.One * 5;
            sprite3.Depth = 15;

            sprite4 = AddObject<Sprite>(3);
            sprite4.Create("test4.png");
            sprite4.Transform.Position = new Vector2(Engine.Rand.Next((int)Engine.WindowSize.X), Engine.Rand.Next((int)Engine.WindowSize.Y));
            sprite4.Transform.Scale = Vector2.One * 5;
            sprite4.Depth = 12;

            //texts
            textArea = AddObject<TextArea>(5);
            // The verbatim string keeps its backslash sequences as literal text for TextArea to
            // handle, and its embedded line break makes the text two lines.
            textArea.Create(@"\rHello, \bWorld!
\gTest TextArea", "consola.ttf", 34, null, TextAlignment.CENTER);

            textArea.Transform.Position = new Vector2(600, 100);

            textBlock = AddObject<TextBlock>(5);
            textBlock.Create(@"\yTest \oTextBlock", "consola.ttf", 26);
            textBlock.Transform.Position = new Vector2(600, 500);


            //font sheet
            FontSheet fontSheet = new FontSheet();

            // This image is reused below as the tileset source with the same cell size, spacing
            // and column count.
            fontSheet.Create("fontSheetTest.jpg",
                "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789.,!?'@#$%&()/-+=",
                new Vector2(26, 34), 13,
                Vector2.One * 2, Vector2.One * 2);

            fontSheetTextBlock = AddObject<FontSheetTextBlock>(5);
            fontSheetTextBlock.Create(fontSheet, @"Test FontSheetTextBlock");
            fontSheetTextBlock.Transform.Position = new Vector2(700, 300);
            fontSheetTextBlock.Transform.Scale = Vector2.One * 1.5f;

            //tile sets

            Tileset tileset = new Tileset("");
            // The last argument, 13 * 6, evaluates to 78.
            tileset.Create("fontSheetTest.jpg", new Color(54, 100, 255), Vector2.One * 2, Vector2.One * 2,
                new Vector2(26, 34), 13, 13 * 6);

            // Index 9 fills the first column of every map row, so those three cells use this
            // animation setup.
            tileset.SetTileAnimation(9, 1, new int[] { 0, 2, 14, 1 });

            // Indexed [row, column]: three rows of five tile indices each.
            int[,] tilemap = new[,]
            {
                {9, 0, 10, 4, 0 },
                {9, 0, 2, 14, 1 },
                {9, 0, 2, 14, 1 }
            };

            tilemap1 = AddObject<Tilemap>(5);
            tilemap1.Create(tileset, tilemap, new Vector2(500, 200));
        }

        public override void Update()
        {
            base.Update();

            CameraController.Update();

            // The collision component is only tested when the lookup returns non-null.
            var c = character.GetComponent<ICollision>();

            if (c != null && c is ICollision)
            {
                if (col.IntersectsWith(c as ICollision))
                {
                    Engine.Game.FadeToScene("test_scene2", 1.5f, 1.5f);
                }
            }

            // Accumulates without wrapping; for example, a DeltaTime of 0.5 adds 15 to the angle.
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
