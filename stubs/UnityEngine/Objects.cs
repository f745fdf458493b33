// Stand-in for the Unity engine (4.x scripting API), not the engine: scene objects, components and
// the scripts' lifecycle as the engine runs it. A transform's position follows its parents' position
// and scale; a parent's rotation is not carried to its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// True until the object is destroyed, as the engine's objects are in an if.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
                gameObject.Remove();
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
            if (obj)
                obj.destroyed = true;
        }

        /// <summary>
        /// The first component of that type on an active object, or null.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            return Host.world.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Host.world.objects.Add(this);
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh(this);
        }

        /// <summary>
        /// Adds the engine component of that name, such as "Camera" or "AudioSource".
        /// </summary>
        public Component AddComponent(string className) => AddComponent(Type.GetType("UnityEngine." + className));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.requiredType) == null)
                    AddComponent(required.requiredType);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Host.Refresh(component);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Calls the method of that name, public or not, on each script of this object; one that
        /// returns IEnumerator runs as a coroutine.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
                received |= Host.Call(script, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The active objects with that tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.world.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        internal void Remove()
        {
            foreach (var child in transform.children.ToList())
                child.gameObject.Remove();
            transform.parent = null;
            Host.world.objects.Remove(this);
            foreach (var component in components)
                component.destroyed = true;
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Camera camera => GetComponent<Camera>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Collider2D collider2D => GetComponent<Collider2D>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>
        /// The first component of that type on this object or, depth first, on its active children.
        /// </summary>
        public Component GetComponentInChildren(Type type)
        {
            if (!gameObject.activeInHierarchy)
                return null;
            return GetComponent(type) ?? transform.children.Select(c => c.GetComponentInChildren(type)).FirstOrDefault(c => c != null);
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                Host.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        /// <summary>
        /// Runs the body at once up to its first yield; the frames go on with it from there.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                Host.world.routines.Add(new Routine { owner = this, body = routine, due = Time.time + wait, frame = Host.world.frame });
            }
        }

        public void Invoke(string methodName, float time)
        {
            Host.world.routines.Add(new Routine { owner = this, method = methodName, due = Time.time + time, frame = Host.world.frame });
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// Angles in degrees, each kept within 0 to 360 as the engine gives them back.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return eulerAngles; }
            set { eulerAngles = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
        }

        /// <summary>
        /// Setting the parent keeps the local values.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                Host.Refresh(gameObject);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null)
                    localPosition = value;
                else
                {
                    Vector3 offset = value - parent.position, scale = parent.lossyScale;
                    localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
                }
            }
        }

        /// <summary>
        /// The object's own z axis, turned by its x and y angles.
        /// </summary>
        public Vector3 forward
        {
            get
            {
                double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(y) * Math.Cos(x)), (float)-Math.Sin(x), (float)(Math.Cos(y) * Math.Cos(x)));
            }
        }
    }
}
