// Stand-in for the Unity engine's audio, animation, rendering and camera components. No sound is played
// and nothing is drawn: an AudioSource is "playing" for its clip's length, an Animator keeps the state,
// triggers and parameters set on it, renderers and meshes keep their data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float endsAt = -1;
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get { return endsAt >= 0 && (loop || Time.time < endsAt); } }

        public void Play() { endsAt = clip == null ? -1 : Time.time + clip.length; }
        public void Stop() { endsAt = -1; }
    }

    public class AudioReverbFilter : Behaviour { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        string state = "";
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public float speed = 1f;

        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }

        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int i ? i : 0; }

        /// <summary>Host side: puts a behaviour on the animator's controller, as the controller asset holds it.</summary>
        public T AddBehaviour<T>() where T : StateMachineBehaviour
        {
            T b = ScriptableObject.CreateInstance<T>();
            behaviours.Add(b);
            return b;
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour { return behaviours.OfType<T>().FirstOrDefault(); }
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return behaviours.OfType<T>().ToArray(); }
    }

    public class Material : Object { }

    public sealed class Sprite : Object { }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Shelf packing: rows of textures, each rect given in the atlas's 0-1 coordinates.</summary>
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            var placed = new Rect[textures.Length];
            int x = 0, y = 0, rowHeight = 0, usedWidth = 0;
            foreach (int i in Enumerable.Range(0, textures.Length).OrderByDescending(i => textures[i].height))
            {
                Texture2D t = textures[i];
                if (x > 0 && x + t.width > maximumAtlasSize) { x = 0; y += rowHeight + padding; rowHeight = 0; }
                placed[i] = new Rect(x, y, t.width, t.height);
                x += t.width + padding;
                usedWidth = Math.Max(usedWidth, x - padding);
                rowHeight = Math.Max(rowHeight, t.height);
            }
            width = Math.Max(1, usedWidth);
            height = Math.Max(1, y + rowHeight);
            return placed.Select(r => new Rect(r.x / width, r.y / height, r.width / width, r.height / height)).ToArray();
        }
    }

    public class Mesh : Object
    {
        Vector2[] uvs = new Vector2[0];
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];
        public int subMeshCount { get { return 1; } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public int[] GetTriangles(int submesh) { return (int[])triangles.Clone(); }

        internal Mesh Copy()
        {
            return new Mesh { uv = uvs, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), triangles = GetTriangles(0) };
        }
    }

    /// <summary>The first read of mesh gives this filter its own copy of the mesh it was given.</summary>
    public class MeshFilter : Component
    {
        Mesh given, own;
        public Mesh mesh
        {
            get { if (own == null && given != null) own = given.Copy(); return own; }
            set { given = value; own = null; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public Material[] materials = new Material[0];
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public enum DepthTextureMode { None = 0, Depth = 1 }

    public class Camera : Behaviour
    {
        public float aspect = 16f / 9f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public DepthTextureMode depthTextureMode;

        public static Camera main { get { return Player.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
    }

    public class Light : Behaviour
    {
        public float spotAngle = 30f;
    }

    public class Canvas : Behaviour { }

    public class ParticleEmitter : Component { }

    public class ParticleSystem : Component
    {
        internal int cycles = 1;

        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(this); } }

        public struct TextureSheetAnimationModule
        {
            readonly ParticleSystem system;
            internal TextureSheetAnimationModule(ParticleSystem system) { this.system = system; }
            public int cycleCount { get { return system.cycles; } set { system.cycles = value; } }
        }
    }
}
