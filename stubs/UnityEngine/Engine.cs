// Stand-in for Unity's engine, not the engine itself: time, application, input, rendering, sound
// and plain physics, as far as the game's scripts call them. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        // Pauses the editor; outside it, nothing.
        public static void Break() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1920 by 1080 here; Unity reports the actual screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public enum KeyCode { Space, Escape, M }

    // Set by the host for the next frame; presses and the wheel last that frame only.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool mouseDown;
        public static float wheel;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        /// <summary>
        /// Only the scroll wheel has a value here, and every other name gives 0; Unity reads axes
        /// from the input settings and throws for a name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? wheel : 0f; }
    }

    public class Material
    {
        public string name = "";
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors[name]; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;

        // The renderer's own copy from first use.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    // Plays when its object first becomes active; its time runs on while it plays.
    public class AudioSource : Behaviour
    {
        public float time;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play sets isPlaying even with no clip; in Unity a source with no clip does not play, so
        /// isPlaying stays false.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }

        void Awake()
        {
            Play();
        }

        void Update()
        {
            if (isPlaying)
            {
                // time runs on scaled deltaTime here, so slow motion slows it; Unity's audio plays
                // at normal speed whatever the timeScale.
                time += Time.deltaTime;
            }
        }
    }

    public class Rigidbody : Component
    {
        // Moved every fixed step; no gravity.
        public Vector3 velocity;

        public void AddRelativeForce(Vector3 force)
        {
            velocity += transform.rotation * force * Host.FixedStep;
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The world box from position and lossy scale, rotation left out.
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 middle = transform.position + Vector3.Scale(center, scale);
            Vector3 half = Vector3.Scale(size, scale) / 2f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = middle - half;
            max = middle + half;
        }

        internal bool Overlaps(BoxCollider other)
        {
            Bounds(out Vector3 min, out Vector3 max);
            other.Bounds(out Vector3 otherMin, out Vector3 otherMax);
            for (int i = 0; i < 3; i++)
            {
                if (max[i] < otherMin[i] || otherMax[i] < min[i])
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default" };

        // A name that has no layer yet is given the next free one.
        public static int NameToLayer(string layerName)
        {
            // Unity gives -1 for a layer name that its settings do not define.
            if (!layers.Contains(layerName))
            {
                layers.Add(layerName);
            }
            return layers.IndexOf(layerName);
        }
    }

    public static class Physics
    {
        // The nearest point where the ray enters, from outside, an active box on a layer in the mask.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            bool found = false;
            Vector3 d = direction.normalized;
            foreach (GameObject go in Host.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                box.Bounds(out Vector3 min, out Vector3 max);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        exit = origin[i] < min[i] || origin[i] > max[i] ? float.NegativeInfinity : exit;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0f && enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.point = origin + d * enter;
                    found = true;
                }
            }
            return found;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame every scene object goes and the named scene is built again.
        public static void LoadScene(string sceneName)
        {
            Host.sceneToLoad = sceneName;
        }
    }
}
