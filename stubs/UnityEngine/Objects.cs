// Stand-in for the Unity engine's objects and components, with only what the game's scripts and the
// host use. Not the engine: written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = string.Empty;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        // Copies the original's object with its children and components; references inside the copy
        // point into the copy.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                for (Type t = pair.Value.GetType(); t != typeof(Component) && t != typeof(GameObject); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = f.GetValue(pair.Value) as Object;
                        if (value != null && map.ContainsKey(value)) f.SetValue(pair.Value, map[value]);
                    }
                }
            }
            // The rotation argument is ignored, unlike Unity, which gives the copy that rotation.
            copy.transform.position = position;
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var clone = (Component)c.MemberwiseClone();
                clone.owner = copy;
                if (clone is MonoBehaviour) ((MonoBehaviour)clone).started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        // Takes an object and its children out of the scene.
        public static void Destroy(Object obj)
        {
            // Removal is immediate, while Unity destroys at the end of the current frame; no
            // OnDestroy is sent.
            if (obj is Component) { ((Component)obj).gameObject.components.Remove((Component)obj); return; }
            var go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            go.transform.parent = null;
            Engine.objects.Remove(go);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // No Awake or OnEnable is sent on adding, as Unity would.
            var c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public Component[] GetComponents() { return components.ToArray(); }

        public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public Transform transform { get { return owner.transform; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Collider collider { get { return owner.collider; } }
        public Rigidbody rigidbody { get { return owner.GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return owner.audio; } }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // World position is the parents' offsets summed, ignoring their rotation and scale,
            // unlike Unity's transform.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Angles are simply added to eulerAngles; Unity rotates in local space through a
        /// quaternion.
        /// </summary>
        public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }
        public void Translate(float x, float y, float z) { localPosition = localPosition + new Vector3(x, y, z); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Engine.Report(Convert.ToString(message)); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Bounds bounds;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public int oneShots;
        /// <summary>
        /// Only counts calls; no sound plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { oneShots++; }
    }

    public class LensFlare : Behaviour
    {
        public float brightness;
    }

    public class Camera : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public byte[] bytes;
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Vector2> vectors = new Dictionary<string, Vector2>();
        public void SetVector(string propertyName, Vector2 vector) { vectors[propertyName] = vector; }
    }
}
