// A stand-in for Unity's engine: the UI components the scripts set. There is no layout. Not Unity's code.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// Its value is kept between minValue and maxValue.
    /// </summary>
    public class Slider : Behaviour
    {
        public float minValue;
        float max = 1;
        float current;

        public float maxValue
        {
            get { return max; }
            set { max = value; this.value = current; }
        }

        public float value
        {
            get { return current; }
            set { current = Math.Clamp(value, minValue, max); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>
        /// Host: whether the pointer is over UI.
        /// </summary>
        public bool pointerOverGameObject;

        public static EventSystem current
        {
            get { return Object.FindObjectOfType<EventSystem>(); }
        }

        public bool IsPointerOverGameObject()
        {
            return pointerOverGameObject;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    using System.Linq;

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static System.Collections.Generic.Dictionary<string, Action> scenes = new System.Collections.Generic.Dictionary<string, Action>();
        static string activeScene = "";

        /// <summary>
        /// Host: what a scene file holds, built in code.
        /// </summary>
        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        /// <summary>
        /// Loads at the end of the frame; an unknown name logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (sceneName == null || !scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
                return;
            }
            Engine.sceneToLoad = sceneName;
        }

        internal static void Build()
        {
            foreach (Transform root in Engine.Live().OfType<Transform>().Where(t => t.parent == null && !t.gameObject.kept))
            {
                Engine.DestroyNow(root.gameObject);
            }
            activeScene = Engine.sceneToLoad;
            Engine.sceneToLoad = null;
            Engine.levelLoadTime = Engine.time;
            scenes[activeScene]();
        }
    }
}
