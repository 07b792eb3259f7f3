/*
 * Forwards an animation event to OnImpact on this object or its ancestors.
 */
using UnityEngine;

public class ArtilleryShellAnimEvents : MonoBehaviour {
	public void OnImpactEvent()
	{
		SendMessageUpwards("OnImpact");
	}
}
