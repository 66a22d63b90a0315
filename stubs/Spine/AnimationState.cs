// Stand-in for the Spine runtime: Spine.AnimationState and TrackEntry. The art is missing, so every
// animation is one second long.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal readonly int trackIndex;
        internal readonly bool loop;
        internal float trackTime;
        internal bool completed;

        internal TrackEntry(int trackIndex, bool loop)
        {
            this.trackIndex = trackIndex;
            this.loop = loop;
        }

        /// <summary>
        /// The time within the animation: wraps while looping, else stops at the end.
        /// </summary>
        public float AnimationTime
        {
            get
            {
                float duration = AnimationState.AnimationDuration;
                if (loop)
                {
                    return trackTime % duration;
                }
                return trackTime < duration ? trackTime : duration;
            }
        }
    }

    /// <summary>
    /// Plays one entry per track. Complete fires when a non-looping entry reaches its end, and at the
    /// end of every loop of a looping one.
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        internal const float AnimationDuration = 1f;

        /// <summary>
        /// Lets an animation end on the frame whose summed steps reach its end despite float rounding.
        /// </summary>
        private const float TimeEpsilon = 1e-4f;

        private readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Complete;

        public float TimeScale { get; set; } = 1f;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (m_Tracks.Count <= trackIndex)
            {
                m_Tracks.Add(null);
            }
            TrackEntry entry = new TrackEntry(trackIndex, loop);
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        internal void Update(float delta)
        {
            delta *= TimeScale;
            foreach (TrackEntry entry in m_Tracks.ToArray())
            {
                if (entry == null || m_Tracks[entry.trackIndex] != entry)
                {
                    continue;
                }
                float duration = AnimationDuration;
                float before = entry.trackTime;
                entry.trackTime += delta;
                if (entry.loop)
                {
                    int loopsDone = (int)((entry.trackTime + TimeEpsilon) / duration) - (int)((before + TimeEpsilon) / duration);
                    for (int i = 0; i < loopsDone && m_Tracks[entry.trackIndex] == entry; i++)
                    {
                        Complete?.Invoke(entry);
                    }
                }
                else if (!entry.completed && entry.trackTime >= duration - TimeEpsilon)
                {
                    entry.completed = true;
                    Complete?.Invoke(entry);
                }
            }
        }
    }
}
