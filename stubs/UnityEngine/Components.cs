// Stand-in for Unity's engine library, written for this project from the calls its scripts make; it is
// not Unity's code. Lights, renderers, particles, sound, animation, camera, input: they keep their values
// and play/stop flags; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { public int width = 32, height = 32; }
    public class Texture2D : Texture { public Texture2D(int w, int h) { width = w; height = h; } }
    public class Sprite : Object { }
    public class AudioClip : Object { public float length = 1; }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
            props = new Dictionary<string, object>(source.props);
        }
        public void SetTextureOffset(string name, Vector2 v) { if (name == "_MainTex") mainTextureOffset = v; props[name] = v; }
        public void SetFloat(string name, float v) { props[name] = v; }
        public void SetColor(string name, Color c) { props[name] = c; }
        public Color GetColor(string name) { return props.TryGetValue(name, out var v) ? (Color)v : Color.black; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time = 1; }
    public class LineRenderer : Renderer { }

    public class TextMesh : Component { public string text = ""; }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public enum ParticleSystemSimulationSpace { Local, World }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float lifetime;
        }
        public float emissionRate = 10, startSize = 1, duration = 1;
        public Color startColor = Color.white;
        public ParticleSystemSimulationSpace simulationSpace;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// While playing, this returns emissionRate truncated to an int and never below zero;
        /// stopped, it returns 0. Unity's property counts the live particles instead. For example,
        /// an emissionRate of 10.7 reads as 10.
        /// </summary>
        public int particleCount { get { return isPlaying ? Math.Max(0, (int)emissionRate) : 0; } }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Nothing is written into the array; the method just returns the array's whole length.
        /// Unity copies the live particles into the array and returns how many it copied.
        /// </summary>
        public int GetParticles(Particle[] particles) { return particles.Length; }
        /// <summary>
        /// The body is empty, so the particles passed in are dropped. Unity's SetParticles replaces
        /// the system's particles with the first size entries of the array.
        /// </summary>
        public void SetParticles(Particle[] particles, int size) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool loop, playOnAwake = true;
        float startedAt;
        bool playing;
        public bool isPlaying { get { return playing && (loop || clip == null || Time.time - startedAt < clip.length || startedAt > Time.time); } }
        public float time
        {
            get { float t = Time.time - startedAt; return !isPlaying ? 0 : loop && clip != null ? t % clip.length : t; }
            set { startedAt = Time.time - value; }
        }
        public void Play() { playing = true; startedAt = Time.time; }
        public void PlayDelayed(float delay) { playing = true; startedAt = Time.time + delay; }
        public void Stop() { playing = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
        // As Unity does: a "One shot audio" object plays the clip where it is told, and goes when it ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip; source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length);
        }
    }

    public class Animator : Behaviour
    {
        public string state = "";
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        // A clip that loops while its bool parameter is set, and its events: at each time, a method of the
        // object's scripts called with an int, as the scene's animation would call them.
        public string clipBool;
        public float clipLength = 1;
        public float[] eventTimes = new float[0];
        public string[] eventMethods = new string[0];
        public int[] eventArguments = new int[0];
        float clipTime;
        internal void Tick(float dt)
        {
            if (clipBool == null || !GetBool(clipBool)) { clipTime = 0; return; }
            float from = clipTime;
            clipTime += dt;
            for (int i = 0; i < eventTimes.Length; i++)
                if (eventTimes[i] > from && eventTimes[i] <= clipTime) gameObject.SendMessage(eventMethods[i], eventArguments[i]);
            if (clipTime >= clipLength) clipTime -= clipLength;
        }
        public void Play(string stateName) { state = stateName; }
        public void SetBool(string name, bool v) { parameters[name] = v; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public void SetFloat(string name, float v) { parameters[name] = v; }
    }

    // A camera looking straight down: screen pixels map onto the ground around the camera.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get { return Host.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        float UnitsPerPixel { get { return Math.Max(transform.position.y, 0.1f) * 2 * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) / Screen.height; } }
        /// <summary>
        /// Unlike Unity, the camera's rotation and projection are ignored: the ray always starts at
        /// the camera's height and points straight down. With the default 768-pixel screen height,
        /// a 60-degree field of view and a camera height of 10, each pixel is about 0.015 units, so
        /// the screen centre maps to the point directly under the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float k = UnitsPerPixel;
            var o = transform.position;
            return new Ray(new Vector3(o.x + (p.x - Screen.width / 2f) * k, o.y, o.z + (p.y - Screen.height / 2f) * k), Vector3.down);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            float k = UnitsPerPixel;
            var o = transform.position;
            return new Vector3((w.x - o.x) / k + Screen.width / 2f, (w.z - o.z) / k + Screen.height / 2f, o.y - w.y);
        }
    }

    public static class Screen { public static int width = 1024, height = 768; }
    public static class RenderSettings { public static float ambientIntensity = 1; }
    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        public static Texture2D texture;
        public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode mode) { texture = t; }
    }

    public enum KeyCode
    {
        None, Tab, Return, Escape, Space, LeftShift, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // The host sets what the player holds for the next frame; keys and buttons pressed this frame are "down".
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetMouseButton(int b) { return mouse[b]; }
        public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
        public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
        /// <summary>
        /// An axis the host has not set gives 0, whereas Unity throws an ArgumentException for an
        /// axis that is not set up. EndFrame clears all axes, so a value set here lasts only until
        /// EndFrame runs.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0; }

        public static void SetKey(KeyCode k, bool pressed)
        {
            if (pressed && held.Add(k)) down.Add(k);
            if (!pressed && held.Remove(k)) up.Add(k);
        }
        public static void SetMouseButton(int b, bool pressed)
        {
            if (pressed && !mouse[b]) mouseDown[b] = true;
            if (!pressed && mouse[b]) mouseUp[b] = true;
            mouse[b] = pressed;
        }
        public static void SetAxis(string name, float v) { axes[name] = v; }
        internal static void EndFrame()
        {
            down.Clear(); up.Clear(); axes.Clear();
            for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
        }
        internal static void Clear() { EndFrame(); held.Clear(); Array.Clear(mouse, 0, 3); }
    }
}
