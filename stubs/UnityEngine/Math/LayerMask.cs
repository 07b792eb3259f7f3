// Stand-in for UnityEngine.LayerMask (Unity engine): layer bit masks from the project's layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// A fixed table here; Unity takes layer names from the project's settings.
        /// </summary>
        static readonly string[] _layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "EnemyPlatform" };

        int _mask;

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int i = System.Array.IndexOf(_layers, n);
                if (i >= 0 && n != "") mask |= 1 << i;
            }
            return mask;
        }

        public static implicit operator int(LayerMask m) { return m._mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { _mask = i }; }
    }
}
