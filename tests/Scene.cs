using System;
using System.IO;
using Steam;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts on an empty engine stand-in, whose state is static.</summary>
    public abstract class Scene
    {
        public static readonly string Layout = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Quantized/Controllers/Devices/Xml/devices.xml"));

        protected Scene()
        {
            Host.Reset();
            SteamStats.achievements.Clear();
            SteamStats.stored.Clear();
        }

        /// <summary>Adds T on a new object, its fields set as the inspector would before Awake.</summary>
        public static T Place<T>(Action<T> wire = null, string name = "object") where T : Component, new()
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            var component = gameObject.AddComponent<T>();
            if (wire != null) wire(component);
            gameObject.SetActive(true);
            return component;
        }

        public static void Frames(int count, float deltaTime = 0.1f)
        {
            for (int i = 0; i < count; i++) Host.Frame(deltaTime);
        }
    }
}
