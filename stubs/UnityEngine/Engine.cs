// Stand-in for the Unity engine: objects, components and the frame loop that calls the scripts'
// Awake, Start and Update, with only what the scripts in src/ and the start in example/ use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The scene's objects and the player loop. Awake runs when a script is added to an active object
    /// or its object turns active; Start runs once before its first Update; destroyed objects leave
    /// the scene at the end of the frame.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        static List<GameObject> destroyed = new List<GameObject>();
        static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            List<MonoBehaviour> scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts)
            {
                if (started.Add(script))
                    Call(script, "Start");
            }
            foreach (MonoBehaviour script in scripts)
            {
                Call(script, "Update");
            }
            foreach (GameObject obj in destroyed)
            {
                obj.transform.parent = null;
                Forget(obj);
            }
            destroyed.Clear();
            Input.keysDown.Clear();
            Input.keysUp.Clear();
        }

        internal static void Awake(GameObject obj)
        {
            if (!obj.activeInHierarchy)
                return;
            foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().ToList())
            {
                if (awoken.Add(script))
                    Call(script, "Awake");
            }
        }

        internal static void Destroy(GameObject obj)
        {
            destroyed.Add(obj);
        }

        static void Forget(GameObject obj)
        {
            objects.Remove(obj);
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Forget(obj.transform.GetChild(i).gameObject);
            }
        }

        static void Call(MonoBehaviour script, string name)
        {
            MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object with its components and children and puts the copy last under parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // The clone keeps the original's name in this stub, while Unity adds (Clone) to the
            // name.
            GameObject clone = new GameObject(original.name);
            clone.activeSelf = original.activeSelf;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                // Components are added without Engine.Awake, so a clone's scripts get no Awake in
                // this stub, unlike Unity, which calls Awake on an active instantiated object.
                // Their Start still comes in the next frame.
                clone.components.Add(copy);
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                Instantiate(original.transform.GetChild(i).gameObject, clone.transform);
            }
            clone.transform.parent = parent;
            return clone;
        }

        public static void Destroy(GameObject obj)
        {
            Engine.Destroy(obj);
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Awake(this);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive objects are searched too in this stub, while Unity's GetComponentInChildren by
        /// default returns only components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Camera : Component
    {
        public Color backgroundColor;
    }
}
