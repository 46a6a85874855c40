// Stand-in for the Unity engine, written for this project: Animator, its clips and the state it reports.
// A scene builder gives each Animator its clips with AddClip(name, length[, isDefault]); the first clip added is the
// default state unless another is marked. Parameters are bools named like the clips, evaluated at the animator update
// after Update (as Unity does): the clip whose bool was last set true, while it stays true, is the current state
// (entered at time 0 unless it already is current); when that bool is set false the default clip plays again.
using System.Linq;

namespace UnityEngine
{
    public class Motion : Object { }

    public sealed class AnimationClip : Motion
    {
        public float length { get; internal set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        AnimationClip[] m_Clips = new AnimationClip[0];
        int m_Default, m_Current, m_LastStep;
        string m_Wanted;
        float m_Time;

        public float speed { get; set; } = 1f;

        // For scene builders: adds a state playing a clip of this name and length (seconds).
        public AnimationClip AddClip(string name, float length, bool isDefault = false)
        {
            var clip = new AnimationClip { name = name, length = length };
            m_Clips = m_Clips.Append(clip).ToArray();
            if (isDefault) m_Default = m_Current = m_Clips.Length - 1;
            return clip;
        }

        public void SetBool(string name, bool value)
        {
            if (!m_Clips.Any(c => c.name == name)) { Debug.LogWarning($"Parameter '{name}' does not exist."); return; }
            if (value) m_Wanted = name;
            else if (m_Wanted == name) m_Wanted = null;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
            => layerIndex != 0 || m_Clips.Length == 0 ? new AnimatorClipInfo[0]
                : new[] { new AnimatorClipInfo { clip = m_Clips[m_Current] } };

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex != 0 || m_Clips.Length == 0) return default;
            return new AnimatorStateInfo { normalizedTime = m_Time };
        }

        // Host.AfterUpdate: once a frame for each active, enabled Animator. One that was off last frame restarts in its
        // default state, as Unity resets an Animator whose object is deactivated.
        internal void Step(float dt)
        {
            if (m_LastStep > 0 && m_LastStep != Time.frameCount - 1) { m_Current = m_Default; m_Wanted = null; m_Time = 0; }
            m_LastStep = Time.frameCount;
            if (m_Clips.Length == 0) return;
            int want = m_Wanted == null ? m_Default : System.Array.FindIndex(m_Clips, c => c.name == m_Wanted);
            if (want != m_Current) { m_Current = want; m_Time = 0; }
            float len = m_Clips[m_Current].length;
            if (len > 0) m_Time += dt * speed / len;
        }
    }
}
