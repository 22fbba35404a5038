// Stand-in for the Unity engine (not the game's code): sound, lights, lines and sprites only
// record their state (clip played, colour, line points) so that a run can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>Every clip played, one-shots included, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            played.Add(clip);
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            played.Add(clip);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class Sprite : Object
    {
    }
}
