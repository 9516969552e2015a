// Stand-in for the Unity engine: objects, components and the behaviours' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Only the name is returned here, whereas Unity's Object.ToString adds the type in
        /// parentheses, as in "Play (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = Player.Clone(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Player.Activate(copy, true);
            return copy;
        }
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = Player.Clone(original, parent);
            Player.Activate(copy, true);
            return copy;
        }
        /// <summary>
        /// Only GameObjects are accepted here: a component fails the cast and throws. Unity's
        /// DestroyImmediate removes just that component.
        /// </summary>
        public static void DestroyImmediate(Object obj) => Player.Destroy((GameObject)obj);
        /// <summary>
        /// A component fails the cast here, while Unity's DontDestroyOnLoad also accepts a
        /// component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Player.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public Transform transform { get; internal set; }
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Player.objects.Add(this);
        }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public static GameObject Find(string name) => Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>A RectTransform takes the place of the plain Transform.</summary>
        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            if (component is Transform t)
            {
                if (transform != null) { components.Remove(transform); t.parent = transform.parent; }
                transform = t;
            }
            components.Add(component);
            if (component is Behaviour b) Player.Wake(b);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            if (!value && was) Player.Activate(this, false);
            active = value;
            if (value && !was && activeInHierarchy) Player.Activate(this, true);
        }
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            // The options argument is ignored here. In Unity, RequireReceiver logs an error when
            // no component has the method.
            foreach (var c in components.OfType<MonoBehaviour>().ToList()) Player.Send(c, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Player.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Player.StartRoutine(this, routine);
        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Player.Any, null, Type.EmptyTypes, null).Invoke(this, null));
        public void StopAllCoroutines() => Player.StopRoutines(this);
        public void Invoke(string methodName, float time) => Player.invokes.Add((this, methodName, Time.time + time));
    }

    /// <summary>Positions and rotations are kept in world space; the parent only groups objects.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent;
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 up => rotation * Vector3.up;
        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Rect rect;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        Vector3 force;
        /// <summary>Applied over the next physics step as force divided by mass.</summary>
        public void AddForce(Vector3 force) => this.force += force;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        internal void Step(float dt)
        {
            // No gravity or drag is applied here, whereas a Unity Rigidbody uses gravity by
            // default and has an angular drag of 0.05.
            velocity += force / mass * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
            float spin = angularVelocity.magnitude;
            if (spin > 0) transform.rotation = Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Rigidbody2D : Component
    {
        public void MoveRotation(float angle) => transform.rotation = Quaternion.Euler(0, 0, angle);
    }
}
