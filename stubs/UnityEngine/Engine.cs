// Stand-in for the Unity engine (not the game's code): the host loop that Unity's player would
// run. A host (the example, a test) builds a scene's objects in code, stores prefabs, and calls
// Step() to run frames: Awake, Start, FixedUpdate, physics and trigger messages, Update, OnGUI,
// then the frame's destroys. Messages are found by name on private methods, as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of game time one frame runs at a time scale of 1.</summary>
        public const float FixedStep = 0.02f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Exceptions thrown by scripts; like Unity, the loop logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Raised by Clear, so that the other stand-ins drop their state too.</summary>
        public static event Action Cleared;

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
                roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        /// <summary>Every object of the scene, active or not, parents before children.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            return roots.ToList().SelectMany(go => go.Hierarchy()).Where(go => !go.destroyed);
        }

        /// <summary>Takes the object out of the scene into the prefab store (Unity's Resources),
        /// under its name.</summary>
        public static GameObject AddPrefab(GameObject go)
        {
            RemoveRoot(go);
            foreach (GameObject part in go.Hierarchy())
                part.asset = true;
            prefabs[go.name] = go;
            return go;
        }

        public static GameObject GetPrefab(string name)
        {
            GameObject prefab;
            prefabs.TryGetValue(name, out prefab);
            return prefab;
        }

        /// <summary>Destroys the scene and the prefab store and resets time, input and the other
        /// stand-ins; PlayerPrefs stay, as on a device.</summary>
        public static void Clear()
        {
            foreach (GameObject go in SceneObjects().ToList())
                go.destroyed = true;
            roots.Clear();
            prefabs.Clear();
            destroys.Clear();
            Exceptions.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Input.Reset();
            GUILayout.Reset();
            Physics.Reset();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            if (Cleared != null)
                Cleared();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                Step();
        }

        /// <summary>Runs frames until the condition holds, at most maxFrames; returns whether it
        /// held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return true;
                Step();
            }
            return condition();
        }

        /// <summary>While a frame runs, a component that a script adds wakes at once; one that the
        /// host adds while building the scene wakes when the next frame starts, so that a prefab
        /// built in the scene and stored before then is never woken.</summary>
        internal static bool InFrame;

        public static void Step()
        {
            InFrame = true;
            try
            {
                RunFrame();
            }
            finally
            {
                InFrame = false;
            }
        }

        static void RunFrame()
        {
            Time.deltaTime = FixedStep * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Component> frame = ActiveComponents().ToList();
            foreach (Component component in frame)
                AwakeOnce(component);
            foreach (Behaviour behaviour in frame.OfType<Behaviour>())
            {
                if (Alive(behaviour) && behaviour.isActiveAndEnabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            if (Time.timeScale > 0f)
            {
                Broadcast(frame, "FixedUpdate");
                Physics.Simulate();
            }
            Broadcast(frame, "Update");
            Broadcast(frame, "LateUpdate");
            GUILayout.BeginFrame();
            Broadcast(frame, "OnGUI");
            GUILayout.EndFrame();
            RunDestroys();
            Input.EndFrame();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.EndFrame();
        }

        static IEnumerable<Component> ActiveComponents()
        {
            return SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.ToList());
        }

        static bool Alive(Component component)
        {
            return !component.destroyed && component.go.InScene;
        }

        static void Broadcast(List<Component> frame, string message)
        {
            foreach (Behaviour behaviour in frame.OfType<Behaviour>())
            {
                if (Alive(behaviour) && behaviour.isActiveAndEnabled && behaviour.started)
                    Call(behaviour, message);
            }
        }

        /// <summary>Sends a message to every script of the active scene objects, as Photon sends
        /// its callbacks.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (Component component in ActiveComponents().ToList())
                if (Alive(component))
                    Call(component, message, args);
        }

        /// <summary>Runs Awake on the components of the object's hierarchy that are active in the
        /// scene and have not had it.</summary>
        public static void Awaken(GameObject go)
        {
            if (!go.InScene)
                return;
            foreach (GameObject part in go.Hierarchy().Where(p => p.activeInHierarchy).ToList())
                foreach (Component component in part.components.ToList())
                    AwakeOnce(component);
        }

        static void AwakeOnce(Component component)
        {
            if (component.awoken || !Alive(component) || !component.go.activeInHierarchy)
                return;
            component.awoken = true;
            Call(component, "Awake");
        }

        /// <summary>Calls the named method (of any access) of the component's type or its bases,
        /// when it takes these arguments; exceptions are logged and kept, as Unity's player
        /// does.</summary>
        public static bool Call(Component target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message, args.Length);
            if (method == null)
                return false;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Console.Error.WriteLine(target.GetType().Name + "." + message + ": " + e.InnerException);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            methods[key] = found;
            return found;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null))
                destroys.Add(new KeyValuePair<Object, float>(obj, delay));
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = destroys.ToList();
            destroys.Clear();
            foreach (KeyValuePair<Object, float> entry in due)
            {
                if (entry.Value > 0f)
                    destroys.Add(new KeyValuePair<Object, float>(entry.Key, entry.Value - Time.deltaTime));
                else
                    DestroyNow(entry.Key);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (component is Transform)
                return;
            if (component != null)
            {
                component.go.components.Remove(component);
                component.destroyed = true;
                return;
            }
            Transform parent = go.transform.parent;
            if (parent)
                parent.children.Remove(go.transform);
            RemoveRoot(go);
            foreach (GameObject part in go.Hierarchy().ToList())
            {
                part.destroyed = true;
                foreach (Component c in part.components)
                    c.destroyed = true;
            }
        }

        /// <summary>Copies the hierarchy into the scene without waking it: a new instance of each
        /// component (so private fields get their initialisers), its public and [SerializeField]
        /// fields copied, arrays and lists copied, and references into the copied hierarchy
        /// pointed at the copies. Awaken runs its Awake messages.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component)
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            AddRoot(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, true, original.transform is RectTransform);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.activeField = original.activeField;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.go = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform);
            }
            foreach (GameObject part in copy.Hierarchy())
                part.asset = false;
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (field.IsPublic && !field.IsNotSerialized) || field.IsDefined(typeof(SerializeField), false);
                    if (serialized && !field.IsInitOnly)
                        field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Object copy;
            if (!ReferenceEquals(obj, null))
                return map.TryGetValue(obj, out copy) ? copy : obj;
            Array array = value as Array;
            if (array != null)
            {
                Array arrayCopy = (Array)array.Clone();
                for (int i = 0; i < arrayCopy.Length; i++)
                    arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
                return arrayCopy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                    listCopy.Add(Remap(item, map));
                return listCopy;
            }
            return value;
        }
    }

    public static class Time
    {
        /// <summary>Engine.FixedStep times timeScale, for the frame being run.</summary>
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1f;
    }
}
