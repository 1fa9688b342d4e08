// Stand-in for the Spine runtime's AnimationState and TrackEntry: plays animations on tracks over the
// frames it is updated with and raises Start, Event, Complete and End as Spine does. The art is blank,
// so each animation lasts Animation.StandInDuration and carries the stand-in events of Animation.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// Unlike the Spine runtime's TrackEntry, this one has no events of its own and no mix or end
    /// time, so handlers attach only to the AnimationState's Start, End, Event and Complete.
    /// </summary>
    public class TrackEntry
    {
        public Animation animation;
        public bool loop;
        public float timeScale = 1f;
        internal float time;
        internal float delay;
        internal TrackEntry next;
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { animation = new Animation(animationName), loop = loop };
            SetCurrent(trackIndex, entry);
            return entry;
        }

        // Queues an animation after the last one of the track; delay <= 0 counts from that one's end.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            // As in SetAnimation, an unknown name is not an error here.
            TrackEntry entry = new TrackEntry { animation = new Animation(animationName), loop = loop };
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null)
                last = last.next;
            last.next = entry;
            entry.delay = delay <= 0f ? delay + last.animation.duration : delay;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
                ClearTrack(i);
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null)
                return;
            tracks[trackIndex] = null;
            if (End != null)
                End(this, trackIndex);
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index)
                tracks.Add(null);
            TrackEntry current = tracks[index];
            if (current != null && End != null)
                End(this, index);
            tracks[index] = entry;
            if (Start != null)
                Start(this, index);
        }

        // Advances every track by delta seconds, raising the events whose moments it passes.
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                    continue;
                float d = delta * entry.timeScale;
                float last = entry.time;
                entry.time += d;
                float duration = entry.animation.duration;
                if (!FireEvents(i, entry, last, entry.time, duration))
                    continue;
                bool completed = duration <= 0f ? last == 0f && d > 0f
                    : entry.loop ? (int)(entry.time / duration) > (int)(last / duration)
                    : last < duration && entry.time >= duration;
                if (completed && Complete != null)
                {
                    Complete(this, i, duration <= 0f ? 1 : (int)(entry.time / duration));
                    if (GetCurrent(i) != entry)
                        continue;
                }
                if (entry.next != null && entry.time >= entry.next.delay)
                {
                    TrackEntry next = entry.next;
                    next.time = entry.time - next.delay;
                    SetCurrent(i, next);
                }
            }
        }

        // Raises the events keyed in (from, to]; false when a handler replaced the entry.
        bool FireEvents(int index, TrackEntry entry, float from, float to, float duration)
        {
            if (duration <= 0f || entry.animation.events.Count == 0)
                return true;
            if (!entry.loop)
                to = System.Math.Min(to, duration);
            for (int cycle = (int)(from / duration); cycle <= (int)(to / duration); cycle++)
            {
                foreach (Event e in entry.animation.events)
                {
                    float at = cycle * duration + e.Time;
                    if (at <= from || at > to)
                        continue;
                    if (Event != null)
                        Event(this, index, e);
                    if (GetCurrent(index) != entry)
                        return false;
                }
            }
            return true;
        }
    }
}
