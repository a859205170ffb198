// A stand-in for the Unity engine, not Unity: only the members that the game's scripts call,
// plus Engine, the host's side (scenes, frame loop, keys), so that the scripts run in a console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only the name and position carry over, and the rotation is ignored. Unity instead clones
        /// the whole object with its components and children.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only the flag changes here, while Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            // The Transform is not in the component list, so GetComponent<Transform>() gives null
            // in this stub, unlike Unity, which returns the transform.
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // Finds an object of the loaded scene by name, active or not.
        public static GameObject Find(string name)
        {
            // Unity's GameObject.Find skips inactive objects, while this one returns them too.
            return Engine.Objects.FirstOrDefault(o => o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;

        public void Rotate(float x, float y, float z)
        {
            eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(routine);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Camera : Component
    {
        public float far = 1000;
    }

    public class Animator : Component
    {
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    public enum KeyCode { Escape, P, R }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            // Only the single key pressed for this frame counts, while Unity can report several
            // keys going down in one frame.
            return Engine.down == key;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }

        public static void LoadLevelAsync(int index)
        {
            // Loads just as LoadLevel does and returns nothing, unlike Unity, which returns an
            // AsyncOperation.
            SceneManagement.SceneManager.LoadScene(index);
        }

        public static void Quit()
        {
            Engine.Quit = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // Ints kept in PlayerPrefs.txt in the working folder, a "key=value" line each.
    public static class PlayerPrefs
    {
        const string Saved = "PlayerPrefs.txt";
        static Dictionary<string, int> ints;

        static Dictionary<string, int> Ints
        {
            get
            {
                return ints ?? (ints = System.IO.File.Exists(Saved)
                    ? System.IO.File.ReadAllLines(Saved).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>());
            }
        }

        public static int GetInt(string key)
        {
            int value;
            return Ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Ints.Clear();
            Save();
        }

        static void Save()
        {
            System.IO.File.WriteAllLines(Saved, ints.Select(p => p.Key + "=" + p.Value));
        }
    }

    // The host's side: the scenes by build index, the frame loop and the keys.
    public static class Engine
    {
        public const float Step = 1f / 64;
        public static Action[] Scenes;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static bool Quit;

        internal static KeyCode? down;
        internal static int pending = -1;
        static KeyCode? pressed;
        static int frame;
        static double time;
        static readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public IEnumerator body;
            public int frame;
            public double at;
        }

        // Plays the frames of these seconds.
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
            {
                Frame();
            }
        }

        // GetKeyDown answers true for this key in the next frame only.
        public static void Press(KeyCode key)
        {
            pressed = key;
        }

        public static void Frame()
        {
            frame++;
            down = pressed;
            pressed = null;
            if (pending >= 0)
            {
                Objects.Clear();
                routines.Clear();
                Application.loadedLevel = pending;
                pending = -1;
                Scenes[Application.loadedLevel]();
                Console.WriteLine("scene " + Application.loadedLevel + " loaded");
            }
            //the scripts of the objects that are active when their turn comes
            IEnumerable<MonoBehaviour> scripts = Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray().Where(s => s.gameObject.activeSelf);
            foreach (MonoBehaviour s in scripts.Where(s => !s.awoken))
            {
                s.awoken = true;
                Call(s, "Awake");
            }
            foreach (MonoBehaviour s in scripts.Where(s => !s.started))
            {
                s.started = true;
                Call(s, "Start");
            }
            foreach (MonoBehaviour s in scripts.Where(s => s.started))
            {
                Call(s, "Update");
            }
            time += Step * Time.timeScale;
            foreach (Routine r in routines.ToArray().Where(r => r.frame < frame && time >= r.at))
            {
                Resume(r);
            }
        }

        static void Call(MonoBehaviour script, string method)
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                m.Invoke(script, null);
            }
        }

        internal static void StartCoroutine(IEnumerator body)
        {
            Routine r = new Routine { body = body };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = frame;
            r.at = time + (wait == null ? 0 : wait.seconds);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pending = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Color32 color;
    }
}
