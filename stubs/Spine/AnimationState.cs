// Stand-in for Spine runtime (Spine): AnimationState and TrackEntry; every animation lasts one second, nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        // No skeleton data exists, so every animation has the same length.
        internal const float AnimationLength = 1f;

        private readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(loop);
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        // Complete fires each time a track reaches its end; a one-shot track then holds there.
        internal void Update(float delta)
        {
            foreach (KeyValuePair<int, TrackEntry> track in new List<KeyValuePair<int, TrackEntry>>(m_Tracks))
            {
                TrackEntry entry = track.Value;
                if (m_Tracks[track.Key] != entry || entry.done)
                {
                    continue;
                }
                float before = entry.trackTime;
                entry.trackTime += delta;
                int endsBefore = Ends(before, entry.AnimationEnd);
                int endsAfter = Ends(entry.trackTime, entry.AnimationEnd);
                if (!entry.loop && endsAfter > 0)
                {
                    entry.done = true;
                    entry.OnComplete();
                    continue;
                }
                for (int i = endsBefore; i < endsAfter && m_Tracks[track.Key] == entry; i++)
                {
                    entry.OnComplete();
                }
            }
        }

        // How many ends a track has passed; the small margin absorbs float sums of the frame time.
        private static int Ends(float time, float length)
        {
            return (int)((time + 1e-5f) / length);
        }
    }

    public class TrackEntry
    {
        public float AnimationEnd = AnimationState.AnimationLength;

        internal readonly bool loop;
        internal float trackTime;
        internal bool done;

        public event AnimationState.TrackEntryDelegate Complete;

        internal TrackEntry(bool loop)
        {
            this.loop = loop;
        }

        internal void OnComplete()
        {
            if (Complete != null)
            {
                Complete(this);
            }
        }
    }
}
