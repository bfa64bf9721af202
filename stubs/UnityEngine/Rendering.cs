// Stand-in for UnityEngine's Camera, Light, Renderer family, Material, Mesh, MeshFilter, ParticleSystem, TextMesh, MovieTexture, GUITexture, Gizmos and QualitySettings; nothing is drawn (engine stand-in, not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        // The enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        float Aspect
        {
            get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
        }

        // Camera-space offset (before rotation) of a screen point at depth 1 (perspective) or 0 (orthographic).
        Vector3 ScreenOffset(Vector3 p, out Vector3 perUnitDepth)
        {
            float nx = p.x / Screen.width * 2f - 1f;
            float ny = p.y / Screen.height * 2f - 1f;
            if (orthographic)
            {
                perUnitDepth = Vector3.forward;
                return new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, 0f);
            }
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            perUnitDepth = new Vector3(nx * tan * Aspect, ny * tan, 1f);
            return Vector3.zero;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 perDepth;
            Vector3 offset = ScreenOffset(position, out perDepth);
            return transform.position + transform.rotation * (offset + perDepth * position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 perDepth;
            Vector3 offset = ScreenOffset(position, out perDepth);
            Vector3 origin = transform.position + transform.rotation * (offset + perDepth * nearClipPlane);
            return new Ray(origin, transform.rotation * perDepth);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float sx;
            float sy;
            if (orthographic)
            {
                sx = local.x / (orthographicSize * Aspect);
                sy = local.y / orthographicSize;
            }
            else
            {
                float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                sx = local.x / (local.z * tan * Aspect);
                sy = local.y / (local.z * tan);
            }
            return new Vector3((sx + 1f) * 0.5f * Screen.width, (sy + 1f) * 0.5f * Screen.height, local.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;

        public float range { get; set; } = 10f;

        public float spotAngle { get; set; } = 30f;

        public Color color { get; set; } = Color.white;
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, Color> kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Vector2> kv in source.offsets) offsets[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Vector2> kv in source.scales) scales[kv.Key] = kv.Value;
            keywords.UnionWith(source.keywords);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : Color.white;
        }

        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }

        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                shared = new Material[] { value };
                instanced = false;
            }
        }

        // The first access gives this renderer its own copies of its materials, as in Unity.
        public Material material
        {
            get
            {
                Instance();
                return shared.Length > 0 ? shared[0] : null;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return (Material[])shared.Clone();
            }
            set
            {
                shared = (Material[])value.Clone();
                instanced = true;
            }
        }

        void Instance()
        {
            if (instanced)
            {
                return;
            }
            if (shared.Length == 0)
            {
                shared = new Material[] { new Material((Shader)null) };
            }
            for (int i = 0; i < shared.Length; i++)
            {
                if (shared[i] != null)
                {
                    shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                }
            }
            instanced = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];

        public Vector2[] uv { get; set; } = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        Mesh meshValue;

        public Mesh mesh
        {
            get
            {
                if (meshValue == null)
                {
                    meshValue = new Mesh();
                }
                return meshValue;
            }
            set { meshValue = value; }
        }
    }

    // Plays for its duration on the game clock (for ever when it loops). As with play-on-awake, it
    // starts by itself, here when it is first looked at.
    public class ParticleSystem : Component
    {
        bool started;
        float startTime;

        public float duration { get; set; } = 5f;

        public bool loop { get; set; } = true;

        public bool isStopped
        {
            get
            {
                if (!started)
                {
                    Play();
                }
                return !loop && Time.time - startTime >= duration;
            }
        }

        public void Play()
        {
            started = true;
            startTime = Time.time;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;
    }

    // Plays for its duration on the game clock.
    public class MovieTexture : Texture
    {
        bool playing;
        float startTime;

        public float duration { get; set; }

        public AudioClip audioClip { get; set; }

        public bool isPlaying
        {
            get { return playing && Time.time - startTime < duration; }
        }

        public void Play()
        {
            if (!isPlaying)
            {
                startTime = Time.time;
            }
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture { get; set; }

        public Color color { get; set; } = Color.gray;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        // Editor drawing only; the stand-in draws nothing.
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public static class QualitySettings
    {
        static int level = 0;

        public static string[] names { get; set; } = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            // applyExpensiveChanges is ignored here. Unity uses it to decide whether costly
            // changes such as anti-aliasing are applied, and this stub renders nothing that they
            // could affect.
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }
}
