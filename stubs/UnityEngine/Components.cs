// Stand-in for the engine's built-in components and assets: renderers, materials, text, camera,
// audio (printed), particles and animation (timed), light, mesh and the old GUI. Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }
    public class Shader : Object { }
    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        public Material sharedMaterial { get { return shared ?? (shared = new Material()); } set { shared = value; } }
        /// <summary>
        /// Reading material here returns the shared material itself, so a change reaches every
        /// renderer that shares it; Unity's getter first gives this renderer its own copy.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { shared = value; } }

        /// <summary>The sprite's size, or 1 x 1, times the scale, around the object's position.</summary>
        public Bounds bounds
        {
            get
            {
                tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
                Vector3 size = sprite != null ? Vector3.Scale(sprite.size, sprite.scale) : new Vector3(1, 1, 0);
                Vector3 s = transform.lossyScale;
                // Rotation is not applied here, so a turned sprite keeps its unturned box; Unity's
                // bounds enclose the rotated mesh.
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }

        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
                Bounds b = bounds, v = cam.view;
                // Only overlap with the main camera's x/y view counts, with no depth test and no
                // other camera, whereas Unity counts an object seen by any camera, the scene view
                // included.
                return b.min.x <= v.max.x && b.max.x >= v.min.x && b.min.y <= v.max.y && b.max.y >= v.min.y;
            }
        }
    }
    public class MeshRenderer : Renderer { }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>An orthographic camera looking along +z.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 1;

        public static Camera main
        {
            get
            {
                GameObject go = Engine.SceneObjects().FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy && g.camera != null && g.camera.enabled);
                return go == null ? null : go.camera;
            }
        }
        public static Camera mainCamera { get { return main; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        float aspect { get { return (float)Screen.width / Screen.height; } }

        internal Bounds view
        {
            get
            {
                Vector3 p = transform.position;
                return new Bounds(new Vector3(p.x, p.y, 0), new Vector3(2 * orthographicSize * aspect, 2 * orthographicSize, float.MaxValue));
            }
        }

        /// <summary>
        /// Both conversions here ignore the camera's rotation and assume an unturned view along +z;
        /// Unity applies the camera's rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (point.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                p.y + (point.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z + point.z);
        }
        public Ray ScreenPointToRay(Vector3 point) { return new Ray(ScreenToWorldPoint(new Vector3(point.x, point.y, 0)), new Vector3(0, 0, 1)); }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>The speaker: playing prints the clip's name and volume.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public void Play()
        {
            Console.WriteLine("[speaker] " + (clip == null ? "(no clip)" : clip.name) + " volume " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        public void Stop() { }
    }

    /// <summary>Plays for its duration of scaled time, or until stopped.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool enableEmission = true;
        public float startRotation;
        float stopTime = float.MinValue;
        /// <summary>
        /// Every system here stops once duration has passed, like a Unity system with looping off,
        /// and emission settings have no effect on it.
        /// </summary>
        public bool isPlaying { get { return Time.time < stopTime; } }
        public void Play() { stopTime = Time.time + duration; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { stopTime = float.MinValue; }
    }

    public class Animation : Behaviour
    {
        public void Play() { }
        public void Stop() { }
    }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public LightType type;
        public float range, intensity;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Color[] colors;
        public Vector2[] uv;
        public int[] triangles;
        public void Clear() { vertices = null; colors = null; uv = null; triangles = null; }
    }
    public class MeshFilter : Component
    {
        Mesh meshValue;
        public Mesh mesh { get { return meshValue ?? (meshValue = new Mesh()); } set { meshValue = value; } }
    }

    public class GUIStyle { }
    public class GUISkin { public GUIStyle box = new GUIStyle(); }
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static void Box(Rect position, Texture image) { }
    }
    public class GUIElement : Behaviour
    {
        public Rect GetScreenRect() { return new Rect(); }
    }
}
