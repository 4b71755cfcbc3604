// Stand-in for Unity's objects: the scene graph, components found by type, the Unity 4 shortcuts,
// SendMessage, Instantiate and Destroy, and plain components that hold what the game sets.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the object with its components and children; references inside the copy to the
        /// original's parts are pointed at the copy's.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            // Unity appends "(Clone)" to the copy's name; here the copy keeps the original's name.
            GameObject copy = ((GameObject)original).Copy(null, map);
            foreach (object part in map.Values)
            {
                if (part is Component && !(part is Transform)) { Engine.Remap((Component)part, map); }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }

        /// <summary>Takes effect at the end of the frame in which t seconds of game time have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            // Unlike Unity, a destroyed object does not compare equal to null afterwards, so null
            // checks on it still pass.
            if (obj != null) { Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public bool activeSelf = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake and OnEnable as a script is added; this stub calls neither.
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components) { if (c is T) { return (T)c; } }
            return null;
        }

        /// <summary>Turning an object on calls OnEnable on its components.</summary>
        public void SetActive(bool value)
        {
            // Unity also calls OnEnable on active children, does not call it under an inactive
            // parent, and calls OnDisable on switching off; here only this object's own components
            // get OnEnable, and only when it is switched on.
            bool enable = value && !activeSelf;
            activeSelf = value;
            if (enable) { foreach (Component c in components.ToArray()) { Engine.Call(c, "OnEnable"); } }
        }

        /// <summary>Calls the method of that name with no parameters on every component that has one.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray()) { received |= Engine.Call(c, methodName); }
            if (!received) { Debug.Log("SendMessage " + methodName + " has no receiver!"); }
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name);
            copy.activeSelf = activeSelf;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
            {
                if (c == transform) { continue; }
                Component part = c.Clone();
                part.gameObject = copy;
                copy.components.Add(part);
                map[c] = part;
            }
            foreach (Transform child in transform.children) { child.gameObject.Copy(copy.transform, map); }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        internal Component Clone()
        {
            Component c = (Component)MemberwiseClone();
            c.started = false;
            return c;
        }
    }

    /// <summary>World position is the parent's plus the local one; rotations are kept, not composed.</summary>
    public class Transform : Component
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) { _parent.children.Remove(this); }
                _parent = value;
                if (value != null) { value.children.Add(this); }
            }
        }
        public Vector3 position
        {
            // Unlike Unity, the parent's scale and rotation do not affect a child's world
            // position.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation.eulerAngles = value; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine at once up to its first yield; the frame loop resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class WaitForEndOfFrame { }
    public class WaitForSeconds
    {
        internal float until;
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public class Mesh : Object { }
    public class Texture : Object { }
    public class Shader : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        public Vector2 mainTextureOffset;
        /// <summary>
        /// The property name is ignored; any name sets mainTextureOffset.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
    }

    public class Camera : Component { public Color backgroundColor; }
    public class Light : Component { public Color color; }
    public class TextMesh : Component { public string text = ""; }
    public class MeshFilter : Component { public Mesh mesh; }
    public class MeshRenderer : Component { public Material material; }
    public class Collider2D : Component { }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 center;
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>Nothing is heard: the source only holds what it was given.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public void Play() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AnimationState { public float speed = 1; }

    /// <summary>States are made on first use of a clip name; Play and Stop record which one plays.</summary>
    public class Animation : Component
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        public AnimationState this[string name]
        {
            get
            {
                // Unity gives null for a clip the component does not hold; here any name makes a
                // state.
                if (!states.ContainsKey(name)) { states[name] = new AnimationState(); }
                return states[name];
            }
        }
        public void Play(string name) { playing = name; }
        public void Stop() { playing = null; }
        public bool IsPlaying(string name) { return playing == name; }
    }
}
