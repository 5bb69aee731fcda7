// Stand-in for the Unity engine (which cannot run here): objects, components and behaviours with
// Unity's rules kept small. Only the members the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>False for null and for an object that has been destroyed.</summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        /// <summary>Takes effect at the end of the frame, t seconds (scaled) from now.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Host.ScheduleDestroy(obj, t);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Copy(original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Copy(original);
            Transform t = copy is GameObject go ? go.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Clones the GameObject tree with its components, points references inside the copy at the
        /// copy, then activates it as Unity does.
        /// </summary>
        static T Copy<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (Object copied in map.Values)
            {
                if (copied is Component c && !(c is Transform))
                {
                    Remap(c, map);
                }
            }
            if (root.activeInHierarchy)
            {
                Host.SetActivity(root, true);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.position = source.transform.position;
            go.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                // All fields are copied, private and unserialized ones too, unlike Unity, which
                // copies only serialized fields and leaves the others at their initial values.
                var clone = (Component)c.MemberwiseClone();
                clone.owner = go;
                clone.awoken = clone.onEnabled = clone.started = false;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(go.transform);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    // Only single fields and arrays are remapped here, so a List of objects still
                    // points into the original, unlike Unity, which also remaps references inside
                    // serialized lists.
                    if (typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        Object value = (Object)f.GetValue(c);
                        if (value != null && map.TryGetValue(value, out Object mapped)) f.SetValue(c, mapped);
                    }
                    else if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()) && f.GetValue(c) != null)
                    {
                        var array = (Array)((Array)f.GetValue(c)).Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            Object value = (Object)array.GetValue(i);
                            if (value != null && map.TryGetValue(value, out Object mapped)) array.SetValue(mapped, i);
                        }
                        f.SetValue(c, array);
                    }
                }
            }
        }

        /// <summary>
        /// Gives the name alone, unlike Unity, which adds the object's type in parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; }
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            transform.owner = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Calls OnEnable/OnDisable on every change of activity, down through active children.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy && !Host.loading)
            {
                Host.SetActivity(this, activeInHierarchy);
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T));
            c.owner = this;
            components.Add(c);
            if (activeInHierarchy && !Host.loading)
            {
                Host.Activate(c);
            }
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag used by no object gives an empty array in this stub, unlike Unity, which
            // throws when the tag is not defined.
            return Host.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>Calls the named method on each behaviour of this active object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour mb && !c.destroyed)
                    {
                        received |= Host.Call(mb, methodName, value, true);
                    }
                }
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name + "!");
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, onEnabled, started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public bool CompareTag(string value)
        {
            return owner.tag == value;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && owner.activeInHierarchy && !Host.loading)
                {
                    if (value) Host.Activate(mb);
                    else Host.Deactivate(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return Host.StartRoutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var routine = (System.Collections.IEnumerator)Host.Method(GetType(), methodName, 0).Invoke(this, null);
            return Host.StartRoutine(this, routine, methodName);
        }

        public void StopCoroutine(System.Collections.IEnumerator routine)
        {
            Host.StopRoutines(r => r.enumerator == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Host.StopRoutines(r => r.handle == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Host.StopRoutines(r => r.owner == this && r.method == methodName);
        }

        public void StopAllCoroutines()
        {
            Host.StopRoutines(r => r.owner == this);
        }

        public void Invoke(string methodName, float time)
        {
            Host.ScheduleInvoke(this, methodName, time);
        }
    }
}
