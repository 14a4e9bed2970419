// Stand-in for Unity's assets, resources, logging, player preferences and randomness, which come
// with the engine that this machine lacks. Only what the scripts, the start and the tests call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material[] sharedMaterials;
        bool instanced;

        /// <summary>
        /// The first read replaces the shared materials with copies of this renderer's own.
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    sharedMaterials = Array.ConvertAll(sharedMaterials, m => new Material(m));
                }
                return sharedMaterials;
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red
        {
            get { return new Color(1, 0, 0, 1); }
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key) { return prefs.TryGetValue(key, out var value) ? (string)value : string.Empty; }
        public static int GetInt(string key) { return prefs.TryGetValue(key, out var value) ? (int)value : 0; }
    }

    public static class Application
    {
        /// <summary>
        /// Settable, so a run or a test can pick its own save folder.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RacingMenus");
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Resources
    {
        /// <summary>
        /// An asset named after the path when a file of that name is in the Resources folder
        /// beside the program, null otherwise.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0;
            return found ? new T { name = Path.GetFileName(path) } : null;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// From min to max, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
