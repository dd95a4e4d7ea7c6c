/*
 * Draws into the renderer and reads pixels back to check textures, sprites, sheets, backgrounds,
 * tilemaps and text. It also checks cleanup: textures left to the collector, and textures and
 * fonts across an engine stop and restart. Each drawing step calls Clear first, so only its own
 * output is read. Most tests draw a 20 by 10 image whose red left and blue right halves make
 * flips, sheet cells and tiles easy to tell apart. Sample points sit a few pixels inside a half,
 * clear of the colour boundary.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static RalreLin.Tests.Harness;
using static SDL2.SDL;
using static SDL2.SDL.SDL_RendererFlip;

namespace RalreLin.Tests
{
    public class DrawingTests : IDisposable
    {
        // Red on the left and blue on the right: 20 by 10, two 10 by 10 cells
        private readonly string halves;

        public DrawingTests()
        {
            Start("probe");
            halves = WriteImage("test_halves.bmp", 20, 10, Color.RED, Color.BLUE);
        }

        public void Dispose()
        {
            Stop();
            // Only files starting with test_ are deleted, so other images in Engine.GfxPath stay
            // in place.
            foreach (string file in Directory.GetFiles(Engine.GfxPath, "test_*"))
                File.Delete(file);
        }

        /// <summary>
        /// Black is set before BeginFrame; the asserts read black as nothing drawn.
        /// </summary>
        private static void Clear()
        {
            Renderer.SetDrawColor(Color.BLACK);
            Renderer.BeginFrame();
        }

        /// <summary>
        /// Counts pixels of exactly that colour in the rectangle. The text checks ask only for more
        /// than 20, since glyph shapes and smoothing vary.
        /// </summary>
        private static int Pixels(Color color, int x, int y, int w, int h) => Count(c => c == color, x, y, w, h);

        /// <summary>
        /// SDL_QueryTexture returns 0 only for a texture SDL still holds, so any other result means
        /// it has been destroyed.
        /// </summary>
        private static bool Exists(IntPtr texture) => SDL_QueryTexture(texture, out _, out _, out _, out _) == 0;

        // The font files the process holds open
        private static int OpenFonts() => Directory.GetFiles("/proc/self/fd").Count(fd => new FileInfo(fd).LinkTarget?.EndsWith(".ttf") == true);

        [Fact]
        public void RendererDrawsShapesShiftedByTheCameraAndDebugShapesOnlyInDebugMode()
        {
            Clear();
            // The camera moves by (10,20), so every shape appears that far up and left: the point
            // at (50,50) lands at (40,30).
            Camera.Position += new Vector2(10, 20);
            Renderer.DrawPoint(new Vector2(50, 50), Color.GREEN);
            Renderer.DrawLine(new Vector2(100, 50), new Vector2(150, 50), Color.GREEN);
            Renderer.DrawRect(new Vector2(200, 50), new Vector2(20, 20), Color.GREEN);
            Renderer.FillRect(new Vector2(300, 50), new Vector2(20, 20), Color.GREEN);
            Renderer.DrawCircle(new Vector2(400, 100), 30, Color.GREEN);
            DebugDraw.FillRect(new Vector2(500, 50), new Vector2(20, 20), Color.GREEN);

            Assert.Equal(Color.GREEN, Pixel(40, 30));
            Assert.Equal(Color.GREEN, Pixel(115, 30));
            // The outline at (200,50) with size 20 runs from x 190 to 210 on screen. So x 190 lies
            // on its left edge and (200,40) is its empty inside. The circle is read on its rim at
            // x 420 and at its unfilled centre (390,80).
            Assert.Equal(Color.GREEN, Pixel(190, 35));
            Assert.Equal(Color.BLACK, Pixel(200, 40));
            Assert.Equal(Color.GREEN, Pixel(300, 40));
            Assert.Equal(Color.GREEN, Pixel(420, 80));
            Assert.Equal(Color.BLACK, Pixel(390, 80));
            // Debug shapes are skipped until the backquote key turns debug mode on. The camera
            // shift still holds, so the same screen pixel is read both times.
            Assert.Equal(Color.BLACK, Pixel(500, 40));

            Tap(SDL2.SDL.SDL_Keycode.SDLK_BACKQUOTE);
            Clear();
            DebugDraw.FillRect(new Vector2(500, 50), new Vector2(20, 20), Color.GREEN);
            Assert.Equal(Color.GREEN, Pixel(500, 40));
        }

        [Fact]
        public void TexturesLoadDrawFlipKeyAndFadeAndMissingFilesAreReported()
        {
            Texture texture = new Texture();
            texture.Create(halves);
            Assert.Equal(new Vector2(20, 10), texture.TextureSize);
            Clear();
            texture.Draw(new Transform(new Vector2(100, 100)));
            Assert.Equal(Color.RED, Pixel(102, 102));
            Assert.Equal(Color.BLUE, Pixel(117, 102));

            texture.TextureFlip = SDL_FLIP_HORIZONTAL;
            texture.Opacity = 128;
            texture.TextureColorMod = new Color(255, 255, 0);
            Clear();
            texture.Draw(new Transform(new Vector2(100, 100)));
            Assert.Equal(new Color(0, 0, 0), Pixel(102, 102)); // blue, with no blue let through
            // Opacity 128 of 255 over black leaves red at about 128, hence the range 127 to 129.
            Assert.InRange(Pixel(117, 102).R, 127, 129); // red at half opacity
            texture.Destroy();

            Texture keyed = new Texture();
            // The key colour draws as transparent, so the white half and the red half leave the
            // black frame showing.
            keyed.Create(WriteImage("test_keyed.bmp", 20, 10, Color.WHITE, Color.RED), Color.WHITE);
            Texture keyedPng = new Texture(); // held in another pixel format
            keyedPng.Create(WriteImage("test_keyed.png", 20, 10, Color.RED, Color.BLUE), Color.RED);
            Clear();
            keyed.Draw(new Transform(new Vector2(100, 100)));
            keyedPng.Draw(new Transform(new Vector2(200, 100)));
            Assert.Equal(Color.BLACK, Pixel(102, 102));
            Assert.Equal(Color.RED, Pixel(117, 102));
            Assert.Equal(Color.BLACK, Pixel(202, 102));
            Assert.Equal(Color.BLUE, Pixel(217, 102));
            keyed.Destroy();
            keyedPng.Destroy();

            Assert.Equal("The file 'missing.png' was not found or does not exist",
                Assert.Throws<Exception>(() => new Texture().Create("missing.png")).Message);
        }

        [Fact]
        public void TexturesLeftToTheCollectorGoOnTheEngineThreadWhileTheirRendererStands()
        {
            IntPtr texture = IntPtr.Zero, sheet = IntPtr.Zero;
            // The objects are made inside a lambda, so no local keeps them alive after it returns.
            Abandon(() =>
            {
                Texture left = new Texture();
                left.Create(halves);
                texture = left.SDLTexture;
                TextureSheet leftSheet = new TextureSheet();
                leftSheet.Create(halves, new Vector2(10, 10), 2);
                sheet = leftSheet.SDLTexture;
                new Sprite(); new SheetSprite(); new Background(); new Tilemap(); new TextBlock(); new Entity(""); // never created
            });
            CollectGarbage();
            // After collection the textures still exist; they are gone only once frames have run,
            // as the next asserts check.
            Assert.True(Exists(texture));
            Assert.True(Exists(sheet));
            Frames();
            Assert.False(Exists(texture));
            Assert.False(Exists(sheet));

            // This texture was made before Stop and is destroyed after Start. SDL_ClearError
            // followed by an empty SDL_GetError shows the call raised no SDL error.
            Texture old = new Texture();
            old.Create(halves);
            Stop();
            Start("probe");
            SDL_ClearError();
            old.Destroy(); // its texture went with the old renderer
            Assert.Equal("", SDL_GetError());
        }

        [Fact]
        public void SpritesAndAnimatedSpritesDrawWithTheFlipTheyAreCreatedWith()
        {
            Sprite sprite = new Sprite();
            sprite.Create(halves, SDL_FLIP_HORIZONTAL);
            sprite.Transform.Position = new Vector2(100, 100);
            AnimatedSprite animated = new AnimatedSprite();
            animated.Create(new[] { halves }, 0.5f, AnimationType.LOOP, SDL_FLIP_HORIZONTAL);
            animated.Transform.Position = new Vector2(200, 100);

            Clear();
            sprite.Draw();
            animated.Draw();
            // Flipped horizontally, the blue half lands on the left, where x 102 and x 202 are
            // read.
            Assert.Equal(Color.BLUE, Pixel(102, 102));
            Assert.Equal(Color.BLUE, Pixel(202, 102));
            sprite.Destroy();
            animated.Destroy();
        }

        [Fact]
        public void AnimatedSpritesLoopWaverOrPlayOnce()
        {
            Frames();
            // With a frame time of 0, each Update advances one frame; Sequence records the index
            // after each of five updates.
            int[] Sequence(AnimatedSprite sprite) => Enumerable.Range(0, 5).Select(i => { sprite.Update(); return sprite.FrameIndex; }).ToArray();
            AnimatedSprite Make(AnimationType type)
            {
                AnimatedSprite sprite = new AnimatedSprite();
                sprite.Create(new[] { "test1.png", "test2.png", "test3.png" }, 0f, type);
                return sprite;
            }

            Assert.Equal(new[] { 1, 2, 0, 1, 2 }, Sequence(Make(AnimationType.LOOP)));
            // WAVER turns back at each end, LOOP wraps to 0, and ONCE stays on the last frame and
            // sets AnimationEnd.
            Assert.Equal(new[] { 1, 2, 1, 0, 1 }, Sequence(Make(AnimationType.WAVER)));
            AnimatedSprite once = Make(AnimationType.ONCE);
            Assert.Equal(new[] { 1, 2, 2, 2, 2 }, Sequence(once));
            Assert.True(once.AnimationEnd);

            AnimatedSprite paused = Make(AnimationType.LOOP);
            paused.Pause();
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Sequence(paused));
        }

        [Fact]
        public void TextureSheetsAndSheetSpritesDrawTheirCells()
        {
            Frames();
            TextureSheet sheet = new TextureSheet();
            sheet.Create(halves, new Vector2(10, 10), 2);
            Clear();
            // Cells of 10 by 10 split the image into cell 0, red, and cell 1, blue.
            sheet.Draw(1, new Transform(new Vector2(100, 100)));
            Assert.Equal(Color.BLUE, Pixel(102, 102));

            TextureSheet keyed = new TextureSheet();
            keyed.Create(WriteImage("test_keyed.png", 20, 10, Color.RED, Color.BLUE), Color.RED, new Vector2(10, 10), 2);
            keyed.Draw(0, new Transform(new Vector2(300, 100)));
            keyed.Draw(1, new Transform(new Vector2(320, 100)));
            Assert.Equal(Color.BLACK, Pixel(302, 102));
            Assert.Equal(Color.BLUE, Pixel(322, 102));
            keyed.Destroy();

            SheetSprite sprite = new SheetSprite();
            // Starts on cell 0, and one Update moves it to cell 1, as the red and then blue
            // readings show.
            sprite.Create(sheet, 0, 2, 0f, AnimationType.LOOP);
            sprite.Transform.Position = new Vector2(200, 100);
            sprite.Draw();
            Assert.Equal(Color.RED, Pixel(202, 102));
            sprite.Update();
            sprite.Draw();
            Assert.Equal(Color.BLUE, Pixel(202, 102));
            sprite.Destroy();
        }

        [Fact]
        public void BackgroundsMoveByTheirParallaxAndLoopAroundTheScreen()
        {
            Background background = new Background();
            background.Create(WriteImage("test_wide.bmp", 100, 10, Color.RED, Color.BLUE));
            background.HorizontalParallaxValue = 0.5f;
            Camera.Position += new Vector2(100, 0); // the background moves 50 to the left

            Clear();
            background.Draw();
            // The 100-wide image, shifted 50 left, shows its blue right half over x 0 to 50 and
            // nothing beyond. With LoopAroundScreenHorizontal set, it repeats, putting its red
            // half from x 50 on.
            Assert.Equal(Color.BLUE, Pixel(10, 5));
            Assert.Equal(Color.BLACK, Pixel(60, 5));

            background.LoopAroundScreenHorizontal = true;
            Clear();
            background.Draw();
            Assert.Equal(Color.BLUE, Pixel(10, 5));
            Assert.Equal(Color.RED, Pixel(60, 5));
            background.Destroy();
        }

        [Fact]
        public void TextureManagerCachesTexturesUntilTheEngineShutsDown()
        {
            IntPtr texture = TextureManager.GetTexture("enemy01A.png");
            // Asked twice for one name, the manager returns the same pointer.
            Assert.Equal(texture, TextureManager.GetTexture("enemy01A.png"));
            Assert.Throws<Exception>(() => TextureManager.GetTexture("missing.png"));

            Stop();
            Assert.Empty(TextureManager.Textures); // they went with the renderer
            Start("probe");
        }

        [Fact]
        public void TilemapsDrawTilesFromTheSheetAndAnimateThem()
        {
            Frames();
            Tileset tileset = new Tileset();
            // Two 10 by 10 tiles, tile 0 red and tile 1 blue; the one-row map places them at x 100
            // and 110.
            tileset.Create(halves, Vector2.Zero, Vector2.Zero, new Vector2(10, 10), 2, 2);
            Tilemap tilemap = new Tilemap();
            tilemap.Create(tileset, new int[,] { { 0, 1 } }, new Vector2(100, 100));

            Clear();
            tilemap.Draw();
            Assert.Equal(Color.RED, Pixel(102, 102));
            Assert.Equal(Color.BLUE, Pixel(112, 102));

            // Once this animation is set, one Update makes tile 0 draw as the blue tile.
            tileset.SetTileAnimation(0, 0f, 1, 0);
            tilemap.Update();
            Clear();
            tilemap.Draw();
            Assert.Equal(Color.BLUE, Pixel(102, 102));
            tilemap.Update();
            tileset.SetTileAnimation(0, 0f, 1); // fewer frames: it starts again from the first
            Clear();
            tilemap.Draw();
            Assert.Equal(Color.RED, Pixel(102, 102));

            // The valid tile indexes are 0 and 1, so 2 is out of range.
            Assert.Equal("The tileset 'test_halves.bmp' has a maximum of 2 tiles. Tile index 2 is out of range.",
                Assert.Throws<Exception>(() => tileset.Draw(2, new Transform())).Message);
            Assert.Throws<Exception>(() => tileset.SetTileAnimation(0, 1f, 5));
            Tilemap empty = new Tilemap();
            Assert.Equal("tileIndexMap cannot be empty", Assert.Throws<Exception>(() => empty.Create(tileset, new int[0, 0], Vector2.Zero)).Message);
            tilemap.Destroy();
        }

        [Fact]
        public void TextDrawsInItsColourLinesAlignmentAndColourCodes()
        {
            Text text = new Text();
            text.Create("Hi", "consola.ttf", 20, Color.RED);
            TextArea area = new TextArea();
            area.Create("One\nTwo", "consola.ttf", 20, Color.GREEN);
            area.Transform.Position = new Vector2(100, 200);
            TextArea centred = new TextArea();
            // Centre alignment spreads the text across its position, so blue shows on both sides
            // of x 400.
            centred.Create("Middle", "consola.ttf", 20, Color.GREEN, TextAlignment.CENTER);
            centred.Transform.Position = new Vector2(400, 300);
            centred.SetForegroundColor(Color.BLUE);
            TextBlock block = new TextBlock();
            // A backslash code sets the colour of the text after it: r gives red for "Red " and b
            // gives blue for "Blue" from about x 150.
            block.Create("\\rRed \\bBlue", "consola.ttf", 20);
            block.Transform.Position = new Vector2(100, 400);

            Clear();
            text.Draw(new Transform(new Vector2(100, 100)));
            area.Draw();
            centred.Draw();
            block.Draw();

            Assert.True(Pixels(Color.RED, 100, 100, 40, 25) > 20);
            Assert.True(Pixels(Color.GREEN, 100, 200, 60, 20) > 20);
            // The area's second line sits below the first, from y 225.
            Assert.True(Pixels(Color.GREEN, 100, 225, 60, 20) > 20);
            Assert.True(Pixels(Color.BLUE, 340, 280, 60, 40) > 20); // left of its position
            Assert.True(Pixels(Color.BLUE, 400, 280, 60, 40) > 20);
            Assert.True(Pixels(Color.RED, 100, 400, 40, 25) > 20);
            Assert.True(Pixels(Color.BLUE, 150, 400, 60, 25) > 20);
            Assert.Equal("The file 'missing.ttf' was not found or does not exist",
                Assert.Throws<Exception>(() => new Text().Create("Hi", "missing.ttf", 20)).Message);
            // Destroying the Text closes its font file, so the count drops by exactly one.
            int fonts = OpenFonts();
            text.Destroy();
            Assert.Equal(fonts - 1, OpenFonts());

            // Recreated at size 40, the taller line reaches down into y 225 to 235.
            area.Create("One", "consola.ttf", 40, Color.GREEN);
            block.Create("Red\\", "consola.ttf", 20); // an empty part after the last code
            Clear();
            area.Draw();
            Assert.True(Pixels(Color.GREEN, 100, 225, 80, 10) > 20); // at the new size

            area.Destroy();
            centred.Destroy();
            block.Destroy();
            Stop();
            Assert.Equal(0, OpenFonts()); // the font manager's, closed at shutdown
            Start("probe");
        }

        [Fact]
        public void FontSheetTextBlocksDrawEachCharacterFromItsCell()
        {
            FontSheet fontSheet = new FontSheet();
            // Characters map to cells in order: A to the red cell 0 and B to the blue cell 1.
            fontSheet.Create(halves, "AB", new Vector2(10, 10), 2);
            FontSheetTextBlock block = new FontSheetTextBlock();
            block.Create(fontSheet, "BA?");
            Abandon(() => new FontSheetTextBlock().Create(fontSheet, "A")); // shares the sheet, and is left to the collector
            CollectGarbage();
            block.Transform.Position = new Vector2(100, 100);
            block.Transform.Scale = Vector2.One;

            Clear();
            // Drawing here, after the abandoned block was collected, shows the shared sheet still
            // works. B, A and ? fall at x 100, 110 and 120.
            block.Draw();
            Assert.Equal(Color.BLUE, Pixel(102, 102));
            Assert.Equal(Color.RED, Pixel(112, 102));
            Assert.Equal(Color.BLACK, Pixel(122, 102)); // not in the map
            block.Destroy();
        }
    }
}
