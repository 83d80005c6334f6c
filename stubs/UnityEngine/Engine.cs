// Stand-in for Unity's engine: the frame loop, time, touches, logging, resources, the data folder and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>For the host: the frame loop, and the messages that Unity sends to scripts by name.</summary>
    public static class Engine
    {
        /// <summary>One frame: Start for each enabled MonoBehaviour on an active object that has not started, then
        /// the host's contacts where Unity's physics step sends them, then Update for each started one. A component
        /// made during the frame starts in the next.</summary>
        public static void RunFrame(Action contacts = null)
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (var root in SceneManager.roots.ToArray())
                behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
            foreach (var behaviour in behaviours)
            {
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            contacts?.Invoke();
            foreach (var behaviour in behaviours)
                if (behaviour.started && Live(behaviour))
                    Send(behaviour, "Update");
            Input.SetTouches();
        }

        static bool Live(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        /// <summary>Calls a MonoBehaviour's method of that name, private too; an exception that it throws is logged
        /// and the game goes on, as in Unity.</summary>
        internal static void Send(Component target, string message, object argument = null)
        {
            if (!(target is MonoBehaviour))
                return;
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public static class Time
    {
        const float frameStep = 1f / 60;
        public static float timeScale { get; set; } = 1;
        public static float deltaTime => frameStep * timeScale;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        public static bool multiTouchEnabled { get; set; }
        public static bool simulateMouseWithTouches { get; set; }
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) =>
            index >= 0 && index < touches.Length ? touches[index] : throw new ArgumentException("Index out of bounds.");

        /// <summary>For the host: the touches of the next frame.</summary>
        public static void SetTouches(params Touch[] frameTouches) => touches = frameTouches;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;

        /// <summary>For the host: registers a prefab under its path. It leaves the scene, so it is never started,
        /// updated or found.</summary>
        public static void Add(string path, GameObject prefab)
        {
            SceneManager.roots.Remove(prefab);
            assets[path] = prefab;
        }
    }

    public static class Application
    {
        /// <summary>The folder that the setting UNITY_PERSISTENT_DATA_PATH names, else the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(folder) ? Directory.GetCurrentDirectory() : folder;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>For the host: the code that builds the scene of that name.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Removes every object of the current scene and builds the named one; static fields are kept.</summary>
        public static void LoadScene(string name)
        {
            roots.Clear();
            scenes[name]();
        }
    }
}
