// Stand-in for the Unity engine's rendering, sound and screen, kept plain: materials and meshes
// hold values (per-renderer and per-filter copies), art and sound are named blanks, the screen is fixed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Named placeholder for a picture.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>Named placeholder for a sound.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>A camera (no drawing here).</summary>
    public class Camera : Behaviour
    {
    }

    /// <summary>Shader values: floats, colours and the main texture offset.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        /// <summary>Makes a blank material.</summary>
        public Material()
        {
        }

        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            m_floats = new Dictionary<string, float>(source.m_floats);
            m_colors = new Dictionary<string, Color>(source.m_colors);
            mainTextureOffset = source.mainTextureOffset;
        }

        /// <summary>Offset of the main texture.</summary>
        public Vector2 mainTextureOffset { get; set; }

        /// <summary>Sets a float property.</summary>
        public void SetFloat(string property, float value) => m_floats[property] = value;

        /// <summary>Sets a colour property.</summary>
        public void SetColor(string property, Color value) => m_colors[property] = value;

        /// <summary>A colour property, clear black when unset.</summary>
        public Color GetColor(string property) => m_colors.TryGetValue(property, out Color value) ? value : new Color();
    }

    /// <summary>Draws an object with materials.</summary>
    public class Renderer : Component
    {
        private static readonly Material m_defaultMaterial = new Material { name = "Default-Material" };
        private Material[] m_shared = { m_defaultMaterial };
        [NonSerialized] private Material[] m_instances;

        /// <summary>This renderer's own copy of its first material (copied on first access).</summary>
        public Material material
        {
            get => materials[0];
            set => materials = new[] { value };
        }

        /// <summary>This renderer's own copies of its materials (copied on first access).</summary>
        public Material[] materials
        {
            get
            {
                m_instances ??= Array.ConvertAll(m_shared, m => new Material(m));
                return (Material[])m_instances.Clone();
            }
            set
            {
                m_shared = (Material[])value.Clone();
                m_instances = null;
            }
        }
    }

    /// <summary>A renderer for skinned meshes.</summary>
    public class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>Mesh data: texture coordinates.</summary>
    public class Mesh : Object
    {
        private Vector2[] m_uv = new Vector2[0];

        /// <summary>Makes an empty mesh.</summary>
        public Mesh()
        {
        }

        internal Mesh(Mesh source)
        {
            name = source.name + " Instance";
            m_uv = source.uv;
        }

        /// <summary>Texture coordinates (a copy; set to change).</summary>
        public Vector2[] uv
        {
            get => (Vector2[])m_uv.Clone();
            set => m_uv = (Vector2[])(value ?? new Vector2[0]).Clone();
        }
    }

    /// <summary>Holds the mesh an object draws.</summary>
    public class MeshFilter : Component
    {
        private static readonly Mesh m_defaultMesh = new Mesh
        {
            name = "Quad",
            uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) },
        };

        private Mesh m_shared = m_defaultMesh;
        [NonSerialized] private Mesh m_instance;

        /// <summary>This filter's own copy of its mesh (copied on first access).</summary>
        public Mesh mesh
        {
            get => m_instance ??= new Mesh(m_shared);
            set
            {
                m_shared = value;
                m_instance = null;
            }
        }
    }

    /// <summary>Plays clips (silently here).</summary>
    public class AudioSource : Behaviour
    {
        private float m_volume = 1f;
        [NonSerialized] private bool m_playing;

        /// <summary>The clip Play plays.</summary>
        public AudioClip clip { get; set; }

        /// <summary>Volume, clamped to 0..1.</summary>
        public float volume
        {
            get => m_volume;
            set => m_volume = Mathf.Clamp01(value);
        }

        /// <summary>Pitch.</summary>
        public float pitch { get; set; } = 1f;

        /// <summary>Whether Play loops.</summary>
        public bool loop { get; set; }

        /// <summary>True from Play until Stop.</summary>
        public bool isPlaying => m_playing;

        /// <summary>Starts the clip.</summary>
        public void Play() => m_playing = true;

        /// <summary>Plays a clip once over whatever plays.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        /// <summary>Stops the clip.</summary>
        public void Stop() => m_playing = false;
    }

    /// <summary>Editor drawing helpers (no-ops).</summary>
    public static class Gizmos
    {
        /// <summary>Drawing colour.</summary>
        public static Color color { get; set; }

        /// <summary>Draws nothing.</summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    /// <summary>A screen size.</summary>
    public struct Resolution
    {
        /// <summary>Width in pixels.</summary>
        public int width { get; internal set; }
    }

    /// <summary>A fixed 1920x1080 screen.</summary>
    public static class Screen
    {
        /// <summary>1920.</summary>
        public static int width => 1920;

        /// <summary>1080.</summary>
        public static int height => 1080;

        /// <summary>The whole screen.</summary>
        public static Rect safeArea => new Rect(0f, 0f, width, height);

        /// <summary>The screen's resolution.</summary>
        public static Resolution currentResolution => new Resolution { width = width };
    }
}
