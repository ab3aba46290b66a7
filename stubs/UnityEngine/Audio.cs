// Stand-in for UnityEngine (Unity engine): AudioSource and AudioClip. Not Unity: no sound;
// each sound started prints a line with its clip's name.
using System.IO;

namespace UnityEngine {
    /// <summary>A sound: name and length (from the wav header; 0 when it has none).</summary>
    public sealed class AudioClip : Object {
        public float length { get; private set; }

        /// <summary>A clip of lengthSamples samples (silent here).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? lengthSamples / (float)frequency : 0 };

        internal static AudioClip FromWav(string file) {
            var c = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            var b = File.ReadAllBytes(file);
            if (b.Length >= 44 && b[0] == 'R' && b[8] == 'W') {
                int bytesPerSec = System.BitConverter.ToInt32(b, 28);
                if (bytesPerSec > 0) c.length = (b.Length - 44) / (float)bytesPerSec;
            }
            return c;
        }
    }

    /// <summary>Plays clips as state: isPlaying from Play until Stop/Pause or the clip's end (unless it loops;
    /// a clip of length 0 never ends). With playOnAwake, it plays its clip whenever it becomes enabled.</summary>
    public sealed class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool mute, loop, playOnAwake = true;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startedAt;

        public bool isPlaying => playing && (loop || clip == null || clip.length <= 0 || Time.time - startedAt < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f));

        internal override void Enabled() { if (playOnAwake && clip != null) Play(); }

        bool CanPlay() {
            if (isActiveAndEnabled) return true;
            Engine.Log("[AudioSource] Can not play a disabled audio source");
            return false;
        }

        public void Play() {
            if (!CanPlay()) return;
            playing = true;
            startedAt = Time.time;
            Engine.Log("[AudioSource] Play " + (clip == null ? "(no clip)" : clip.name));
        }
        public void PlayOneShot(AudioClip oneShot) {
            if (!CanPlay() || oneShot == null) return;
            Engine.Log("[AudioSource] PlayOneShot " + oneShot.name);
        }
        public void Pause() => playing = false;
        public void Stop() => playing = false;
    }
}
