// Stand-in for the Unity engine (not rebuilt): objects, components and the scene hierarchy, as plain
// data that the game's scripts can run on. EngineHost.cs runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object equals null and tests false, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o == null); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original)
        {
            // Only GameObjects can be cloned here, and a component argument throws
            // InvalidCastException. Unity clones the component's object and returns the component.
            GameObject source = (GameObject)original;
            GameObject copy = GameObject.CopyOf(source, null);
            copy.name = source.name + "(Clone)";
            EngineHost.Awaken(copy);
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Destruction takes effect at once here. Unity delays it to the end of the frame, so until
        /// then the object still compares non-null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.DestroyTree();
            }
            else
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineHost.SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).Where(c => type.IsInstanceOfType(c)).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        internal bool kept;
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.Add(this);
        }

        /// <summary>
        /// Matches a bare name only, while Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return EngineHost.SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value) EngineHost.Awaken(this);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (activeInHierarchy) EngineHost.Awaken(this);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) EngineHost.behaviours.Add(b);
        }

        /// <summary>Calls the named method, private ones too, on each script of this object.</summary>
        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                EngineHost.Call(b, methodName, value);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject go in child.gameObject.Tree())
                    yield return go;
        }

        internal void DestroyTree()
        {
            foreach (GameObject go in Tree().ToList())
            {
                go.destroyed = true;
                go.inScene = false;
                foreach (Component c in go.components) c.destroyed = true;
            }
        }

        internal static GameObject CopyOf(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                copy.Attach(c.Copy());
            foreach (Transform child in source.transform.children)
                CopyOf(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        internal virtual Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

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

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        /// <summary>World position: the parent's position plus the local one.</summary>
        public Vector3 position
        {
            // Parent rotation and scale are ignored here, while Unity applies both.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Looks only at direct children by exact name, while Unity also takes a slash-separated
        /// path.
        /// </summary>
        public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }
        public Transform FindChild(string childName) { return Find(childName); }
        public void Translate(Vector3 translation) { position += translation; }
        /// <summary>
        /// Adds Euler angles here, while Unity composes the rotation in local space.
        /// </summary>
        public void Rotate(Vector3 eulerAngles) { rotation = Quaternion.Euler(rotation.eulerAngles + eulerAngles); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
            float toDegrees = (float)(180 / Math.PI);
            rotation = Quaternion.Euler(-(float)Math.Atan2(d.y, flat) * toDegrees, (float)Math.Atan2(d.x, d.z) * toDegrees, 0);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            if (c.Step()) EngineHost.coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineHost.coroutines.RemoveAll(c => c.routine == routine);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: `yield return null` waits a frame, WaitForSeconds waits scaled time.</summary>
    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        int resumeFrame;
        double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get { return EngineHost.frameCount >= resumeFrame && EngineHost.time >= resumeTime - 1e-6; }
        }

        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeFrame = EngineHost.frameCount + 1;
            resumeTime = wait == null ? 0 : EngineHost.time + wait.seconds;
            return true;
        }
    }
}
