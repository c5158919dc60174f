// Stand-in for Unity's engine, not the engine itself: the player loop that Unity runs for the game.
// The host builds scenes and prefabs in code, then runs frames; lifecycle methods are found by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal const float FixedStep = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static bool building;
        static int frame;
        internal static string sceneToLoad;

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Keeps an object, with its children, outside the scene until it is instantiated.
        public static void Prefab(GameObject go)
        {
            go.prefab = true;
        }

        // Starts afresh: time and input are reset (the locked cursor at the screen's centre), then the scene is built.
        public static void Load(string name)
        {
            Time.time = Time.fixedTime = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            QuitRequested = false;
            TiltFive.Input.trigger = 0f;
            TiltFive.Input.stick = new Vector2(0f, 0f);
            Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
            ClearInput();
            Build(name);
        }

        // Every scene object goes, then the named scene is built; Awake and OnEnable wait until it is whole.
        static void Build(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            destroying.AddRange(objects);
            Sweep();
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
            building = true;
            scenes[name]();
            building = false;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Activate(go);
                }
            }
        }

        // One frame: fixed steps with physics, Start, Update, coroutines, LateUpdate, then destroys and loads.
        public static void Frame(float seconds)
        {
            frame++;
            // There is no cap on a long frame: it runs every fixed step it covers, while Unity
            // limits a frame's delta to Time.maximumDeltaTime.
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            while (Time.fixedTime + FixedStep <= Time.time)
            {
                Time.fixedTime += FixedStep;
                Each("Start");
                Each("FixedUpdate");
                Step();
            }
            Each("Start");
            Each("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                if (!coroutine.done && frame >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime)
                {
                    Advance(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            Sweep();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Build(name);
            }
            ClearInput();
        }

        static void ClearInput()
        {
            Input.keysDown.Clear();
            Input.mouseDown = false;
            Input.wheel = 0f;
            TiltFive.Input.buttonDown = false;
        }

        internal static void Advance(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(coroutine.owner, coroutine.routine.GetType().Name, e);
                more = false;
            }
            coroutine.done = !more;
            coroutine.resumeFrame = frame + 1;
            coroutine.resumeTime = more && coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        internal static bool Live(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        // Start once before the first update; the other methods only once started.
        static void Each(string method)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (Live(c) && c.started != (method == "Start"))
                    {
                        c.started = true;
                        Call(c, method);
                    }
                }
            }
        }

        // Awake and OnEnable for an object that has become active, and for its active children.
        internal static void Activate(GameObject go)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Wake(Component c)
        {
            if (building || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (Live(c))
            {
                Call(c, "OnEnable");
            }
        }

        // An exception is printed with its script and method, and the frame goes on.
        internal static void Call(Component c, string method, params object[] args)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                m = methods[(type, method)] = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                m?.Invoke(c, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(c, method, e.InnerException);
            }
        }

        static void Report(Component c, string method, Exception e)
        {
            // One line with the exception's type and message; Unity logs the stack trace as well.
            Console.WriteLine(e.GetType().Name + " in " + c.GetType().Name + "." + method + ": " + e.Message);
        }

        static void Sweep()
        {
            foreach (GameObject go in destroying.ToArray())
            {
                Remove(go);
            }
            destroying.Clear();
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                if (c.awoken)
                {
                    Call(c, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.transform.Attach(null);
            go.destroyed = go.transform.destroyed = true;
            objects.Remove(go);
        }

        // Rigidbodies move, then OnCollisionEnter goes to both objects of each pair that begins to overlap.
        static void Step()
        {
            List<BoxCollider> colliders = new List<BoxCollider>();
            foreach (GameObject go in objects)
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (go.activeInHierarchy && body != null)
                {
                    go.transform.position += body.velocity * FixedStep;
                }
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (go.activeInHierarchy && box != null)
                {
                    colliders.Add(box);
                }
            }
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    // Overlapping bodies are not pushed apart and keep their velocity, and there
                    // is no OnCollisionStay, OnCollisionExit or trigger message; Unity's physics
                    // resolves the contact and sends those too.
                    if ((a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && a.Overlaps(b))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Collide(a, b);
                            Collide(b, a);
                        }
                    }
                }
            }
            touching = now;
        }

        static void Collide(BoxCollider self, BoxCollider other)
        {
            Collision collision = new Collision { gameObject = other.gameObject };
            foreach (Component c in self.gameObject.components.ToArray())
            {
                if (Live(c))
                {
                    Call(c, "OnCollisionEnter", collision);
                }
            }
        }
    }
}
