// Stands in for the Unity engine, which can't run here: the host's part, what Unity itself does
// for a scene. It steps frames, feeds the devices' input, clicks GUI buttons and loads the scenes
// registered with it; Reset clears everything for the next test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
            public int steppedFrame;

            public bool Step()
            {
                steppedFrame = frame;
                if (!steps.MoveNext()) return false;
                var wait = steps.Current as WaitForSeconds;
                resumeAt = wait == null ? 0 : now + wait.seconds;
                return true;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> dying = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static HashSet<object> held = new HashSet<object>(), heldBefore = new HashSet<object>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static double now;
        internal static int frame;
        internal static string sceneToLoad, click;

        /// <summary>The joystick names the devices report, slot by slot; an empty name is a free slot.</summary>
        public static string[] joysticks = new string[0];
        /// <summary>The pointer's position on the screen, in pixels.</summary>
        public static Vector3 mouse;
        /// <summary>The GUI buttons drawn in the last frame.</summary>
        public static readonly List<string> labels = new List<string>();

        /// <summary>Holds or releases a key or mouse button (a KeyCode) or a named joystick button (a string).</summary>
        public static void Hold(object input, bool down)
        {
            if (down) held.Add(input); else held.Remove(input);
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>Clicks, in the next frame, the first GUI button drawn with that label.</summary>
        public static void Click(string label) { click = label; }

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        public static void Frame(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            labels.Clear();
            Gizmos.cubes.Clear();
            foreach (var script in Live(true).Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            Send("Update", true);
            foreach (var r in routines.ToList())
            {
                if (r.steppedFrame < frame && now >= r.resumeAt && routines.Contains(r) && !r.Step()) routines.Remove(r);
            }
            Send("LateUpdate", true);
            Send("OnGUI", true);
            Send("OnDrawGizmos", false);
            click = null;
            EndFrame();
            heldBefore = new HashSet<object>(held);
        }

        // Lazy: a script that an earlier one destroyed or switched off in this pass is skipped.
        static IEnumerable<MonoBehaviour> Live(bool enabledOnly)
        {
            return objects.ToList().SelectMany(g => g.Scripts())
                .Where(s => !s.dying && s.gameObject.activeInHierarchy && (s.enabled || !enabledOnly));
        }

        static void Send(string message, bool enabledOnly)
        {
            foreach (var script in Live(enabledOnly).Where(s => s.started || !enabledOnly)) script.Send(message);
        }

        static void EndFrame()
        {
            foreach (var o in dying.ToList()) Remove(o);
            dying.Clear();
            if (sceneToLoad == null) return;
            string scene = sceneToLoad;
            sceneToLoad = null;
            foreach (var g in objects.Where(g => g.transform.parent is null && !g.kept).ToList())
            {
                g.Stop();
                Remove(g);
            }
            Application.loadedLevelName = scene;
            scenes[scene]();
        }

        static void Remove(Object o)
        {
            var gameObject = o as GameObject;
            if (gameObject is null)
            {
                ((Component)o).gameObject.components.Remove((Component)o);
                o.destroyed = true;
                return;
            }
            gameObject.transform.parent = null;
            foreach (var g in gameObject.Tree().ToList())
            {
                objects.Remove(g);
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
        }

        /// <summary>Destroys everything and resets time, input and the scenes, for the next test.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) Remove(g);
            dying.Clear();
            routines.Clear();
            scenes.Clear();
            held.Clear();
            heldBefore.Clear();
            axes.Clear();
            joysticks = new string[0];
            mouse = new Vector3(0, 0);
            now = 0;
            frame = 0;
            sceneToLoad = click = null;
            Application.loadedLevelName = "";
        }
    }
}
