// A plain stand-in for the Unity engine, its UI and TextMeshPro, not the engine: silent audio,
// animator triggers, materials, images, buttons, texts, dropdowns and events. Nothing is drawn or
// heard; each keeps what it was told so the host can show it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public readonly List<(AudioClip clip, float pitch)> shots = new List<(AudioClip, float)>();
        double endsAt;

        public bool isPlaying => Engine.now < endsAt;

        public void Play()
        {
            endsAt = Engine.now + (clip ? clip.length : 0);
            Engine.Print($"[sound] {(clip ? clip.name : "nothing")} on {name}");
        }

        /// <summary>
        /// volumeScale is ignored and nothing plays: the shot is only recorded with the source's
        /// current pitch, where Unity plays the clip at that volume scale alongside the source's
        /// own clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => shots.Add((clip, pitch));
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Material : Object
    {
        public readonly HashSet<string> keywords = new HashSet<string>();
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(string name) { this.name = name; }
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public void SetColor(string property, Color color) => colors[property] = color;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }
}
