// A plain stand-in for the Unity engine's scene manager, which here also holds the live scene and runs its frames for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> removed = new List<GameObject>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static Scene active;
        static string loading;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name)
        {
            loading = name;
        }

        public static void Add(GameObject obj)
        {
            objects.Add(obj);
            foreach (var child in obj.transform.children)
                Add(child.gameObject);
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var behaviour in behaviours.Where(started.Add))
                Call(behaviour, "Start");
            foreach (var behaviour in behaviours)
                Call(behaviour, "Update");
            foreach (var obj in removed)
                Remove(obj);
            removed.Clear();
            Input.EndFrame();
            Time.time += deltaTime;
            if (loading != null)
            {
                objects.Clear();
                started.Clear();
                active.name = loading;
                loading = null;
                builders[active.name]();
            }
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            // Only Start and Update are called, by name; an IEnumerator Start is invoked but its
            // body never runs, whereas Unity runs it as a coroutine, and Awake or LateUpdate are
            // never called here.
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }

        static void Remove(GameObject obj)
        {
            objects.Remove(obj);
            foreach (var child in obj.transform.children)
                Remove(child.gameObject);
        }
    }
}
