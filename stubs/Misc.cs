// Stands in for the Unity engine, which can't run here: time, logging, scene loading, GUI
// buttons, text assets, coroutine waits and events.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Host.now; } }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogErrorFormat(string format, params object[] args) { Console.Error.WriteLine(format, args); }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Here this is the program's base directory; Unity gives the game's data folder.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory; } }

        /// <summary>Takes effect at the end of the frame; an unknown scene logs an error and loads nothing.</summary>
        public static void LoadLevel(string name)
        {
            if (Host.scenes.ContainsKey(name)) Host.sceneToLoad = name;
            else Debug.LogErrorFormat("Scene '{0}' couldn't be loaded: it is not registered", name);
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text)
        {
            Host.labels.Add(text);
            if (text != Host.click) return false;
            Host.click = null;
            return true;
        }
    }

    public class TextAsset : Object
    {
        readonly string text;

        public TextAsset(string text) { this.text = text; }

        /// <summary>
        /// Here this is the UTF-8 encoding of the text; Unity gives the asset file's raw bytes.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call) { listeners.Add(call); }
        public void RemoveListener(Action<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0) { foreach (var call in listeners.ToArray()) call(arg0); }
    }

    public class UnityEvent<T0, T1>
    {
        readonly List<Action<T0, T1>> listeners = new List<Action<T0, T1>>();

        public void AddListener(Action<T0, T1> call) { listeners.Add(call); }
        public void RemoveListener(Action<T0, T1> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var call in listeners.ToArray()) call(arg0, arg1); }
    }
}
