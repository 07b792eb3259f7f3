// Stand-in for UnityEngine.ParticleSystem (Unity engine): play state and start colour kept, no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        MinMaxGradient _startColor = Color.white;
        bool _playing;

        public struct MinMaxGradient
        {
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }

            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient { colorMin = c, colorMax = c }; }
        }

        // A handle: what is set on it changes the system.
        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) { _system = system; }

            public MinMaxGradient startColor { get { return _system._startColor; } set { _system._startColor = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        // Nothing plays on its own here; Play and Stop reach the child systems too, and a playing system runs until stopped.
        public bool isPlaying { get { return _playing; } }

        public void Play() { SetPlaying(true); }
        public void Stop() { SetPlaying(false); }

        void SetPlaying(bool on)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p._playing = on;
        }

        public bool IsAlive(bool withChildren)
        {
            if (!withChildren) return _playing;
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                if (p._playing) return true;
            return false;
        }
    }
}
