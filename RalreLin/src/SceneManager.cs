/*
 * Holds scenes in a name-keyed dictionary that exists from the start, so scenes can be added
 * before Initialize creates them and before Shutdown destroys them. A scene added after Initialize
 * is never created by this class. Switching scenes only swaps the CurrentScene reference.
 */
using System;
using System.Collections.Generic;

namespace RalreLin
{
    // Keeps track of all of the scenes in the game.
    public static class SceneManager
    {
        // A reference to the current scene so it can be updated.
        public static Scene CurrentScene { get; private set; } = null;

        // A collection of the game's scenes.
        private static Dictionary<string, Scene> GameScenes = new Dictionary<string, Scene>();

        // Create all of the added scenes.
        public static void Initialize()
        {
            // Create all of the scenes.
            foreach (Scene scene in GameScenes.Values)
                scene.Create();
        }

        // Shutdown the scene management portion of the engine.
        public static void Shutdown()
        {
            // Destroy all of the scenes.
            foreach (Scene scene in GameScenes.Values)
                scene.Destroy();
        }

        // Returns whether a scene exists.
        public static bool SceneExists(string id) => GameScenes.ContainsKey(id);

        // Add a scene to the game with the given scene ID.
        public static void AddScene(Scene scene)
        {
            // A null scene is ignored. The key is the string form of the scene's ID, and
            // Dictionary.Add throws if that ID is already registered.
            if (scene != null)
                GameScenes.Add(scene.ID.ToString(), scene);
        }

        // Return a scene based on its ID.
        public static Scene GetScene(string id)
        {
            // Unknown IDs give null here, whereas SetCurrentScene throws for them.
            if (SceneExists(id))
                return GameScenes[id];
            else
                return null;
        }

        // Select the scene to be executed.
        public static void SetCurrentScene(string sceneID)
        {
            if (!SceneExists(sceneID))
                throw new Exception("Scene \"" + sceneID + "\" does not exist");

            // The previous scene is neither destroyed nor notified when this changes.
            CurrentScene = GameScenes[sceneID];
        }
    }
}
