// Stand-in for the Unity engine (UnityEngine): particle systems, animators, audio clips and audio sources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        /// <summary>
        /// Each system counts as playing for exactly this long after it starts, whatever its
        /// duration, looping or particle count. Unity's isPlaying instead follows the simulation
        /// and stays true while a looping system keeps running.
        /// </summary>
        internal const float StandInPlaySeconds = 1f;
        private float _startTime;
        private bool _stopped = true;

        private bool StandInActive
        {
            get { return gameObject != null && gameObject.activeInHierarchy; }
        }

        private void StandInBegin()
        {
            _startTime = Time.time;
            _stopped = false;
        }

        // playOnAwake: a system plays when it is added to, cloned into or activated with an active object.
        internal override void StandInOnAdded()
        {
            base.StandInOnAdded();
            if (StandInActive) StandInBegin();
        }

        internal override void StandInAfterClone(Component original)
        {
            base.StandInAfterClone(original);
            _stopped = true;
            if (StandInActive) StandInBegin();
        }

        internal override void StandInActiveChanged(bool active)
        {
            base.StandInActiveChanged(active);
            if (active) StandInBegin();
            else _stopped = true;
        }

        public bool isPlaying
        {
            get { return StandInActive && !_stopped && Time.time - _startTime < StandInPlaySeconds; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (var ps in StandInSystems(withChildren))
                if (ps.StandInActive) ps.StandInBegin();
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (var ps in StandInSystems(withChildren))
                ps._stopped = true;
        }

        private IEnumerable<ParticleSystem> StandInSystems(bool withChildren)
        {
            if (!withChildren) return new[] { this };
            var list = new List<ParticleSystem> { this };
            foreach (var ps in GetComponentsInChildren<ParticleSystem>(true))
                if (!ReferenceEquals(ps, this)) list.Add(ps);
            return list;
        }

        public float startRotation { get; set; }

        public Color startColor { get; set; } = Color.white;
    }

    public partial class Animator : Behaviour
    {
        private HashSet<string> _triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            StandIn.Host.Triggers.Add((this, name));
            _triggers.Add(name);
        }

        /// <summary>
        /// Any name once passed to SetTrigger reads true here and stays true, because triggers are
        /// never consumed. Unity's GetBool reads the controller's bool parameter of that name.
        /// </summary>
        public bool GetBool(string name)
        {
            return name != null && _triggers.Contains(name);
        }

        internal override void StandInAfterClone(Component original)
        {
            base.StandInAfterClone(original);
            _triggers = new HashSet<string>(_triggers);
        }
    }

    public sealed partial class AudioClip : Object
    {
        private int _samples;
        private int _frequency;

        private AudioClip()
        {
        }

        public float length
        {
            get { return _frequency > 0 ? (float)_samples / _frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip();
            clip.name = name;
            clip._samples = lengthSamples;
            clip._frequency = frequency;
            return clip;
        }
    }

    public partial class AudioSource : Behaviour
    {
        private AudioClip _clip;
        private bool _playing;
        private float _playEnd;
        private bool _loop;

        public bool loop
        {
            get { return _loop; }
            set { _loop = value; }
        }

        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                if (!ReferenceEquals(_clip, value)) _playing = false;
                _clip = value;
            }
        }

        private bool StandInActive
        {
            get { return isActiveAndEnabled; }
        }

        internal override void StandInEnabledChanged()
        {
            base.StandInEnabledChanged();
            if (!enabled) _playing = false;
        }

        internal override void StandInActiveChanged(bool active)
        {
            base.StandInActiveChanged(active);
            if (!active) _playing = false;
        }

        internal override void StandInAfterClone(Component original)
        {
            base.StandInAfterClone(original);
            _playing = false;
        }

        public bool isPlaying
        {
            get { return _playing && _clip != null && StandInActive && (_loop || StandIn.Host.RealTime < _playEnd); }
        }

        public void Play()
        {
            if (!StandInActive)
            {
                Debug.LogWarning("audio source is off, nothing played");
                return;
            }
            if (_clip == null) { _playing = false; return; }
            StandIn.Host.AudioPlays.Add(_clip.name);
            _playing = true;
            _playEnd = StandIn.Host.RealTime + _clip.length;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
