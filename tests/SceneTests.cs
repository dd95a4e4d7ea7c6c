/*
 * Exercises the scene manager, a scene's layers and objects, collision within layers, and the
 * fading and instant scene switches, using the "probe" and "probe2" scenes the harness starts
 * with. A HookedGame is passed to Start so that tests can call its switching methods and read the
 * fade events it records. Counters on ProbeScene show how often OnExit and OnEnter ran.
 */
using System;
using System.Linq;
using Xunit;
using static RalreLin.Tests.Harness;

namespace RalreLin.Tests
{
    public class SceneTests : IDisposable
    {
        private readonly HookedGame game = new HookedGame();
        private readonly Scene scene;

        public SceneTests()
        {
            Start("probe", game);
            // Captured once after Start, so it stays the probe scene even after a test switches
            // scenes.
            scene = SceneManager.CurrentScene;
        }

        public void Dispose() => Stop();

        private Entity AddEntity(uint layer, string tag = "")
        {
            Entity entity = scene.AddObject<Entity>(layer, tag);
            entity.Create(new Transform(new Vector2(100, 100)));
            return entity;
        }

        /// <summary>
        /// Lists each layer's Index in position order, so a result of 0..n-1 means the indexes were
        /// renumbered to match positions.
        /// </summary>
        private uint[] LayerIndexes() => Enumerable.Range(0, scene.LayerCount).Select(i => scene.GetLayer((uint)i).Index).ToArray();

        [Fact]
        public void SceneManagerFindsScenesAndRefusesUnknownIDs()
        {
            Assert.True(SceneManager.SceneExists("probe2"));
            Assert.Same(scene, SceneManager.GetScene("probe"));
            Assert.Null(SceneManager.GetScene("nowhere"));
            // Looking up an unknown ID returns null, but switching to one throws.
            Assert.Equal("Scene \"nowhere\" does not exist", Assert.Throws<Exception>(() => SceneManager.SetCurrentScene("nowhere")).Message);
            Assert.Equal("Scene ID cannot be empty", Assert.Throws<Exception>(() => new ProbeScene("")).Message);
            Assert.Equal("Scene \"probe\" already exists", Assert.Throws<Exception>(() => new ProbeScene("probe")).Message);
            CollectGarbage(); // the scenes half made go quietly

            SceneManager.SetCurrentScene("probe2");
            Assert.Equal("probe2", SceneManager.CurrentScene.ID.ToString());
        }

        [Fact]
        public void LayersKeepTheirIndexesWhenAddedInsertedDeletedAndMoved()
        {
            SceneLayer first = scene.GetLayer(0);
            // The scene starts with one layer, so this makes three layers, and the insert at
            // position 1 makes four: [first, inserted, A, B].
            scene.AddNewLayers(2);
            SceneLayer inserted = scene.AddNewLayer(1);
            Assert.Equal(new uint[] { 0, 1, 2, 3 }, LayerIndexes());
            Assert.Same(inserted, scene.GetLayer(1));
            Assert.Null(scene.GetLayer(4));

            // Front is the highest index. Traced: [inserted, A, B, first], then back to [first,
            // inserted, A, B], up two to [inserted, A, first, B], and down one to [inserted,
            // first, A, B].
            scene.MoveLayerToFront(0);
            Assert.Same(first, scene.GetLayer(3));
            scene.MoveLayerToBack(3);
            Assert.Same(first, scene.GetLayer(0));
            scene.MoveLayerUp(0, 2);
            Assert.Same(first, scene.GetLayer(2));
            scene.MoveLayerDown(2);
            Assert.Same(first, scene.GetLayer(1));
            Assert.Equal(new uint[] { 0, 1, 2, 3 }, LayerIndexes());

            // Deleting by reference removes inserted, and deleting index 0 then removes first,
            // leaving A and B renumbered to 0 and 1.
            scene.DeleteLayer(inserted);
            scene.DeleteLayer(0);
            Assert.Equal(2, scene.LayerCount);
            Assert.Equal(new uint[] { 0, 1 }, LayerIndexes());
        }

