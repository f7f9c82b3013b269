// Stand-in for the Unity engine (not Unity): built-in components and assets. They keep the
// values the scripts give them; nothing is rendered, simulated or played aloud (a sound prints
// its clip and volume).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every clip lasts one second here; in Unity a clip's length comes from its animation data.
    /// </summary>
    public class AnimationClip : Object { public float length = 1f; }
    /// <summary>
    /// Each animator starts with a controller holding one such clip, whereas in Unity a controller
    /// and its clips come from assets and one may not be assigned at all.
    /// </summary>
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips = { new AnimationClip() }; }

    /// <summary>Records triggers, bools, floats and ints; no animation plays.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
        public float speed = 1;
        public readonly List<string> triggers = new List<string>();
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool v) => parameters[name] = v;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;
        public float drag;
        /// <summary>The sum of the forces added; nothing is simulated.</summary>
        public Vector3 AddedForce;
        public void AddForce(Vector3 f) => AddedForce += f;
        /// <summary>
        /// Torque is added straight to angularVelocity as if it were a change of velocity; Unity
        /// applies it through the physics step, scaled by the body's inertia.
        /// </summary>
        public void AddTorque(Vector3 t) => angularVelocity += t;
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { public bool convex; }
    public class CapsuleCollider : Collider { }

    public class HingeJoint : Component { public Vector3 anchor; }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public float fieldOfView = 60, orthographicSize = 5;
        public bool orthographic;
    }

    public class Texture : Object
    {
        public int width, height;
    }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active;
    }
    public enum TextureFormat { ARGB32, RGBA32, RGB24 }

    /// <summary>Pixels in memory; ReadPixels copies nothing visible (there is no renderer) and leaves them black.</summary>
    public class Texture2D : Texture
    {
        Color[] store;
        // Made on first use, so a large texture that is only packed into costs nothing.
        Color[] pixels { get => store ??= new Color[width * height]; set => store = value; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height;
        }
        /// <summary>
        /// Coordinates outside the texture index past the array here, while Unity clamps or repeats
        /// them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = new Color(0, 0, 0, 1);
        }
        /// <summary>
        /// Apply does nothing, since the pixels are only ever read from memory; in Unity it uploads
        /// the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>A PNG file of the pixels (RGBA, 8 bits, no filter, zlib-compressed).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new List<byte>();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.Add(0);
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[y * width + x];
                    raw.AddRange(new[] { B(c.r), B(c.g), B(c.b), B(c.a) });
                }
            }
            var png = new List<byte> { 137, 80, 78, 71, 13, 10, 26, 10 };
            var ihdr = new List<byte>();
            ihdr.AddRange(BE(width)); ihdr.AddRange(BE(height)); ihdr.AddRange(new byte[] { 8, 6, 0, 0, 0 });
            Chunk(png, "IHDR", ihdr.ToArray());
            var z = new System.IO.MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true))
                zs.Write(raw.ToArray(), 0, raw.Count);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte B(float f) => (byte)Mathf.Clamp(Mathf.RoundToInt(f * 255), 0, 255);
        static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static void Chunk(List<byte> png, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.AddRange(BE(data.Length)); png.AddRange(body); png.AddRange(BE((int)Crc(body)));
        }
        static uint Crc(byte[] data)
        {
            uint c = 0xffffffff;
            foreach (var b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }

        /// <summary>
        /// Packs the textures in rows (tallest first) with padding, growing the atlas to a power of
        /// two no larger than maximumAtlasSize, scaling all down when they do not fit; copies their
        /// pixels in and returns each one's rect in 0..1 atlas coordinates.
        /// </summary>
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            var order = Enumerable.Range(0, textures.Length).OrderByDescending(i => textures[i].height).ToArray();
            for (float scale = 1; ; scale /= 2)
                for (int size = 1; size <= maximumAtlasSize; size *= 2)
                {
                    var place = new (int x, int y, int w, int h)[textures.Length];
                    int x = 0, y = 0, row = 0; bool fits = true;
                    foreach (var i in order)
                    {
                        int w = Math.Max(1, (int)(textures[i].width * scale)), h = Math.Max(1, (int)(textures[i].height * scale));
                        if (x + w > size) { x = 0; y += row + padding; row = 0; }
                        if (w > size || y + h > size) { fits = false; break; }
                        place[i] = (x, y, w, h);
                        x += w + padding; row = Math.Max(row, h);
                    }
                    if (!fits) continue;
                    width = height = size;
                    pixels = new Color[size * size];
                    var rects = new Rect[textures.Length];
                    for (int i = 0; i < textures.Length; i++)
                    {
                        var p = place[i]; var t = textures[i];
                        for (int py = 0; py < p.h; py++)
                            for (int px = 0; px < p.w; px++)
                                pixels[(p.y + py) * size + p.x + px] = t.GetPixel(px * t.width / p.w, py * t.height / p.h);
                        rects[i] = new Rect((float)p.x / size, (float)p.y / size, (float)p.w / size, (float)p.h / size);
                    }
                    return rects;
                }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, name = "sprite" };
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
    }
    public class Material : Object { }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Reading mesh gives the shared mesh itself here; in Unity it makes and returns a copy for
        /// this object on first access.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        /// <summary>
        /// Reading materials gives the shared array itself here, while Unity returns copies of the
        /// materials that belong to this renderer only.
        /// </summary>
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        public Material sharedMaterial { get => sharedMaterials.FirstOrDefault(); set => sharedMaterials = new[] { value }; }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }
    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
    }

    /// <summary>Keeps its emission rate; no particle is drawn.</summary>
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
        public class EmissionModule { public MinMaxCurve rateOverTime = 10; }
        public EmissionModule emission { get; private set; } = new EmissionModule();
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        /// <summary>Prints the clip and the volume heard, which AudioListener.volume scales.</summary>
        public void PlayOneShot(AudioClip c, float volumeScale) =>
            Engine.Print($"sound: {(c == null ? "none" : c.name)} at {volumeScale * volume * AudioListener.volume:0.##}");
    }
    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }
}
