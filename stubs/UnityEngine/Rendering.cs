// Stand-in for the Unity engine (no engine; nothing is drawn): rendering, audio, physics and animation
// components that only keep their state (a camera still maps screen points to world points for real).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public Vector2 texelSize { get { return new Vector2(width == 0 ? 0f : 1f / width, height == 0 ? 0f : 1f / height); } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Reads the size from PNG or JPEG data; no pixels are kept.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 0x50)
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                return true;
            }
            for (int i = 2; i + 9 < data.Length && data[0] == 0xFF && data[1] == 0xD8;)
            {
                if (data[i] != 0xFF) return false;
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xC3) { height = data[i + 5] << 8 | data[i + 6]; width = data[i + 7] << 8 | data[i + 8]; return true; }
                i += 2 + (data[i + 2] << 8 | data[i + 3]);
            }
            return true;
        }
        public void Apply() { }
        public void Resize(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Bounds bounds { get; set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Mesh : Object
    {
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }
    }

    public class Font : Object { }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; internal set; }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
        public Mesh sharedMesh { get { return mesh; } set { m_Mesh = value; } }
    }

    public class Renderer : Component
    {
        bool m_Enabled = true;
        [NonSerialized] Material m_Material;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public Material material { get { return m_Material ?? (m_Material = new Material((Shader)null)); } set { m_Material = value; } }
        /// <summary>What it draws (a sprite renderer its sprite's bounds), in the world.</summary>
        public Bounds bounds { get { var local = LocalBounds; return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale)); } }
        internal virtual Bounds LocalBounds { get { return default(Bounds); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        internal override Bounds LocalBounds { get { return sprite != null ? sprite.bounds : default(Bounds); } }
    }

    public class CanvasRenderer : Component { }

    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>Where the ray enters the collider's bounds, if it does within maxDistance from outside them.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Bounds b = bounds;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], min = b.min[i], max = b.max[i];
                if (Mathf.Abs(d) < 1E-06f) { if (o < min || o > max) return false; continue; }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (!(near <= far && near >= 0f && near <= maxDistance)) return false;
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }

    /// <summary>An orthographic mapping between screen and world, computed from the camera's transform.</summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();
        public static Camera main
        {
            get
            {
                foreach (var c in allCameras) if (c.tag == "MainCamera") return c;
                return null;
            }
        }
        /// <summary>The enabled cameras of the scene (a loaded prefab's camera is none).</summary>
        public static Camera[] allCameras { get { s_All.RemoveAll(c => !c); return s_All.FindAll(c => c.isActiveAndEnabled && c.gameObject.m_InScene).ToArray(); } }
        public Camera() { s_All.Add(this); }

        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float x = (p.x / pixelWidth * 2f - 1f) * orthographicSize * aspect, y = (p.y / pixelHeight * 2f - 1f) * orthographicSize;
            return transform.position + transform.rotation * new Vector3(x, y, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((l.x / (orthographicSize * aspect) + 1f) * 0.5f * pixelWidth, (l.y / orthographicSize + 1f) * 0.5f * pixelHeight, l.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.rotation * Vector3.forward); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public bool pixelPerfect { get; set; }
        public bool overridePixelPerfect { get; set; }
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    // ---- animation ----

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public void SampleAnimation(GameObject go, float time) { }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Hash; internal float m_Time;
        /// <summary>Time since the state was played, in lengths of one second.</summary>
        public float normalizedTime { get { return m_Time; } }
        public float length { get { return 1f; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Hash; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>Keeps the state played and its parameters; a state runs one second per pass.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        int m_State; float m_Start;
        public float speed { get; set; } = 1f;
        internal static int StringToHash(string name) { return (name ?? "").GetHashCode(); }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { m_State = stateNameHash; m_Start = Time.time - normalizedTime; }
        public void StopPlayback() { }
        public void Stop() { }
        public bool IsInTransition(int layerIndex) { return false; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Hash = m_State, m_Time = (Time.time - m_Start) * speed }; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
        public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
        public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public Color startColor { get; set; } = Color.white;
        public float duration { get; set; } = 1f;
        public void Play() { Play(true); }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { }
        public bool IsAlive() { return isPlaying; }
        public bool IsAlive(bool withChildren) { return isPlaying; }
    }

    // ---- audio ----

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    /// <summary>Plays nothing; "playing" lasts for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        float m_Until = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get { return loop ? m_Until >= 0f : Time.time < m_Until; } }
        public void Play() { m_Until = Time.time + (clip != null ? clip.length : 0f); }
        public void PlayDelayed(float delay) { m_Until = Time.time + delay + (clip != null ? clip.length : 0f); }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_Until = -1f; }
        public void Pause() { m_Until = -1f; }
    }
}

namespace UnityEngine.Audio
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>Keeps exposed parameter values.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return m_Params.TryGetValue(name, out value); }
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!m_Groups.Any(g => g.name == subPath)) m_Groups.Add(new AudioMixerGroup { name = subPath, audioMixer = this });
            return m_Groups.Where(g => g.name.Contains(subPath)).ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }
}
