// A plain stand-in for the Unity engine: only the types and members that the plugin calls, enough for its
// code to build and run outside the game. It renders nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        // Every Object made, so that the finds see it.
        internal static readonly List<Object> all = new List<Object>();

        public Object() { all.Add(this); }

        public string name { get; set; }

        /// <summary>
        /// This checks the reference only, while Unity also treats a destroyed object as false.
        /// </summary>
        public static implicit operator bool(Object exists) => exists != null;

        /// <summary>
        /// This searches every Object ever made, prefabs and assets included, with nothing ever
        /// removed; Unity's find skips assets and inactive objects.
        /// </summary>
        public static T FindAnyObjectByType<T>() where T : Object => all.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unlike Unity, the copy is shallow: fields share references with the original, child
        /// objects are not copied, rotation is ignored, and no Awake runs on the clones.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.MemberwiseClone();
                all.Add(clone);
                copy.Attach(clone);
            }
            copy.transform.position = position;
            return copy;
        }

        public static void DontDestroyOnLoad(Object target) { }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.all.OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get; set; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Makes the component, attaches it and calls its Awake, as Unity does.
        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            Attach(component);
            // Unlike Unity, nothing here ever calls Start, OnEnable or Update; callers must call
            // Start themselves.
            componentType.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        // A RectTransform added to a GameObject takes the place of its Transform.
        internal void Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform replacement)
            {
                components.Remove(transform);
                transform = replacement;
            }
            components.Add(component);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        // By name, or by a path such as "Systems/UI/Canvas" that ends at the GameObject.
        public static GameObject Find(string name) => all.OfType<GameObject>().FirstOrDefault(g =>
        {
            var transform = g.transform;
            foreach (var part in name.Split('/').Reverse())
            {
                if (transform?.gameObject.name != part)
                {
                    return false;
                }
                transform = transform.parent;
            }
            return true;
        });

        /// <summary>
        /// A tag that was never defined gives an empty array here, while Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.OfType<GameObject>().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine to its first yield at once; a WaitForSeconds resumes it after that many real seconds.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity resumes on the main thread and honours every kind of yield. Here the resume
            // runs on a thread-pool thread after real seconds, and any other yielded value, null
            // included, ends the routine.
            if (routine.MoveNext() && routine.Current is WaitForSeconds wait)
            {
                Task.Delay(TimeSpan.FromSeconds(wait.seconds)).ContinueWith(_ => StartCoroutine(routine));
            }
            return new Coroutine();
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; }
        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public void SetAsLastSibling() => SetParent(parent);
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    public struct Vector3
    {
        public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        /// <summary>
        /// The argument is ignored and an all-zero quaternion is returned, unlike Unity.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class LayerMask
    {
        // Unity's built-in layers; -1 for any other name.
        public static int NameToLayer(string layerName) => Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }, layerName);
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, since no clip ever ends here.
            isPlaying = true;
            Console.WriteLine($"{gameObject.name} plays {clip?.name}");
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine($"{gameObject.name} stops");
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        // The stand-in's speaker: a line naming the GameObject and the clip.
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine($"{gameObject.name} plays {clip?.name}");
    }

    public class AssetBundle : Object
    {
        // The placeholder bundle is a text file: one asset a line, its path and the component types of its prefab.
        private Dictionary<string, string[]> assets;

        public static AssetBundle LoadFromFile(string path) => File.Exists(path)
            ? new AssetBundle { assets = File.ReadAllLines(path).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(a => a.Length > 0).ToDictionary(a => a[0], a => a.Skip(1).ToArray()) }
            : null;

        public T LoadAsset<T>(string name) where T : Object
        {
            if (!assets.TryGetValue(name, out var componentNames))
            {
                return null;
            }
            // Each call makes a new asset and a new prefab, and a GameObject type throws for lack
            // of a parameterless constructor, while Unity returns the loaded asset itself.
            var asset = Activator.CreateInstance<T>();
            asset.name = Path.GetFileNameWithoutExtension(name);
            foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            {
                var prefab = new GameObject(asset.name);
                foreach (var componentName in componentNames)
                {
                    prefab.AddComponent(typeof(AssetBundle).Assembly.GetTypes().First(t => t.Name == componentName));
                }
                field.SetValue(asset, prefab);
            }
            return asset;
        }
    }

    public class ScriptableObject : Object { }

    public class Material : Object { }

    public class Logger { }
}
