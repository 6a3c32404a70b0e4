/*
 * Keeps scenes by name along with the active scene's name. Initialize must run first: it creates
 * the dictionary and an "Empty" scene, so ActiveScene resolves before any scene is added.
 */
using System.Collections.Generic;

namespace Zune.HD.Engine
{
    public static class SceneManager
    {
        private static string active = "Empty";
        internal static Dictionary<string, Scene> scenes;

        public static string Active
        {
            get { return active; }
        }

        public  static Dictionary<string, Scene> Scenes
        {
            get { return scenes; }
        }

        public static Scene ActiveScene
        {
            get { return scenes[active]; }
        }

        public static void Initialize()
        {
            scenes = new Dictionary<string, Scene>();
            active = "Empty";
            scenes.Add("Empty", new Scene());
        }

        public static void AddScene(string name, Scene scene)
        {
            // While the active name is still "Empty", each added scene becomes active.
            if (active == "Empty")
                active = name;
            scene.addedAs = name;
            scenes.Add(name, scene);
        }

        public static void AddScene(Scene scene)
        {
            // After Initialize, the first unnamed scene is named "1", because "Empty" is counted.
            AddScene(scenes.Count.ToString(), scene);
        }

        public static void SetActiveScene(string name)
        {
            active = name;
        }
    }
}
