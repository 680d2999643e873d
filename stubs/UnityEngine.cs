// Stand-in for the Unity engine (UnityEngine): a scene of objects and components,
// lifecycle messages, a frame clock, Resources (text data; blank sprites and prefabs), PlayerPrefs; no renderer or browser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// The stand-in's own scene load and frame clock: each frame runs the steps in the order they were started.
public static class Engine
{
    public const float deltaTime = 0.02f;
    internal static List<GameObject> scene = new();
    private static List<Func<bool>> steps = new();

    public static void LoadScene()
    {
        scene.Clear();
        steps.Clear();
    }

    public static void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / deltaTime); frame++)
        {
            foreach (Func<bool> step in steps.ToList())
            {
                if (step())
                    steps.Remove(step);
            }
        }
    }

    public static void Schedule(Func<bool> step) => steps.Add(step);

    internal static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
}

public class Object
{
    public string name;

    /// <summary>
    /// Makes an empty object named with "(Clone)"; Unity copies the original's components and
    /// children.
    /// </summary>
    public static Object Instantiate(Object original, Transform parent)
    {
        GameObject copy = new GameObject(original.name + "(Clone)");
        copy.transform.SetParent(parent);
        return copy;
    }

    /// <summary>
    /// Removal is immediate and takes GameObjects only. Unity destroys at the end of the frame and
    /// also accepts components.
    /// </summary>
    public static void Destroy(Object obj)
    {
        ((GameObject)obj).transform.SetParent(null);
        Engine.scene.Remove((GameObject)obj);
    }

    public static T FindObjectOfType<T>() =>
        Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string tag;
    public Transform transform;
    public bool activeSelf = true;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);

    public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        component.name = name;
        components.Add(component);
        if (component is MonoBehaviour)
        {
            // Awake runs even on an inactive object; Unity waits until the object becomes active.
            Engine.Call(component, "Awake");
            if (activeInHierarchy)
                Engine.Call(component, "OnEnable");
            Engine.Schedule(() => Engine.Call(component, "Start") == null);
        }
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Deactivating sends no OnDisable here, unlike Unity.
    /// </summary>
    public void SetActive(bool value)
    {
        bool wasActive = activeInHierarchy;
        activeSelf = value;
        if (!wasActive && activeInHierarchy)
            SendMessage("OnEnable");
    }

    /// <summary>
    /// For OnEnable only, the message also reaches active children. A missing method is skipped
    /// silently; Unity reports an error by default.
    /// </summary>
    public void SendMessage(string method, object value = null)
    {
        foreach (MonoBehaviour script in components.OfType<MonoBehaviour>())
            Engine.Call(script, method, value == null ? null : new[] { value });
        foreach (Transform child in transform.children.Where(c => method == "OnEnable" && c.gameObject.activeSelf))
            child.gameObject.SendMessage(method);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    internal List<Transform> children = new();

    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value - parent.position; }
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    /// <summary>
    /// Only direct children match; Unity also accepts "a/b" paths.
    /// </summary>
    public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

    public void SetParent(Transform newParent)
    {
        Vector3 world = position;
        parent?.children.Remove(this);
        parent = newParent;
        parent?.children.Add(this);
        position = world;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Debug.Log(message);

    public void Invoke(string method, float delay)
    {
        int frames = (int)Math.Round(delay / Engine.deltaTime);
        Engine.Schedule(() => --frames <= 0 && Engine.Call(this, method) == null);
    }

    /// <summary>
    /// Each later step takes one frame, whatever is yielded; Unity honours waits such as
    /// WaitForSeconds.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
            Engine.Schedule(() => !routine.MoveNext());
    }
}

public class Canvas : Behaviour { }
public class Collider : Component { }
public class Animator : Behaviour { }
public class Sprite : Object { }
public class HideInInspector : Attribute { }

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class TextAsset : Object
{
    public string text;
}

public record struct Vector3(float x, float y, float z = 0)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public record struct Vector2(float x, float y)
{
    public static Vector2 zero;
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public record struct Color(float r, float g, float b, float a);

public static class Resources
{
    /// <summary>
    /// A missing text file throws here, and a sprite or prefab is always returned; Unity gives null
    /// for a missing asset.
    /// </summary>
    public static Object Load(string path, Type type)
    {
        string name = Path.GetFileName(path);
        if (type == typeof(TextAsset))
            return new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt")) };
        if (type == typeof(Sprite))
            return new Sprite { name = name };
        GameObject prefab = new GameObject(name);
        Engine.scene.Remove(prefab);
        return prefab;
    }
}

public static class PlayerPrefs
{
    private static Dictionary<string, int> ints = new();

    public static int GetInt(string key) => ints.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => ints[key] = value;
    public static void DeleteAll() => ints.Clear();
}

public enum SystemLanguage { English, Chinese }
public enum NetworkReachability { ReachableViaLocalAreaNetwork, NotReachable }

public static class Application
{
    public static NetworkReachability internetReachability;
    public static string openedURL;
    public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-data")).FullName;
    public static SystemLanguage systemLanguage =>
        System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;

    public static void OpenURL(string url) => Debug.Log("open " + (openedURL = url));
}

public static class Screen
{
    public const int height = 1920;
}

public static class ScreenCapture
{
    public static void CaptureScreenshot(string file) => File.WriteAllBytes(Path.Combine(Application.persistentDataPath, file), []);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}
