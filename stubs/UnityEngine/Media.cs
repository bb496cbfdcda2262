// Stand-in for Unity's audio, sprites, animator, particles and gizmos: no device behind them.
// They record what was asked, so the example's `show` and the tests can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>Stand-in only: every clip this source was asked to play, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => played.Add(oneShot);
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the state last asked for.</summary>
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
    }

    public class ParticleSystem : Component { }

    /// <summary>Editor drawing: no-ops here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
