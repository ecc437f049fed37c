// Stand-in of Unity's rendering, sound and animation components: they hold the values set on them (an Animator also
// calls the event a scene gives a trigger's clip); nothing is drawn or heard. Texture2D keeps its pixels and reads and
// writes PNG through BigGustave.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string n, float v) => floats[n] = v;
        public float GetFloat(string n) => floats.TryGetValue(n, out var v) ? v : 0;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        Mesh instance;
        /// Like Unity, reading mesh hands out this filter's own copy, named "<mesh name> Instance"
        /// (a new empty mesh where none is set).
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = instance = new Mesh { name = "" };
                else if (sharedMesh != instance) sharedMesh = instance = new Mesh { name = sharedMesh.name + " Instance", bounds = sharedMesh.bounds };
                return instance;
            }
            set => sharedMesh = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer
    {
        /// <summary>
        /// Rotation is ignored here, unlike Unity, whose world bounds enclose the rotated mesh.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                var m = GetComponent<MeshFilter>()?.sharedMesh;
                var b = m == null ? new Bounds(Vector3.zero, Vector3.zero) : m.bounds;
                var s = transform.lossyScale;
                var sz = Vector3.Scale(s, b.size);
                return new Bounds(transform.position + Vector3.Scale(s, b.center), new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
            }
        }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float far = 1000;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public static Camera main => Engine.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static Color fogColor, ambientLight;
        public static float fogStartDistance, fogEndDistance;
        internal static void Reset() { fogColor = new Color(0.5f, 0.5f, 0.5f); ambientLight = Color.black; fogStartDistance = 0; fogEndDistance = 300; }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, (string method, float delay)> events = new Dictionary<string, (string, float)>();

        /// The host gives a trigger's clip an animation event: its method is called on this object's behaviours after the delay.
        public void AddEvent(string trigger, string method, float delay) => events[trigger] = (method, delay);

        public void SetTrigger(string n)
        {
            triggers.Add(n);
            if (events.TryGetValue(n, out var e))
                Engine.Delay(e.delay, () => { if (this && isActiveAndEnabled) foreach (var m in GetComponents<MonoBehaviour>()) Engine.Call(m, e.method); });
        }
        public void SetFloat(string n, float v) => parameters[n] = v;
        public void SetBool(string n, bool v) => parameters[n] = v;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool isPlaying;
        public int plays;
        public void Play() { isPlaying = true; plays++; }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c, float volumeScale = 1) => plays++;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public bool enableEmission = true;
        public MinMaxCurve rateOverTime = new MinMaxCurve { constantMax = 10 };
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public EmissionModule emission => new EmissionModule { ps = this };

        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve rate { get => ps.rateOverTime; set => ps.rateOverTime = value; }
        }

        public struct MinMaxCurve
        {
            public float constantMax;
        }
    }

    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] c) => pixels = (Color[])c.Clone();
        /// <summary>
        /// Unlike Unity, which clamps or repeats outside coordinates by wrap mode, this indexes
        /// directly, so an out-of-range x reads a neighbouring row and other overruns throw.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>
        /// Does nothing here, while Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }

        static byte B(float f) => (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255);

        public byte[] EncodeToPNG()
        {
            var png = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var c = GetPixel(x, y);
                    png.SetPixel(new Pixel(B(c.r), B(c.g), B(c.b), B(c.a), false), x, height - 1 - y);
                }
            using var ms = new MemoryStream();
            png.Save(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Reads PNG only, while Unity also accepts JPG, and never returns false, while Unity
        /// returns false for data it cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            var png = Png.Open(data);
            width = png.Width;
            height = png.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// The rect, pivot and pixels per unit are ignored here; only the texture and its name are
        /// kept.
        /// </summary>
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = t, name = t.name };
    }
}
