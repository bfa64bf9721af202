// Stand-in for UnityEngine's AudioClip, AudioSource, AudioListener and UnityEngine.Audio's AudioMixer/AudioMixerGroup; nothing is heard, sources play for their clip's length (engine stand-in, not the real engine).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }

        public int frequency { get; private set; }

        public int channels { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The stream flag is ignored in this stub, and no sample data is held.
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    // Plays on the unscaled game clock (audio ignores Time.timeScale, as in Unity).
    public class AudioSource : Behaviour
    {
        AudioClip clipValue;
        bool playing;
        bool paused;
        float startClock;
        float startOffset;
        float pausedAt;
        float oneShotEnd;

        static float Clock
        {
            get { return Time.unscaledTime; }
        }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public AudioClip clip
        {
            get { return clipValue; }
            set
            {
                clipValue = value;
                playing = false;
                paused = false;
                startOffset = 0f;
            }
        }

        float ClipLength
        {
            get { return clipValue == null ? 0f : clipValue.length; }
        }

        float Elapsed
        {
            // Pitch is not applied, so a clip always advances in real time; in Unity a pitch other
            // than 1 changes how fast it plays.
            get { return Math.Max(0f, Clock - startClock); }
        }

        bool MainPlaying
        {
            get { return playing && !paused && clipValue != null && (loop || Elapsed < ClipLength); }
        }

        public bool isPlaying
        {
            get { return MainPlaying || (!paused && Clock < oneShotEnd); }
        }

        public float time
        {
            get
            {
                if (paused)
                {
                    return pausedAt;
                }
                if (!playing)
                {
                    return startOffset;
                }
                float e = Elapsed;
                if (loop && ClipLength > 0f)
                {
                    return e % ClipLength;
                }
                return e < ClipLength ? e : 0f;
            }
            set
            {
                if (paused)
                {
                    pausedAt = value;
                }
                else if (playing && MainPlaying)
                {
                    startClock = Clock - value;
                }
                else
                {
                    startOffset = value;
                }
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clipValue == null)
            {
                return;
            }
            float from = paused ? pausedAt : startOffset;
            startClock = Clock + delay - from;
            startOffset = 0f;
            playing = true;
            paused = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayOneShot(oneShot, 1f);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null)
            {
                // volumeScale is ignored in this stub; only the time the one-shot ends is kept.
                oneShotEnd = Math.Max(oneShotEnd, Clock + oneShot.length);
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            startOffset = 0f;
            oneShotEnd = 0f;
        }

        public void Pause()
        {
            if (MainPlaying)
            {
                pausedAt = time;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                startClock = Clock - pausedAt;
                paused = false;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;

        /// <summary>
        /// Setting this pauses no source in this stub; in Unity it pauses every source that does
        /// not ignore listener pause.
        /// </summary>
        public static bool pause { get; set; }
    }
}

namespace UnityEngine.Audio
{
    // A mixer holds its groups (by path, e.g. "Master/Bgm") and the values of its exposed parameters.
    public class AudioMixer : Object
    {
        readonly List<KeyValuePair<string, AudioMixerGroup>> groups = new List<KeyValuePair<string, AudioMixerGroup>>();
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public AudioMixer(string name, params string[] groupPaths)
        {
            this.name = name;
            foreach (string path in groupPaths)
            {
                string last = path.Substring(path.LastIndexOf('/') + 1);
                groups.Add(new KeyValuePair<string, AudioMixerGroup>(path, new AudioMixerGroup(this, last)));
            }
        }

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            List<AudioMixerGroup> found = new List<AudioMixerGroup>();
            foreach (KeyValuePair<string, AudioMixerGroup> g in groups)
            {
                if (g.Key.IndexOf(subPath, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    found.Add(g.Value);
                }
            }
            return found.ToArray();
        }

        public bool SetFloat(string name, float value)
        {
            // Any name is accepted and true returned in this stub; Unity returns false when the
            // mixer exposes no parameter of that name.
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            // A parameter never set through SetFloat gives false in this stub; Unity reports the
            // mixer's current value of any exposed parameter.
            return parameters.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get; private set; }
    }
}
