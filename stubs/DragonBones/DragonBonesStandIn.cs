// Stand-in for DragonBones (DragonBonesUnity 5.x): armatures whose animations only keep time and send "complete".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string COMPLETE = "complete";

        public AnimationState animationState;
    }

    public class AnimationState
    {
        // Every animation lasts one second of scaled time per play.
        internal const float StandInLength = 1f;

        public string name;
        public bool resetToPose = true;
        private readonly int playTimes;

        private float position;      // time within the current play
        private int playsDone;
        private bool stopped;
        private bool completed;

        internal AnimationState(string name, int playTimes)
        {
            this.name = name;
            // A negative count loops without end here; in DragonBones, -1 uses the play count
            // stored in the animation data, and only 0 loops forever.
            this.playTimes = playTimes < 0 ? 0 : playTimes;
        }

        public float totalTime => StandInLength;

        public float currentTime
        {
            get => position;
            set => position = Math.Clamp(value, 0f, StandInLength);
        }

        internal bool StandInRunning => !stopped && !completed;

        public void Stop() { stopped = true; }

        // Advances by dt; true when the last play just ended.
        internal bool StandInAdvance(float dt)
        {
            if (!StandInRunning || dt <= 0f) return false;
            position += dt;
            // Summed frame times fall a hair short of whole seconds; 1e-4 s absorbs it.
            while (position >= StandInLength - 1e-4f)
            {
                playsDone++;
                if (playTimes > 0 && playsDone >= playTimes)
                {
                    position = StandInLength;
                    completed = true;
                    return true;
                }
                position = Math.Max(0f, position - StandInLength);
            }
            return false;
        }
    }

    public class Animation
    {
        private AnimationState state;
        private string lastName;

        internal Animation() { }

        internal AnimationState StandInState => state;

        public string lastAnimationName => lastName;

        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (animationName == null) animationName = lastName ?? "";
            lastName = animationName;
            state = new AnimationState(animationName, playTimes);
            return state;
        }

        public AnimationState FadeIn(string animationName, float fadeInTime = -1f, int playTimes = -1, int layer = 0, string group = null)
        {
            // The fade time, layer and group are ignored, so the new animation replaces the old
            // one at once, with no blending as in DragonBones.
            return Play(animationName, playTimes);
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        private Animation anim;
        private Dictionary<string, List<ListenerDelegate<EventObject>>> listeners;

        public Animation animation => anim ??= new Animation();

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (type == null || listener == null) return;
            listeners ??= new Dictionary<string, List<ListenerDelegate<EventObject>>>();
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            if (!list.Contains(listener)) list.Add(listener);
        }

        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (type == null || listener == null || listeners == null) return;
            if (listeners.TryGetValue(type, out var list)) list.Remove(listener);
        }

        internal override void StandInAfterClone(Component original)
        {
            base.StandInAfterClone(original);
            anim = null;
            listeners = null;
        }

        private void Update()
        {
            AnimationState s = anim?.StandInState;
            if (s == null) return;
            // Only "complete" is ever dispatched here; DragonBones also sends start, loopComplete,
            // frame and other events.
            if (s.StandInAdvance(Time.deltaTime)) StandInDispatch(EventObject.COMPLETE, s);
        }

        internal void StandInDispatch(string type, AnimationState state)
        {
            if (listeners == null || !listeners.TryGetValue(type, out var list) || list.Count == 0) return;
            var e = new EventObject { animationState = state };
            foreach (var l in list.ToArray())
            {
                try
                {
                    l(type, e);
                }
                catch (Exception ex)
                {
                    Debug.LogError("DragonBones stand-in: listener for '" + type + "' threw: " + ex);
                }
            }
        }
    }
}
