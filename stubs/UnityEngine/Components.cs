// Stand-in for the Unity engine (not Unity itself): animation, cameras, sprites, audio and the
// canvas. Nothing renders and nothing plays sound; each class holds its state for the code to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly Dictionary<string, int> hashes = new Dictionary<string, int>();
        Dictionary<int, object> parameters = new Dictionary<int, object>();

        /// <summary>The clip the host gave this Animator.</summary>
        public AnimationClip clip;
        /// <summary>The last state played.</summary>
        public string state;

        /// <summary>A name and its hash address the same parameter.</summary>
        public static int StringToHash(string name)
        {
            if (!hashes.TryGetValue(name, out int hash)) hashes[name] = hash = hashes.Count + 1;
            return hash;
        }

        T Get<T>(int id) => parameters.TryGetValue(id, out var v) && v is T t ? t : default;

        // A trigger stays set until a script resets it with SetBool(false).
        public void SetTrigger(string name) => SetBool(name, true);
        public void SetTrigger(int id) => SetBool(id, true);
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => parameters[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);
        public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
        public int GetInteger(string name) => Get<int>(StringToHash(name));
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public void Play(string stateName) => state = stateName;

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Camera : Behaviour
    {
        internal float orthographicSize = 5;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.SceneObjects())
                    if (go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        /// <summary>An orthographic projection onto Screen.width x Screen.height.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(Screen.width / 2f * (1 + d.x / (orthographicSize * aspect)), Screen.height / 2f * (1 + d.y / orthographicSize), d.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        float vol = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public float volume { get => vol; set => vol = System.Math.Clamp(value, 0, 1); }
        public void Play() => isPlaying = true;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Canvas : Behaviour, IUIComponent { }

    public class CanvasRenderer : Component, IUIComponent
    {
        float alpha = 1;
        public void SetAlpha(float a) => alpha = a;
        public float GetAlpha() => alpha;
    }

    public class Font : Object { }

    public enum TextAnchor { MiddleCenter = 4 }

    public enum FontStyle { Normal, Bold }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour, IUIComponent
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public TextAnchor alignment;
        public int fontSize = 14;
        public FontStyle fontStyle;
    }

    public class Outline : Behaviour { }

    public class Slider : Behaviour, IUIComponent
    {
        public float value;
    }

    public class GraphicRaycaster : Behaviour, IUIComponent { }
}
