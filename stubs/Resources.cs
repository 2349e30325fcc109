// Stand-in for the engine's Resources folder: assets are read from the folder Resources/ beside the
// running program. .xml .json .txt are TextAssets, .wav are AudioClips, and a .prefab is a GameObject
// template listing one component type name a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] kinds = { ".xml", ".json", ".txt", ".wav", ".prefab" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object =>
            kinds.Select(kind => Path.Combine(root, path + kind)).Where(File.Exists).Select(Asset).OfType<T>().FirstOrDefault();

        /// <summary>A folder gives its assets and its subfolders', ordered by path; a file gives itself.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(root, path);
            IEnumerable<string> files = Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Where(f => kinds.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal)
                : kinds.Select(kind => folder + kind).Where(File.Exists);
            return files.Select(Asset).OfType<T>().ToArray();
        }

        public static Object[] LoadAll(string path) => LoadAll<Object>(path);

        static Object Asset(string file)
        {
            if (!cache.TryGetValue(file, out Object asset))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                switch (Path.GetExtension(file))
                {
                    case ".wav":
                        asset = new AudioClip { name = name, length = WavLength(file) };
                        break;
                    case ".prefab":
                        GameObject template = new GameObject(false) { name = name };
                        foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0))
                        {
                            // Components are created with their types' defaults, unlike a Unity
                            // prefab, which also stores the field values set on it.
                            template.AddComponent(ComponentType(line));
                        }
                        asset = template;
                        break;
                    default:
                        asset = new TextAsset { name = name, text = File.ReadAllText(file) };
                        break;
                }
                cache[file] = asset;
            }
            return asset;
        }

        static Type ComponentType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
            ?? throw new TypeLoadException("No component type named " + name);

        static Type[] Types(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException)
            {
                return Type.EmptyTypes;
            }
        }

        /// <summary>The data chunk's size over the format's bytes per second.</summary>
        static float WavLength(string file)
        {
            using BinaryReader reader = new BinaryReader(File.OpenRead(file));
            reader.ReadBytes(12);
            int bytesPerSecond = 0;
            while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
            {
                string chunk = new string(reader.ReadChars(4));
                int size = reader.ReadInt32();
                if (chunk == "fmt ")
                {
                    byte[] format = reader.ReadBytes(size);
                    bytesPerSecond = BitConverter.ToInt32(format, 8);
                }
                else if (chunk == "data")
                {
                    return (float)size / bytesPerSecond;
                }
                else
                {
                    reader.ReadBytes(size);
                }
            }
            return 0f;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }
}
