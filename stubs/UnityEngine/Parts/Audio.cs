// Stand-in for UnityEngine.AudioSource, AudioListener and AudioClip (Unity engine): playback state only, nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool mute, ignoreListenerPause, ignoreListenerVolume;

        AudioClip _clip;
        bool _playing, _paused;

        // A new clip stops the one playing.
        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                if (value != _clip) _playing = _paused = false;
                _clip = value;
            }
        }

        // Playing from Play until Stop or Pause: with no audio output, clips never end.
        public bool isPlaying { get { return _playing && !_paused; } }

        public void Play() { _playing = true; _paused = false; }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { _playing = _paused = false; }
        public void Pause() { _paused = _playing; }
        public void UnPause() { _paused = false; }
    }
}
