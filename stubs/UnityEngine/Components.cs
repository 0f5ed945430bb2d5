// Stand-in for the Unity engine (not Unity's code): rendering, sound, animation and the immediate
// GUI, plain: nothing is drawn or played, each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width = 64, height = 64;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    /// <summary>Keeps named vector and float properties.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Vector4 GetVector(string property) => vectors.TryGetValue(property, out Vector4 v) ? v : default;
        public void SetVector(string property, Vector4 value) => vectors[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float f) ? f : 0;
        public void SetFloat(string property, float value) => floats[property] = value;
    }

    public class Renderer : Behaviour
    {
        internal bool visible = true;
        /// <summary>True unless the host hid it (EngineHost.SetVisible).</summary>
        public bool isVisible => visible;
        public Material sharedMaterial;
    }

    /// <summary>A pinhole camera looking along its transform's forward, over the Screen's size.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        float Focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + p.x / p.z * Focal, Screen.height / 2f + p.y / p.z * Focal, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = new Vector3((position.x - Screen.width / 2f) / Focal * position.z, (position.y - Screen.height / 2f) / Focal * position.z, position.z);
            return transform.position + transform.rotation * p;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Keeps the name of the clip last played.</summary>
    public class Animation : Behaviour
    {
        public string clip;
        public bool Play(string animation) { clip = animation; return true; }
    }

    public class Animator : Behaviour { }
    public struct AnimatorStateInfo { }
    public struct AnimatorTransitionInfo { }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public static class GUI
    {
        public static Color color = Color.white;
        /// <summary>Keeps what was drawn in this frame in EngineHost.Drawn.</summary>
        public static void DrawTexture(Rect position, Texture image) => EngineHost.Drawn.Add((position, image));
    }

    public static class GUILayout
    {
        /// <summary>True in the frame the host clicks the button with this label.</summary>
        public static bool Button(string text) => EngineHost.clickedButton == text;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0, 1); }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
