// Plain stand-in for Unity 5's AudioSource, AudioClip and Animation, written for this project.
// No sound is made: a source records its clip and play state, and its play time advances with
// the host's frame step; a non-looping clip with a known length stops at its end.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Playing sources sit in a static list that Advance(dt) walks, moving each unpaused source's
    /// time by dt times pitch once its PlayDelayed delay is used up; a source that is destroyed,
    /// disabled or inactive leaves the list, and a looping clip wraps its time by the clip length.
    /// </summary>
    public sealed class AudioClip : Object
    {
        internal float mLength;
        internal int mFrequency = 44100;
        AudioClip() { }

        public float length => mLength;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { mName = name, mFrequency = frequency > 0 ? frequency : 44100, mLength = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public sealed class AudioSource : Behaviour
    {
        static readonly List<AudioSource> sPlaying = new List<AudioSource>();

        [SerializeField] AudioClip mClip;
        [SerializeField] float mVolume = 1f;
        [SerializeField] float mPitch = 1f;
        [SerializeField] bool mLoop;
        [SerializeField] bool mMute;
        bool mPlaying, mPaused;
        float mTime, mDelay;

        public AudioClip clip { get => mClip; set { if (value != mClip) { mPlaying = mPaused = false; mTime = 0f; } mClip = value; } }
        public float volume { get => mVolume; set => mVolume = Mathf.Clamp01(value); }
        public float pitch { get => mPitch; set => mPitch = value; }
        public bool loop { get => mLoop; set => mLoop = value; }
        public bool mute { get => mMute; set => mMute = value; }
        public bool isPlaying => mPlaying && !mPaused && mClip != null;
        public float time { get => mTime; set => mTime = value < 0f ? 0f : value; }
        public int timeSamples
        {
            get => (int)(mTime * (mClip != null ? mClip.mFrequency : 44100));
            set => mTime = (float)value / (mClip != null ? mClip.mFrequency : 44100);
        }

        // Plays from the current time (0 after Stop or the clip's end; a paused source resumes).
        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            if (mClip == null) return;
            if (!mEnabled || !mGameObject.activeInHierarchy) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            mPlaying = true;
            mPaused = false;
            mDelay = delay;
            if (!sPlaying.Contains(this)) sPlaying.Add(this);
        }

        public void Stop() { mPlaying = mPaused = false; mTime = 0f; }
        public void Pause() { if (mPlaying) mPaused = true; }
        public void UnPause() => mPaused = false;
        /// <summary>
        /// Empty in this stub, unlike Unity, where PlayOneShot plays the given clip once, scaled by
        /// volumeScale, without changing clip; here nothing is played, timed or recorded.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

        internal static void Advance(float dt)
        {
            foreach (var s in sPlaying.ToArray())
            {
                if (s.mDestroyed || !s.mPlaying || s.mClip == null) { s.mPlaying = false; sPlaying.Remove(s); continue; }
                if (!s.mEnabled || !s.mGameObject.activeInHierarchy) { s.Stop(); sPlaying.Remove(s); continue; }
                if (s.mPaused) continue;
                float step = dt * s.mPitch;
                if (s.mDelay > 0f) { float d = Mathf.Min(s.mDelay, step); s.mDelay -= d; step -= d; }
                s.mTime += step;
                float len = s.mClip.mLength;
                if (len > 0f && s.mTime >= len)
                {
                    if (s.mLoop) s.mTime %= len;
                    else { s.Stop(); sPlaying.Remove(s); }
                }
            }
        }

        internal static void ResetState() => sPlaying.Clear();
    }

    // Plays nothing: an animation ends as soon as it starts.
    public sealed class Animation : Behaviour
    {
        public bool Play() => true;
        public bool Play(string animation) => true;
        public void Stop() { }
        public bool isPlaying => false;
        public bool IsPlaying(string name) => false;
    }
}
