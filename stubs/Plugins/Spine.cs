// Stand-in for the Spine runtime (Spine, Spine.Unity): there is no animation data, so every clip
// plays for a fixed length; Complete fires when a clip ends (each loop, for a looping clip) unless
// another clip has replaced it on its track.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class TrackEntry
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        internal string m_Name;
        internal bool m_Loop;
        internal double m_EndTime;

        internal void FireComplete()
        {
            if (Complete != null)
            {
                Complete(this);
            }
        }
    }

    public class AnimationState
    {
        public const float ClipLength = 1f;

        private readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();
        private readonly Component m_Owner;

        internal AnimationState(Component owner)
        {
            m_Owner = owner;
            Player.OnFrame += Update;
        }

        /// <summary>
        /// A name with no matching animation is accepted here and simply plays for ClipLength,
        /// while Spine's SetAnimation throws for an animation the skeleton lacks.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { m_Name = animationName, m_Loop = loop, m_EndTime = Time.time + ClipLength };
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        internal string Current(int trackIndex)
        {
            TrackEntry entry;
            return m_Tracks.TryGetValue(trackIndex, out entry) ? entry.m_Name : null;
        }

        private void Update()
        {
            if (m_Owner == null)
            {
                Player.OnFrame -= Update;
                return;
            }
            foreach (KeyValuePair<int, TrackEntry> track in new List<KeyValuePair<int, TrackEntry>>(m_Tracks))
            {
                TrackEntry entry = track.Value;
                if (entry.m_EndTime >= 0 && Time.time >= entry.m_EndTime)
                {
                    entry.m_EndTime = entry.m_Loop ? entry.m_EndTime + ClipLength : -1;
                    entry.FireComplete();
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic
    {
        private AnimationState m_State;

        public AnimationState AnimationState
        {
            get
            {
                if (m_State == null)
                {
                    m_State = new AnimationState(this);
                }
                return m_State;
            }
        }
    }
}
