/*
 * Scales a quad to fill the in-game camera's view at its distance, and converts screen points into
 * positions on that quad.
 */
using UnityEngine;

public class InputRaycastForRenderToTexture : MonoBehaviour {

	public Transform quad;
	public Camera ingameCamera;
	public bool checkObstruction;

	// Use this for initialization
	void Start () {
		// Frustum height at depth z is 2·tan(fov/2)·z: a field of view of 60 and z = 10 give
		// 11.55, and a 16:9 screen then gives a width of about 20.5.
		float height = Mathf.Tan( (Mathf.Deg2Rad * ingameCamera.fieldOfView) / 2) * quad.localPosition.z * 2;
		float aspect = (float)Screen.width / Screen.height;
		float width = height * aspect;
		quad.localScale = new Vector3(width, height);
	}

	public Vector3 RenderTextureRaycastConversion (Vector3 screenPoint)
	{
		Ray ray = ingameCamera.ScreenPointToRay(screenPoint);
		Debug.DrawRay(ray.origin, ray.direction*100, Color.green);

		Plane plane = new Plane (quad.transform.forward, quad.transform.position);
		float distance;
		// A NaN vector signals a miss; it is also returned when checkObstruction finds a collider
		// up to 0.1 short of the plane.
		if ( !plane.Raycast(ray, out distance ) ){
			return new Vector3(float.NaN, float.NaN, float.NaN);
		}
		
		Vector3 hitpoint = ray.origin + (ray.direction * distance);
		

		if (checkObstruction && Physics.Raycast (ray, distance - 0.1f)) {
			return new Vector3(float.NaN, float.NaN, float.NaN);
		}
		
		Debug.DrawLine (Vector3.zero, hitpoint, Color.red);
		Vector3 localHit = quad.transform.InverseTransformPoint (hitpoint);
		// Adding half a unit makes the quad's centre come out as (0.5, 0.5).
		Vector3 parsedhitPoint = localHit + new Vector3 (0.5f, 0.5f, 0);
		return parsedhitPoint;
	}
}
