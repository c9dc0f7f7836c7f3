// Stand-in for the engine's camera, rendering, audio, screen, time and level kinds, plainly: they
// hold what the scripts set, and the text screen of Engine.cs prints it.
using System;

namespace UnityEngine
{
    /// <summary>Orthographic.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize / (Screen.height / 2f);
            return transform.position + transform.rotation * new Vector3(
                (position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }

        internal bool Sees(Vector3 point) =>
            Math.Abs(point.x - transform.position.x) <= orthographicSize * Screen.width / Screen.height
            && Math.Abs(point.z - transform.position.z) <= orthographicSize;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool own;
        internal bool seen;

        /// <summary>Reading the material gives this renderer its own copy, as setting one does.</summary>
        public Material material
        {
            get
            {
                if (!own && shared != null) shared = (Material)shared.Copy();
                own = true;
                return shared;
            }
            set { shared = value; own = true; }
        }

        internal Material sharedMaterial => shared;

        internal override void Cloned()
        {
            own = false;
            seen = false;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(string name) => this.name = name;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { ARGB32 }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public TextureFormat format;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        /// <summary>Coordinates outside the texture are clamped to its edge.</summary>
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) => this.text = text;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;

        /// <summary>Each play prints a line.</summary>
        public void Play() => PlayClipAtPoint(clip, transform.position);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("play " + clip?.name);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1024 by 768 pixels, while Unity reports the real size of the game
        /// view.
        /// </summary>
        public static int width => 1024;
        public static int height => 768;
        public static bool showCursor { get; set; } = true;
    }

    public static class Time
    {
        /// <summary>
        /// Each frame lasts 0.02 s and timeScale stays 1 with no setter; in Unity deltaTime follows
        /// the real frame time and timeScale can be set.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float unscaledDeltaTime => 0.02f;
        public static float time => (float)(Engine.frame * 0.02);
        public static float timeScale => 1;
    }

    public static class Application
    {
        /// <summary>Done at the end of the frame: the scene is cleared and the level's builder runs again.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
    }

    public class GUISkin : Object { }
}
