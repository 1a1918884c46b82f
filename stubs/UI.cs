// Stand-in for Unity's UI and scene modules (UnityEngine.UI, UnityEngine.SceneManagement), not Unity:
// Text and Image hold what the scripts set; scenes are built by code that the start registers by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

    public class Text : Behaviour {
        public string text;
    }

    public class Image : Behaviour {
        public Sprite sprite;
        public RectTransform rectTransform = new RectTransform();
    }
}

namespace UnityEngine.SceneManagement {

    public struct Scene {
        public string name;
    }

    public static class SceneManager {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending, active;

        // The load happens at the end of the frame: every live object is destroyed, then the scene's builder runs.
        public static void LoadScene(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
