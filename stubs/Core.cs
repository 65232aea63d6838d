// Stand-in for Unity (not Unity itself): objects, components, the transform hierarchy and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags
    {
        DontSave = 52
    }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public HideFlags hideFlags;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be cloned in this stub, so passing a component fails the cast.
        /// Unity instead copies the component's GameObject and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Host.Clone((GameObject)(Object)original, null, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)(Object)Host.Clone((GameObject)(Object)original, parent, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)(Object)Host.Clone((GameObject)(Object)original, parent, true, position, rotation);

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Host.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal bool asset;
        internal bool kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Host.Awaken(this);
            }
            else if (was && !activeInHierarchy)
            {
                Host.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in require.types)
                {
                    if (!components.Any(needed.IsInstanceOfType))
                    {
                        AddComponent(needed);
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            Host.FillEmpty(component, 0);
            components.Add(component);
            if (!Host.building && !asset && activeInHierarchy)
            {
                Host.Awaken(this);
            }
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// Matches the whole name only, whereas Unity treats a name containing / as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                Host.Send(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;
        /// <summary>
        /// Only the getter follows the GameObject here. Setting name on a component stores it on
        /// the component, where reads never see it, whereas in Unity it renames the GameObject.
        /// </summary>
        public override string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            // Only stores the flag and passes a collider being disabled to Physics2D.Exit. Unity
            // also calls OnEnable or OnDisable here.
            set
            {
                isEnabled = value;
                if (!value && this is Collider2D collider)
                {
                    Physics2D.Exit(collider);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(coroutine);
            Host.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Host.coroutines.Remove(routine);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double time;
        internal double realtime;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;

        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPos : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPos);
            set
            {
                if (parent == null)
                {
                    localPos = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                Vector3 s = parent.lossyScale;
                localPos = new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRot : parent.rotation * localRot;
            set => localRot = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>
        /// Keeps world position and rotation but leaves localScale as it is, whereas Unity also
        /// adjusts the scale to keep the world scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        internal void CopyLocal(Transform other)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScale = other.localScale;
        }

        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;
        public int GetSiblingIndex() => parent == null ? Host.objects.Where(o => o.transform.parent == null).ToList().IndexOf(gameObject) : parent.children.IndexOf(this);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type[] types;

        public RequireComponent(Type type)
        {
            types = new[] { type };
        }

        public RequireComponent(Type type, Type type2, Type type3)
        {
            types = new[] { type, type2, type3 };
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
