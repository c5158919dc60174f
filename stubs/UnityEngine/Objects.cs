// Stand-in for Unity's engine, not the engine itself: objects, components and the transform
// hierarchy, with the behaviour that the game's scripts count on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // Takes effect at the end of the frame, with the object's children.
        public static void Destroy(GameObject obj)
        {
            // Only a GameObject can be passed, with no delay; Unity's Object.Destroy also takes
            // components and other objects and an optional delay in seconds.
            Host.destroying.Add(obj);
        }

        // Clones the object with its children and components (public fields copied, the transform's
        // local pose among them, and references into the clone pointed at the clone), keeps its active
        // state and runs Awake and OnEnable at once.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject clone = Clone(original, null, clones);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                if (pair.Key is Component from)
                {
                    // Only public instance fields are copied; Unity's clone also carries private
                    // fields marked SerializeField.
                    foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        object value = field.GetValue(from);
                        if (value is Object reference && clones.ContainsKey(reference))
                        {
                            value = clones[reference];
                        }
                        else if (value is Array array)
                        {
                            value = array.Clone();
                        }
                        field.SetValue(pair.Value, value);
                    }
                    if (from is Behaviour behaviour)
                    {
                        ((Behaviour)pair.Value).on = behaviour.on;
                    }
                }
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Host.Activate(clone);
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> clones)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.active = original.activeSelf;
            copy.transform.Attach(parent);
            clones[original] = copy;
            clones[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                clones[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform, clones);
            }
            return copy;
        }

        // Active objects only, and enabled behaviours only.
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.objects)
            {
                if (go.activeInHierarchy)
                {
                    if (go.transform is T transform)
                    {
                        found.Add(transform);
                    }
                    found.AddRange(Array.FindAll(go.GetComponentsOnObject<T>(), c => Host.Live(c)));
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Host.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        // Prefabs, kept outside the scene by the host, are never active.
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was)
            {
                Host.Activate(this);
            }
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        internal T[] GetComponentsOnObject<T>() where T : Component
        {
            return Array.ConvertAll(components.FindAll(c => c is T).ToArray(), c => (T)c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Add(new T());
            Host.Wake(component);
            return component;
        }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            // The name must match exactly; Unity's GameObject.Find also accepts a slash-separated
            // path through the hierarchy.
            return Host.objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            // Tags are never checked against a defined list, so an unknown tag gives null here,
            // unlike Unity, which throws.
            return Host.objects.Find(go => go.tag == tag && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        internal bool awoken, started;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        // This object first, then its parents.
        public T GetComponentInParent<T>() where T : Component
        {
            // Inactive parents are searched too, unlike Unity's default, which skips inactive
            // objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // This object and everything below it.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            // Inactive children are included, unlike Unity's default, which leaves out components
            // on inactive objects.
            List<T> found = new List<T>(gameObject.GetComponentsOnObject<T>());
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        // Enabling an awoken behaviour on an active object runs its OnEnable.
        public bool enabled
        {
            get { return on; }
            set
            {
                bool wake = value && !on && awoken;
                // Disabling only clears the flag; Unity would also call OnDisable.
                on = value;
                if (wake)
                {
                    Host.Wake(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to the first yield at once; the rest comes after each frame's Update.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            Host.coroutines.Add(coroutine);
            Host.Advance(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;
    }

    // Counts scaled time.
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        // Setting the parent keeps the world position, rotation and scale.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                Attach(value);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }

        internal void Attach(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        // Rotation left out, as a plain stand-in.
        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? local : parent.TransformPoint(local);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        // Local Euler degrees.
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        // In the object's own space.
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        // Looking at its own position leaves the rotation as it is.
        public void LookAt(Vector3 worldPosition)
        {
            if ((worldPosition - position).sqrMagnitude > 1e-10f)
            {
                rotation = Quaternion.LookRotation(worldPosition - position);
            }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        // A child by name, inactive ones too.
        public Transform Find(string n)
        {
            // Only direct children are matched by exact name; Unity's Transform.Find also accepts
            // a slash-separated path.
            return children.Find(child => child.gameObject.name == n);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class ExecuteInEditMode : Attribute { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds nothing extra here, unlike Unity, which also
        /// adds the required component.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
