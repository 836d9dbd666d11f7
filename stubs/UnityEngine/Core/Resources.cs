// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject (engine): assets by path under Resources/
// beside the program; text assets read here, views and other assets through the view loader.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Null when there is no such asset. The view loader is asked for every type but TextAsset; for a component
        // type it is asked for the GameObject, and the component is taken from it.
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                return LoadText(path);
            }
            bool component = typeof(Component).IsAssignableFrom(type);
            Object found = ViewLoader.Load(path, component ? typeof(GameObject) : type);
            if (component && found is GameObject go)
            {
                found = go.GetComponent(type);
            }
            if (found == null && type == typeof(Object))
            {
                found = LoadText(path);
            }
            return type.IsInstanceOfType(found) && found != null ? found : null;
        }

        // Resources/<path>.json or .txt, the first found.
        private static TextAsset LoadText(string path)
        {
            foreach (string extension in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(Root, path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }

        // Nothing is held that could be unloaded.
        public static void UnloadUnusedAssets()
        {
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class ScriptableObject : Object
    {
        // Every one made, so that EngineLoop.Reset destroys them.
        internal static readonly List<ScriptableObject> all = new List<ScriptableObject>();

        public ScriptableObject()
        {
            all.Add(this);
        }
    }
}
