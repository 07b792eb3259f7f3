using UnityEngine;

public class Catapult : MonoBehaviour
{
    public GameObject
        oStaticProjectile,      // projectile attached to catapult, visible at first
        oDynamicProjectile;      // projectile that fires from the catapult

	// ================================= PUBLIC ==================================

    public Catapult()
    {
    }

	// ================================== MAIN ===================================

    private void OnEnable()
    {
        oStaticProjectile.SetActive(true);
        oDynamicProjectile.SetActive(false);
    }

    private void FireTrigger()
    {
        oStaticProjectile.SetActive(false);
        oDynamicProjectile.SetActive(true);
    }

	// ================================ PROTECTED ================================

	// ================================= PRIVATE =================================

}
