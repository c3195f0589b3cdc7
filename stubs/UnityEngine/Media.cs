// Stand-in for the Unity engine: animation clips, particle systems and audio, without pictures or sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        Dictionary<string, float> clips = new Dictionary<string, float>();
        string playing;
        float playStart;

        // The scene gives each clip its length in seconds.
        public void AddClip(string clipName, float length) { clips[clipName] = length; }

        public bool Play(string clipName)
        {
            if (!clips.ContainsKey(clipName))
            {
                return false;
            }
            playing = clipName;
            playStart = Time.time;
            return true;
        }

        public bool IsPlaying(string clipName)
        {
            return playing == clipName && Time.time - playStart < clips[clipName];
        }
    }

    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }

        public void Stop() { playing = false; }
    }

    // A sound played prints one line naming it; a looping one plays until it is stopped.
    public class AudioSource : Behaviour
    {
        public bool loop;
        bool playing;

        public bool isPlaying { get { return playing && loop; } }

        public void Play()
        {
            playing = true;
            Console.WriteLine("sound " + name);
        }

        public void Stop() { playing = false; }
    }
}
