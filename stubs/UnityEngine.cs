// A plain stand-in for the Unity engine: only the types and members that the plugin calls, enough for its
// code to build and run outside the game. It renders nothing and plays no sound.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static implicit operator bool(Object exists) => exists != null;

        public static T FindAnyObjectByType<T>() where T : Object => null;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => null;

        public static void DontDestroyOnLoad(Object target) { }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => new T[0];
    }

    public class GameObject : Object
    {
        public GameObject(string name) { this.name = name; }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get; set; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => null;

        public T GetComponent<T>() where T : Component => null;

        public T GetComponentInChildren<T>() where T : Component => null;

        public static GameObject Find(string name) => null;

        public static GameObject[] FindGameObjectsWithTag(string tag) => new GameObject[0];
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine();
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; }
        public Transform parent { get; private set; }

        public void SetParent(Transform parent) { this.parent = parent; }

        public void SetAsLastSibling() { }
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
        public static Quaternion Euler(Vector3 euler) => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => -1;
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) => minInclusive;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { }

        public void Stop() { }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path) => null;

        public T LoadAsset<T>(string name) where T : Object => null;
    }

    public class ScriptableObject : Object { }

    public class Material : Object { }

    public class Logger { }
}
