using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    public enum SoundType
    {
        voice,
        soundFx
    }

    /// <summary>
    /// Holds the game's clips in layers ("VOICE", "SFX") and plays them.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager instance;

        private readonly Dictionary<string, SoundLayer> layers = new Dictionary<string, SoundLayer>
        {
            { "VOICE", new SoundLayer() },
            { "SFX", new SoundLayer() },
        };

        private readonly List<AudibleSound> sounds = new List<AudibleSound>();

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                instance = new SoundManager();
            }
            return instance;
        }

        /// <summary>
        /// Stops every sound and drops the instance with all its clips.
        /// </summary>
        public static void reset()
        {
            if (instance != null)
            {
                instance.StopAll();
                instance = null;
            }
        }

        public SoundLayer getLayerByName(string name)
        {
            return layers[name];
        }

        public SoundClip addSound(AudioClip clip, string layer)
        {
            SoundClip soundClip = new SoundClip(this, clip);
            layers[layer].Add(soundClip);
            return soundClip;
        }

        public SoundClip addSound(AudioClip clip, SoundType type)
        {
            return addSound(clip, LayerName(type));
        }

        public List<SoundClip> addSounds(AudioClip[] clips, string layer)
        {
            List<SoundClip> list = new List<SoundClip>();
            foreach (AudioClip clip in clips)
            {
                list.Add(addSound(clip, layer));
            }
            return list;
        }

        public List<SoundClip> addSounds(AudioClip[] clips, SoundType type)
        {
            return addSounds(clips, LayerName(type));
        }

        /// <summary>
        /// Starts a new playing of the clip on its own object.
        /// </summary>
        public AudibleSound Play(SoundClip soundClip)
        {
            GameObject go = new GameObject("sound: " + soundClip.Name);
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = soundClip.Clip;
            AudibleSound sound = go.AddComponent<AudibleSound>();
            sound.Init(soundClip, source);
            sounds.Add(sound);
            source.Play();
            return sound;
        }

        public bool IsPlaying(SoundClip soundClip)
        {
            foreach (AudibleSound sound in sounds)
            {
                if (sound.SoundClip == soundClip && sound.IsPlaying)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Silences every playing sound; SoundComplete is not raised.
        /// </summary>
        public void StopAll()
        {
            foreach (AudibleSound sound in sounds)
            {
                // Skips sounds whose object is already gone (e.g. the scene was unloaded).
                if (sound)
                {
                    sound.Stop();
                }
            }
            sounds.Clear();
        }

        /// <summary>
        /// Drops the sounds that are no longer playing.
        /// </summary>
        public void CleanUp()
        {
            sounds.RemoveAll(sound => !sound || !sound.IsPlaying);
        }

        private static string LayerName(SoundType type)
        {
            return type == SoundType.voice ? "VOICE" : "SFX";
        }
    }

    /// <summary>
    /// The clips of one layer.
    /// </summary>
    public class SoundLayer
    {
        private readonly List<SoundClip> clips = new List<SoundClip>();

        internal void Add(SoundClip clip)
        {
            clips.Add(clip);
        }

        /// <summary>
        /// The clip whose AudioClip currently has this name, or null.
        /// </summary>
        public SoundClip getSoundByName(string name)
        {
            return clips.Find(clip => clip.Clip.name == name);
        }
    }

    /// <summary>
    /// A clip known to the SoundManager.
    /// </summary>
    public class SoundClip
    {
        private readonly SoundManager manager;

        public AudioClip Clip { get; }

        public string Name => Clip.name;

        internal SoundClip(SoundManager manager, AudioClip clip)
        {
            this.manager = manager;
            Clip = clip;
        }

        public AudibleSound Play()
        {
            return manager.Play(this);
        }
    }

    /// <summary>
    /// One playing of a clip through an AudioSource on its own object.
    /// </summary>
    public class AudibleSound : MonoBehaviour
    {
        public delegate void SoundCompleteDelegate(AudibleSound sound);

        /// <summary>
        /// Raised once when the clip has played to its end (not when it is stopped).
        /// </summary>
        public event SoundCompleteDelegate SoundComplete;

        private AudioSource source;
        private bool done;

        internal SoundClip SoundClip { get; private set; }

        internal bool IsPlaying => !done && source.isPlaying;

        public float Length => SoundClip.Clip.length;

        internal void Init(SoundClip soundClip, AudioSource audioSource)
        {
            SoundClip = soundClip;
            source = audioSource;
        }

        internal void Stop()
        {
            if (!done)
            {
                done = true;
                source.Stop();
                Destroy(gameObject);
            }
        }

        private void Update()
        {
            if (!done && !source.isPlaying)
            {
                done = true;
                SoundComplete?.Invoke(this);
                Destroy(gameObject);
            }
        }
    }
}
