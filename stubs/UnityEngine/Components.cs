// Stand-in for the game engine's audio, animator, canvas, UI and events. Nothing is heard or
// drawn: a sound played is printed, an animator state runs for its length, UI keeps its values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1.0f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; record(clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { record(clip); }

        void record(AudioClip c)
        {
            Console.WriteLine("[sound] " + (c == null ? "(none)" : c.name));
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    /// <summary>
    /// Plays named states; each reaches normalizedTime 1 after its length in seconds. A state whose
    /// clip moves the object (a banner sliding in or out) puts it where the clip ends, at once.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, float> m_Lengths = new Dictionary<string, float>();
        Dictionary<string, Vector3> m_Poses = new Dictionary<string, Vector3>();
        string m_State;
        float m_Start;

        /// <summary>"name:seconds;name:seconds:x,y,z", from the prefab description (x,y,z: the local position the clip ends at).</summary>
        internal void setStates(string states)
        {
            foreach (string s in states.Split(';').Where(x => x.Length > 0))
            {
                string[] kv = s.Split(':');
                m_Lengths[kv[0]] = float.Parse(kv[1], CultureInfo.InvariantCulture);
                if (kv.Length > 2)
                {
                    float[] p = kv[2].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    m_Poses[kv[0]] = new Vector3(p[0], p[1], p.Length > 2 ? p[2] : 0);
                }
            }
        }

        public void Play(string stateName)
        {
            m_State = stateName;
            m_Start = Time.time;
            Vector3 pose;
            if (m_Poses.TryGetValue(stateName, out pose)) transform.localPosition = pose;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length;
            if (m_State == null || !m_Lengths.TryGetValue(m_State, out length)) length = 1.0f;
            float t = m_State == null ? 0 : (Time.time - m_Start) / Math.Max(length, 0.0001f);
            return new AnimatorStateInfo { normalizedTime = t };
        }

        internal override Component cloneComponent()
        {
            Animator a = (Animator)base.cloneComponent();
            a.m_Lengths = new Dictionary<string, float>(m_Lengths);
            a.m_Poses = new Dictionary<string, Vector3>(m_Poses);
            return a;
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in m_Listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text { get; set; } = string.Empty;
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public float lineSpacing { get; set; } = 1.0f;
        public Color color { get; set; } = Color.black;
    }

    /// <summary>A button; the player presses it as the engine's event system would.</summary>
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; private set; } = new UnityEvent();

        internal override Component cloneComponent()
        {
            Button b = (Button)base.cloneComponent();
            b.onClick = new UnityEvent();
            return b;
        }
    }

    public class InputField : Behaviour
    {
        public enum ContentType { Standard, IntegerNumber, Alphanumeric }

        public string text { get; set; } = string.Empty;
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }

        /// <summary>Text typed by the user: characters the content type refuses are dropped, and the limit holds.</summary>
        public void type(string input)
        {
            string s = text;
            foreach (char c in input)
            {
                if (contentType == ContentType.IntegerNumber && !char.IsDigit(c)) continue;
                if (contentType == ContentType.Alphanumeric && !(c < 128 && char.IsLetterOrDigit(c))) continue;
                if (characterLimit > 0 && s.Length >= characterLimit) break;
                s += c;
            }
            text = s;
        }
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution { get; set; }
    }
}
