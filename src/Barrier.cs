/*
 * Alternates a top and a bottom barrier on a sine clock, with each side active for BarrierDuration
 * seconds. Visuals switch when the sine changes sign, and each collider lags by its configured
 * delay. Reset runs on Awake and OnEnable, so the top side starts active.
 */
using UnityEngine;

public class Barrier : MonoBehaviour {

	[Tooltip("The collider when the top barrier is active.")]
	public GameObject oColliderTop;

	[Tooltip("The collider when the bottom barrier is active.")]
	public GameObject oColliderBottom;

	[Tooltip("The visuals for the top barrier.")]
	public GameObject oVisualsTop;

	[Tooltip("The visuals for the bottom barrier.")]
	public GameObject oVisualsBottom;

	[Tooltip("How long (in seconds) before switching between the top and bottom barriers.")]
	public float BarrierDuration = 1.0f;

	[Tooltip("If true the barrier visuals are vfx, otherwise they are geometry.")]
	public bool BarrierIsVfx = true;

	[Tooltip("The delay (in seconds) between activating the barrier and its collider (for vfx).")]
	public float ColliderOnDelay = 0.0f;

	[Tooltip("The delay (in seconds) between de-activating the barrier and its collider (for vfx).")]
	public float ColliderOffDelay = 0.0f;

	bool topOn = false;

	void Awake()
	{
		Reset();
	}

	void Update () {
		// Half a sine period equals BarrierDuration: with 1 second, sin is non-negative from 0 to
		// 1 s (top) and negative from 1 to 2 s (bottom).
		float speed = Mathf.PI / this.BarrierDuration;

		float sine	= Mathf.Sin( Time.time * speed );
		// Delays become sine thresholds on the same clock: an on-delay of 0.25 s with a 1 s
		// duration gives sin(π/4) ≈ 0.71, so the top collider enables 0.25 s into its half.
		float on	= Mathf.Sin( this.ColliderOnDelay * speed );
		float off	= Mathf.Sin( this.ColliderOffDelay * speed );

		if (!topOn && sine >= 0.0f)
		{
			topOn = true;
			StartBarrier(this.oColliderTop, this.oVisualsTop);
			StopBarrier(this.oColliderBottom, this.oVisualsBottom);
		}
		else
		if (topOn && sine < 0.0f)
		{
			topOn = false;
			StopBarrier(this.oColliderTop, this.oVisualsTop);
			StartBarrier(this.oColliderBottom, this.oVisualsBottom);
		}

		// The outgoing bottom collider stays on until sin passes the off threshold. The two tests
		// for the bottom half mirror these two, using negated thresholds.
		if (topOn && oColliderBottom.activeSelf && sine > off) {			
			this.oColliderBottom.SetActive(false);
		}

		if (topOn && !oColliderTop.activeSelf && sine > on) {			
			this.oColliderTop.SetActive(true);
		}

		if (!topOn && oColliderTop.activeSelf && sine < -off) {
			this.oColliderTop.SetActive(false);
		}

		if (!topOn && !oColliderBottom.activeSelf && sine < -on) {
			this.oColliderBottom.SetActive(true);
		}
	}

	void OnEnable()
	{
		Reset();
	}

	void Reset()
	{
		this.topOn = true;

		this.StartBarrier(this.oColliderTop, this.oVisualsTop);		
		this.oColliderTop.SetActive(true);

		this.StopBarrier(this.oColliderBottom, this.oVisualsBottom);
		this.oColliderBottom.SetActive(false);
	}

	void StartBarrier(GameObject collider, GameObject visuals)
	{
		if (this.BarrierIsVfx)
		{
			ParticleSystem[] vfx = visuals.GetComponentsInChildren<ParticleSystem>();

			for (int v = 0; v < vfx.Length; v++)
				vfx[v].Play();
		}
		else			
			visuals.SetActive(true);
	}

	void StopBarrier(GameObject collider, GameObject visuals)
	{
		if (this.BarrierIsVfx)
		{
			ParticleSystem[] vfx = visuals.GetComponentsInChildren<ParticleSystem>();

			for (int v = 0; v < vfx.Length; v++)
				vfx[v].Stop();
		}
		else			
			visuals.SetActive(false);
	}
}
