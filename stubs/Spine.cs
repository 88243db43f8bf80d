// Plain stand-in for the Spine skeletal animation runtime and its engine component: an animation is
// a name with a declared length and at most one event, so that the game's scripts build and run without them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; private set; }
    }

    public class TrackEntry
    {
        internal string eventName;
        internal float eventTime;
        internal int loops;
        internal bool eventFired;
        internal bool finished;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        // Seconds played, counting every loop.
        public float Time { get; set; }
    }

    public class EventData
    {
        public string name;

        public EventData(string name)
        {
            this.name = name;
        }
    }

    public class Event
    {
        public Event(EventData data, float time)
        {
            Data = data;
            Time = time;
        }

        public EventData Data { get; private set; }
        public float Time { get; private set; }
    }

    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);

        readonly Dictionary<string, (float duration, string eventName, float eventTime)> declared =
            new Dictionary<string, (float duration, string eventName, float eventTime)>();
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event CompleteDelegate Complete;
        public event EventDelegate Event;

        // Host side: the length of an animation and the one event it fires (undeclared: 1 s, no event).
        public void Declare(string animation, float duration, string eventName = null, float eventTime = 0)
        {
            declared[animation] = (duration, eventName, eventTime);
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            (float duration, string eventName, float eventTime) d;
            if (!declared.TryGetValue(animationName, out d))
            {
                d = (1, null, 0);
            }
            TrackEntry entry = new TrackEntry(trackIndex, new Animation(animationName, d.duration), loop);
            entry.eventName = d.eventName;
            entry.eventTime = d.eventTime;
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
            return entry;
        }

        // Plays every track on by delta seconds, firing the events and completions passed.
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                Advance(i, delta);
            }
        }

        void Advance(int index, float delta)
        {
            TrackEntry e = tracks[index];
            if (e == null || e.finished)
            {
                return;
            }
            e.Time += delta;
            float duration = e.Animation.Duration;
            // A handler may set another animation; the old entry then stops here.
            while (index < tracks.Count && tracks[index] == e)
            {
                float loopStart = e.loops * duration;
                if (e.eventName != null && !e.eventFired && e.Time >= loopStart + e.eventTime)
                {
                    e.eventFired = true;
                    if (Event != null)
                    {
                        Event(this, index, new Spine.Event(new EventData(e.eventName), e.eventTime));
                    }
                    continue;
                }
                if (e.Time < loopStart + duration)
                {
                    return;
                }
                e.loops++;
                e.eventFired = false;
                if (!e.Loop || duration <= 0)
                {
                    // A clip that does not loop stays on its last frame.
                    e.finished = true;
                    e.Time = duration;
                }
                if (Complete != null)
                {
                    Complete(this, index, e.loops);
                }
                if (e.finished)
                {
                    return;
                }
            }
        }

        // The names of the animations playing, track by track.
        public override string ToString()
        {
            List<string> names = new List<string>();
            foreach (TrackEntry e in tracks)
            {
                if (e != null)
                {
                    names.Add(e.Animation.Name);
                }
            }
            return string.Join(", ", names);
        }
    }

    public class Skin
    {
        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    // Skin and attachments are recorded by name; nothing is drawn.
    public class Skeleton
    {
        public Dictionary<string, string> Attachments { get; } = new Dictionary<string, string>();
        public Skin Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            Skin = skinName == null ? null : new Skin(skinName);
        }

        // A null attachment empties the slot.
        public void SetAttachment(string slotName, string attachmentName)
        {
            if (attachmentName == null)
            {
                Attachments.Remove(slotName);
            }
            else
            {
                Attachments[slotName] = attachmentName;
            }
        }
    }
}

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimationAttribute : Attribute
    {
    }

    // Plays its state every frame by Time.deltaTime times timeScale.
    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();
        public Skeleton skeleton = new Skeleton();
        public float timeScale = 1;

        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