        [Fact]
        public void ObjectsAreFoundMovedRemovedAndDestroyed()
        {
            scene.AddNewLayers(2);
            Entity hero = AddEntity(1, "hero");
            Entity other = AddEntity(1);
            TextBlock text = scene.AddObject<TextBlock>(0);
            text.Create("Hi", "consola.ttf", 12);

            Assert.Same(hero, scene.GetObject(hero));
            Assert.Same(hero, scene.GetObjectByID(hero.ID.ToString()));
            Assert.Same(hero, scene.GetObjectsByTag("hero").Single());
            Assert.Same(text, scene.GetObject<TextBlock>());
            // The TextBlock is not counted, only hero and other.
            Assert.Equal(2, scene.GetObjectsByType<Entity>().Count);
            Assert.Equal(1, scene.GetObjectLayerIndex(hero));

            // Moving updates both the scene's lookup and the object's own SceneLayerIndex; moving
            // to the back puts the object on layer 0.
            scene.MoveObjectToLayer(hero, 2);
            Assert.Equal(2, scene.GetObjectLayerIndex(hero));
            Assert.Equal(2, hero.SceneLayerIndex);
            scene.MoveObjectToBack(hero);
            Assert.Equal(0, hero.SceneLayerIndex);

            scene.RemoveObject(hero);
            Assert.Null(scene.GetObject(hero));
            Assert.Equal(-1, hero.SceneLayerIndex);

            scene.DestroyObject(other);
            Assert.Null(scene.GetObject(other));
            // Destroying also leaves the entity with no Physics component.
            Assert.Null(other.Physics);
        }

        [Fact]
        public void EntitiesMovedToAnotherLayerStillCollideThere()
        {
            scene.AddNewLayer();
            Entity a = AddEntity(0), b = AddEntity(0);
            CollisionBox boxA = a.AddComponent<CollisionBox>();
            boxA.Create(10, 10);
            b.AddComponent<CollisionBox>().Create(10, 10);
            // Both 10 by 10 boxes sit at (100, 100), so they overlap.
            Assert.Single(boxA.GetIntersecting());

            scene.MoveObjectToLayer(a, 1);
            // Intersections are only sought within the object's own layer, so the boxes miss while
            // apart and meet again once both are on layer 1.
            Assert.Empty(boxA.GetIntersecting());
            scene.MoveObjectToLayer(b, 1);
            Assert.Single(boxA.GetIntersecting());
        }

        [Fact]
        public void FadeToSceneFadesOutOverTheWholeWindowSwitchesAndFadesIn()
        {
            ProbeScene from = (ProbeScene)scene, to = (ProbeScene)SceneManager.GetScene("probe2");
            // The counters are read first because the scenes may already have been entered or
            // exited.
            int exited = from.Exited, entered = to.Entered;
            Assert.Equal("Scene \"nowhere\" does not exist", Assert.Throws<Exception>(() => game.FadeToScene("nowhere", 1f, 1f)).Message);
            // The camera is moved so that the fade must cover the whole window wherever the camera
            // looks.
            Camera.Position += new Vector2(300, 200);

            game.FadeToScene("probe2", 0.2f, 0.2f);
            Frames();
            Assert.NotEqual(Color.BLACK, Pixel(400, 300)); // fading, not yet dark
            Assert.True(FramesUntil(() => SceneManager.CurrentScene == to, 30));
            // At the switch the screen is fully dark at pixels near two opposite corners, and
            // OnExit and OnEnter have each run once.
            Assert.Equal(Color.BLACK, Pixel(5, 5));
            Assert.Equal(Color.BLACK, Pixel(795, 595));
            Assert.Equal(new[] { exited + 1, entered + 1 }, new[] { from.Exited, to.Entered });

            Assert.True(FramesUntil(() => game.Events.Contains("fade_in_complete"), 30));
            Assert.Equal(new[] { "fade_out_complete", "fade_in_complete" }, game.Events);
            Frames();
            // No fade is left one frame after the fade-in completes.
            Assert.Equal(new Color(100, 100, 100), Pixel(795, 595));

            Renderer.FadeIn(0.2f); // from a clear screen
            Frames();
            // A fade-in on its own starts from dark, and its completion adds a third event.
            Assert.True(Pixel(795, 595).R < 50);
            Assert.True(FramesUntil(() => game.Events.Count == 3, 30));
        }

        [Fact]
        public void TransitionToSceneSwitchesAtOnceAndCallsOnExitAndOnEnter()
        {
            ProbeScene from = (ProbeScene)scene, to = (ProbeScene)SceneManager.GetScene("probe2");
            int exited = from.Exited, entered = to.Entered;
            // The switch happens within the call, with no frames run.
            game.TransitionToScene("probe2");
            Assert.Same(to, SceneManager.CurrentScene);
            Assert.Equal(new[] { exited + 1, entered + 1 }, new[] { from.Exited, to.Entered });
            Assert.Throws<Exception>(() => game.TransitionToScene("nowhere"));
        }
    }
}
