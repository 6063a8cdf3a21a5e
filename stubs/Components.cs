// Stands in for the Unity engine, which can't run here: the built-in components that src/ uses
// (rendering, animation, physics, camera, gizmos), each doing the plain work its name says.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material() { }

        public Material(Material source)
        {
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public void SetTextureOffset(string texture, Vector2 offset) { offsets[texture] = offset; }
        public void SetTextureScale(string texture, Vector2 scale) { scales[texture] = scale; }

        public Vector2 GetTextureOffset(string texture)
        {
            Vector2 offset;
            return offsets.TryGetValue(texture, out offset) ? offset : Vector2.zero;
        }

        public Vector2 GetTextureScale(string texture)
        {
            Vector2 scale;
            return scales.TryGetValue(texture, out scale) ? scale : new Vector2(1, 1);
        }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0], own;

        public bool enabled = true;

        /// <summary>The first read makes this renderer's own copies of the materials it was given.</summary>
        public Material[] materials
        {
            get { return own ?? (own = shared.Select(m => new Material(m)).ToArray()); }
            set { shared = value; own = null; }
        }

        public Material material { get { return materials[0]; } }
    }

    public class Animation : Behaviour
    {
        public bool playAutomatically = true;
        public bool isPlaying { get; private set; }

        public bool Play() { return isPlaying = true; }
    }

    public class Rigidbody : Component
    {
        const float fixedStep = 0.02f;

        public float mass = 1;
        public Vector3 velocity;

        /// <summary>A force over one fixed step: velocity changes by force × step ÷ mass.</summary>
        public void AddForce(Vector3 force) { velocity = velocity + force * (fixedStep / mass); }
    }

    /// <summary>A box of size around the object's position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Physics2D
    {
        /// <summary>The first collider on an active object in the mask whose box overlaps the rectangle.</summary>
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            foreach (var g in Host.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
            {
                var box = g.GetComponent<Collider2D>();
                if (box == null) continue;
                Vector2 at = g.transform.position;
                if (Overlap(at.x, box.size.x, pointA.x, pointB.x) && Overlap(at.y, box.size.y, pointA.y, pointB.y)) return box;
            }
            return null;
        }

        static bool Overlap(float centre, float size, float a, float b)
        {
            return centre + size / 2 >= Math.Min(a, b) && centre - size / 2 <= Math.Max(a, b);
        }
    }

    /// <summary>A plain orthographic camera looking along +z: one world unit a screen pixel.</summary>
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get { return Host.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + new Vector3(position.x, position.y), Vector3.forward);
        }
    }

    public static class Gizmos
    {
        /// <summary>What was drawn in the last frame, so a run can read it.</summary>
        public static readonly List<KeyValuePair<Color, Vector3[]>> cubes = new List<KeyValuePair<Color, Vector3[]>>();

        public static Color color = new Color(1, 1, 1, 1);

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            cubes.Add(new KeyValuePair<Color, Vector3[]>(color, new[] { center, size }));
        }
    }
}
