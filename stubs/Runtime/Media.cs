// Stand-in for the Unity engine, written for this project: Sprite, AudioClip, AudioSource, AudioListener,
// ParticleSystem and GUILayout.Toolbar. Art and sound are named placeholders: scene builders make them with
// Sprite.Create(name) and AudioClip.Create(name, lengthSeconds); a sound played prints "sound: NAME".
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioBehaviour : Behaviour { }

    public sealed class AudioListener : AudioBehaviour
    {
        // Mutes everything while true: nothing played prints.
        public static bool pause { get; set; }
    }

    public sealed class AudioSource : AudioBehaviour
    {
        public AudioClip clip { get; set; }
        public float maxDistance { get; set; } = 500f;

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) Debug.LogWarning("Can not play a disabled audio source");
            else Sound(clip);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) => Sound(clip);

        static void Sound(AudioClip clip)
        {
            if (clip != null && !AudioListener.pause) Debug.Log("sound: " + clip.name);
        }
    }

    public sealed class ParticleSystem : Component
    {
        // For scene builders: one run's length in scaled seconds, whether it repeats, whether it starts by itself.
        public float duration = 5f;
        public bool loop;
        public bool playOnAwake = true;
        bool m_Begun, m_Playing;
        float m_Start;

        // Playing from Play until duration has passed (a looping one until Stop). With playOnAwake it starts in the
        // frame its object is live in a scene (or when first asked, if that is earlier in the frame).
        public bool isPlaying { get { Wake(); return m_Playing && (loop || Time.time - m_Start < duration); } }
        public bool isStopped => !isPlaying;
        public void Play() { m_Begun = m_Playing = true; m_Start = Time.time; }
        public void Stop() { m_Begun = true; m_Playing = false; }
        internal void Wake() { if (!m_Begun && playOnAwake && !gameObject.isAsset && gameObject.activeInHierarchy) Play(); }
    }

    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    public sealed class GUILayout
    {
        internal static readonly HashSet<string> shown = new HashSet<string>();

        // Shows the names to the host (printed once per distinct list) and returns the host's choice (Host.ToolbarChoice,
        // used once), else the current selection.
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
        {
            string line = string.Join(" | ", texts);
            if (shown.Add(line)) Debug.Log("toolbar: " + line);
            int choice = Host.ToolbarChoice;
            if (choice < 0) return selected;
            Host.ToolbarChoice = -1;
            return choice < texts.Length ? choice : selected;
        }
    }
}
