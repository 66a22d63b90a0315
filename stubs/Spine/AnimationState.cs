// Stand-in for the Spine runtime: Spine.AnimationState and TrackEntry. The art is missing, so every
// animation is one second long.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal readonly bool loop;
        internal float trackTime;
        internal bool completed;

        internal TrackEntry(bool loop)
        {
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
    /// Plays one entry per track. Complete fires when a non-looping entry reaches its end.
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        internal const float AnimationDuration = 1f;

        /// <summary>
        /// Lets an animation end on the frame whose summed steps reach its end despite float rounding.
        /// </summary>
        private const float TimeEpsilon = 1e-4f;

        private readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        public event TrackEntryDelegate Complete;

        public float TimeScale { get; set; } = 1f;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(loop);
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        internal void Update(float delta)
        {
            foreach (TrackEntry entry in new List<TrackEntry>(m_Tracks.Values))
            {
                entry.trackTime += delta * TimeScale;
                if (!entry.loop && !entry.completed && entry.trackTime >= AnimationDuration - TimeEpsilon)
                {
                    entry.completed = true;
                    Complete?.Invoke(entry);
                }
            }
        }
    }
}
