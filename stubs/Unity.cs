// Stand-in for the Unity engine: only the members the plugin and its host code call. There is no
// audio device: each clip played is written to the console and kept in AudioSource.Played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { HideAndDontSave }

    public class Object
    {
        public virtual string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        public static implicit operator bool(Object o) => o is not null;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public int layer { get; set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        // As in the engine, the new component's Awake runs at once.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // This object's component first, then each parent's in turn.
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; set; }
        // A plain world position: moving a parent does not move its children.
        public Vector3 position { get; set; }
    }

    public class MonoBehaviour : Component { }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public static readonly List<string> Played = new List<string>();

        public float dopplerLevel, spatialBlend, maxDistance;
        // A one-shot ends at once; Play keeps the source playing until Stop.
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Write($"{name}: play");
        }

        // Only a source that is playing has anything to stop.
        public void Stop()
        {
            if (isPlaying)
                Write($"{name}: stop");
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip) => Write($"{name}: {clip.name}");

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Write($"{clip.name} at {position}");

        static void Write(string line)
        {
            Console.WriteLine(line);
            Played.Add(line);
        }
    }

    // A bundle file here is plain text: each non-empty line names one AudioClip.
    public class AssetBundle : Object
    {
        string[] lines;

        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle { lines = File.ReadAllLines(path) } : null;

        public T[] LoadAllAssets<T>() where T : Object, new() => lines.Where(l => l.Trim() != "").Select(l => new T { name = l.Trim() }).ToArray();
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();

        public Collider() => all.Add(this);
    }

    public static class Physics
    {
        // Every collider made so far whose layer is in the mask and whose position is within the radius.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Collider.all.Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
    }

    // Layers by a fixed table of the names the code uses: a layer is its index here.
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "Player", "PhysGrabObject", "Enemy" };
        int mask;

        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

        public static implicit operator int(LayerMask m) => m.mask;

        public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The maximum is excluded.
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }
}
