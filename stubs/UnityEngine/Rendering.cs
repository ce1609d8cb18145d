// Stand-in for the Unity engine's rendering, sound, animation and physics components
// (UnityEngine). They are records, not output: nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored and nothing is stored here. In Unity they set the new
        /// texture's size, which can then be read back through width and height.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object { }

    public class Gradient { }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            foreach (var t in source.textures) textures[t.Key] = t.Value;
        }

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
    }

    /// <summary>Reading material or materials gives the renderer its own copies first, as in the engine.</summary>
    public class Renderer : Behaviour
    {
        Material[] shared = new Material[0];
        internal bool own;

        public Material[] sharedMaterials { get => shared; set { shared = value; own = false; } }
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set => sharedMaterials = new[] { value }; }

        public Material[] materials
        {
            get
            {
                if (!own) shared = Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                own = true;
                return shared;
            }
            set => sharedMaterials = value;
        }

        public Material material { get => materials.Length > 0 ? materials[0] : null; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                // Only the object's tag and activeInHierarchy are checked here. Unity's
                // Camera.main also requires the Camera component itself to be enabled, so this
                // returns a disabled camera where Unity would skip it.
                foreach (var go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public int playCount;
        public void Play() => playCount++;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger, state;
        public void SetTrigger(string name) => lastTrigger = name;
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// The layer and normalizedTime are ignored here. In Unity, layer picks the layer and
        /// normalizedTime sets where in the state playback starts.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public float startSize, rateOverTime, rateOverDistance;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public MainModule main => new MainModule { system = this };
        public EmissionModule emission => new EmissionModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public float startSize { get => system.startSize; set => system.startSize = value; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value; }
            public float rateOverDistance { get => system.rateOverDistance; set => system.rateOverDistance = value; }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class Collider : Behaviour { }

    public class SphereCollider : Collider { }

    public class BoxCollider : Collider { }

    public class Collider2D : Behaviour { }

    /// <summary>A contact with another object, as the host reports it.</summary>
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }
}
