/*
 * Randomize gives a block a random local height offset, depth offset, y rotation and uniform scale
 * within the configured limits. It keeps its x position and its x and z rotation.
 */
using UnityEngine;

public class Randomizer : MonoBehaviour {

	[Tooltip("The angle increment allowed for this block. Each instance will be rotated by a multiple of AllowedRotation.")]
	public float	AllowedRotation=0.0f;

	[Tooltip("The maximum depth offset allowed for this block [-AllowedDepthOffset,AllowedDepthOffset]")]
	public float	AllowedDepthOffset=0.0f;

	[Tooltip("The minimum (<0) or maximum (>0) height offset allowed for this block [AllowedHeightOffset,0] or [0,AllowedHeightOffset]")]
	public float	AllowedHeightOffset=0.0f;

	[Tooltip("The minimum (<1) or maximum (>1) scale allowed for this block [AllowedScale,1] or [1,AllowedScale]")]
	public float	AllowedScale=1.0f;

    public void Randomize () {
        float scale = transform.localScale.x;
        Vector3 position = transform.localPosition;
        Vector3 rotation = transform.localRotation.eulerAngles;
        
        // The height falls between 0 and AllowedHeightOffset on whichever side its sign points.
        // The depth maps [0,1] onto [−AllowedDepthOffset, AllowedDepthOffset].
        position.y =  Random.value * AllowedHeightOffset;
        position.z = (Random.value-0.5f) * 2 * AllowedDepthOffset;
        
        if( AllowedRotation > 0 )
        {
            // AllowedRotation 90 gives amount 4 and rotations 0, 90, 180 or 270; with 0, the
            // current y rotation is kept.
            int amount = (int)(360 / AllowedRotation);
            rotation.y = AllowedRotation * Random.Range( 0, amount );
        }
        
        // The scale falls between 1 and AllowedScale; 0.8 gives 0.8 to 1 and 1.5 gives 1 to 1.5.
        if( AllowedScale > 1 )
            scale = 1+Random.value * (AllowedScale-1);
        else
            scale = 1-Random.value * (1-AllowedScale);

        transform.localScale = Vector3.one * scale;
        transform.localPosition = position;
        transform.localRotation = Quaternion.Euler(rotation);
	}
}
