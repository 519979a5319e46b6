// Part of the stand-in for the Unity engine: placeholder asset bundles (a text file, one asset a line: "name" or "name ComponentType").
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which reads built bundle data, the file is read as text; each non-blank line
    /// gives an asset name and an optional component type, and a repeated name keeps its last line.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        private static readonly Type[] controls = { typeof(Button), typeof(Text), typeof(Image), typeof(Slider), typeof(Toggle), typeof(InputField) };

        private readonly Dictionary<string, string> assets = new Dictionary<string, string>();
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        // As in the engine, a file stays open until its bundle is unloaded and cannot be opened again.
        private static readonly HashSet<string> open = new HashSet<string>();
        private string path;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
                return null;
            path = Path.GetFullPath(path);
            if (!open.Add(path))
            {
                Console.WriteLine("[Error] The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            AssetBundle ab = new AssetBundle { name = Path.GetFileName(path), path = path };
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 0)
                    ab.assets[parts[0]] = parts.Length > 1 ? parts[1] : null;
            }
            return ab;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            if (!assets.ContainsKey(name))
                return null;
            string key = name + "|" + type.Name;
            Object obj;
            if (!loaded.TryGetValue(key, out obj))
            {
                // Only sprites, audio clips and GameObject prefabs can be made here; any other
                // type gives null, where Unity would load the stored asset of that type.
                if (type == typeof(Sprite))
                    obj = new Sprite { name = name };
                else if (type == typeof(AudioClip))
                    obj = new AudioClip { name = name };
                else if (type.IsAssignableFrom(typeof(GameObject)))
                    obj = BuildPrefab(name, assets[name] ?? name);
                else
                    return null;
                loaded[key] = obj;
            }
            return obj;
        }

        // Done one frame later.
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return new AssetBundleRequest { value = LoadAsset(name, typeof(T)), doneFrame = EngineHost.frameCount + 1 };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            open.Remove(path);
            if (unloadAllLoadedObjects)
                foreach (Object obj in loaded.Values)
                    obj.destroyed = true;
            loaded.Clear();
        }

        // A prefab (not in the scene): the root carries the component; each public field holding a
        // GameObject, Transform or UI control gets a child named after it (a List<GameObject> five).
        private static GameObject BuildPrefab(string name, string typeName)
        {
            GameObject root = new GameObject(name, false);
            Type type = FindComponentType(typeName);
            if (type == null)
                return root;
            Component comp = root.AddComponent(type);
            // Fields are filled with generated children, not from saved prefab data as in Unity;
            // public fields of any other type keep their defaults.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.FieldType == typeof(List<GameObject>))
                {
                    List<GameObject> list = new List<GameObject>();
                    for (int i = 0; i < 5; i++)
                        list.Add(Child(root, f.Name + i, null));
                    f.SetValue(comp, list);
                }
                else if (f.FieldType == typeof(GameObject))
                    f.SetValue(comp, Child(root, f.Name, null));
                else if (typeof(Transform).IsAssignableFrom(f.FieldType))
                    f.SetValue(comp, Child(root, f.Name, null).transform);
                else if (Array.IndexOf(controls, f.FieldType) >= 0)
                    f.SetValue(comp, Child(root, f.Name, f.FieldType).GetComponent(f.FieldType));
            }
            return root;
        }

        private static GameObject Child(GameObject root, string name, Type comp)
        {
            GameObject go = new GameObject(name, false);
            go.transform.SetParent(root.transform, false);
            if (comp != null)
                go.AddComponent(comp);
            return go;
        }

        private static Type FindComponentType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                    return t;
            }
            return null;
        }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Object value;

        public Object asset
        {
            get { return isDone ? value : null; }
        }
    }
}
