// A stand-in for Unity's engine: the application, JSON, assets, sprites and sound. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");

        public static event Action quitting;

        /// <summary>
        /// A folder that exists; the host may point it elsewhere.
        /// </summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(dataPath).FullName; }
            set { dataPath = value; }
        }

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    /// <summary>
    /// The public fields of a serializable class, through System.Text.Json.
    /// </summary>
    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Host: what an asset in a Resources folder holds. A GameObject leaves the scene, as a
        /// prefab.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                foreach (GameObject part in prefab.Tree())
                {
                    part.asset = true;
                    Engine.components.RemoveAll(c => part.components.Contains(c));
                }
            }
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = assets.GetValueOrDefault(path);
            return asset as T ?? (asset as GameObject)?.GetComponent<T>();
        }

        internal static void Clear()
        {
            foreach (Object asset in assets.Values)
            {
                Engine.DestroyNow(asset);
            }
            assets.Clear();
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// Plays no sound: it only holds its volume, kept in 0..1.
    /// </summary>
    public class AudioSource : Behaviour
    {
        float level = 1;

        public float volume
        {
            get { return level; }
            set { level = Math.Clamp(value, 0f, 1f); }
        }
    }
}
