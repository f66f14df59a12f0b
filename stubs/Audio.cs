// Stand-in for Unity's audio (engine absent): nothing is heard. An AudioSource keeps its clip, its volume and whether
// it plays; each clip played prints one line to stdout: "[audio] CLIP at VOLUME".
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        float m_volume = 1f;
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }

        public void Play() { isPlaying = true; Print(clip); }
        public void PlayOneShot(AudioClip c) => Print(c);
        void Print(AudioClip c) => Console.WriteLine("[audio] " + (c != null ? c.name : "no clip") + " at " + m_volume.ToString("0.##", CultureInfo.InvariantCulture));
    }
}
