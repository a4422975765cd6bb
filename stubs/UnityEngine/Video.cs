// Stand-in for the Unity engine: VideoPlayer (no video: playback reaches its end on the next frame, and again each frame while looping).
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public bool isLooping, playOnAwake = true;
        public bool isPlaying { get; private set; }
        bool begun;

        static VideoPlayer() { UnityHost.BeforeFrame += Tick; }

        static void Tick()
        {
            foreach (VideoPlayer v in FindObjectsOfType<VideoPlayer>()) if (v.enabled) v.Advance();
        }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        void Advance()
        {
            if (!begun) { begun = true; isPlaying |= playOnAwake; return; }
            if (!isPlaying) return;
            isPlaying = isLooping;
            if (loopPointReached != null) loopPointReached(this);
        }
    }
}
