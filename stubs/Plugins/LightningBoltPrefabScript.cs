// Stand-in for DigitalRuby.ThunderAndLightning's LightningBoltPrefabScript: keeps its destination; a bolt draws nothing.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPrefabScript : MonoBehaviour
    {
        public GameObject Destination;

        public void Trigger() { }
    }
}
