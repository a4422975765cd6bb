// Stand-in for the Unity engine: audio sources and the listener (keep what is set, play nothing).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool ignoreListenerVolume;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
