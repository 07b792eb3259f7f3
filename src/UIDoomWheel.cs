/*
 * Drives a UI camera around a displayed Doomwheel model. HighlightPart picks a per-part anchor
 * transform as the camera's target, and Update eases the camera there, then keeps it drifting in
 * small random shakes around that point. AcquireModel and ReleaseModel show and hide the Player
 * object returned by UIController for this view, and OverrideUpgradeVisuals forwards upgrade
 * previews to it.
 */
using System;
using UnityEngine;

public class UIDoomWheel : MonoBehaviour 
{
	public enum Part
    {
        BANNER,
        BELLOWRAT,
		COMPRESSOR,
		CORE,
		FRAME,
		RAM,
		RATS,
		WHEEL,
		LIGHTNING,
		THRUSTER,
		BASE,
        MAINMENU
	}
	
	public Camera oCamera;
	
	[Header("Camera Transforms")]
	public Transform oBaseTransform;
	public Transform oBannerTransform;
	public Transform oBellowsTransform;
	public Transform oCompressorTransform;
	public Transform oCoreTransform;
	public Transform oFrameTransform;
	public Transform oRamTransform;
	public Transform oRatsTransform;
	public Transform oWheelTransform;
	public Transform oLightningTransform;
	public Transform oThrusterTransform;
	public Transform oMainTransform;

    private const float _lerpTime      = 0.5f;
    /// <summary>
    /// Radius of the sphere around the target in which each shake point is picked.
    /// </summary>
    private const float _shakeAmount   = 0.25f;
    private const float _maxShakeTime  = 2.0f;
    private const float _minShakeTime  = 1.0f;
    /// <summary>
    /// Length of the current shake interval, also used as the smoothing time toward the shake
    /// point.
    /// </summary>
    private float _curShakeTime;
    
    private Vector3 _startPos, _targetPos;
    private Quaternion _startRot, _targetRot;
    private Vector3 _shakePos;
    private float _nextShake;
	/// <summary>
	/// Shared by both SmoothDamp calls, so speed carries over when a transition turns into shaking.
	/// </summary>
	private Vector3 _velocity;
    private bool _transitioning;

	private void Awake() 
	{
        _startPos = oBaseTransform.position;
        _startRot = oBaseTransform.rotation;
        
        _targetPos = _startPos;
        _targetRot = _startRot;

		oCamera.transform.rotation = oBaseTransform.rotation;
		oCamera.transform.position = oBaseTransform.position;
		// Start and target both equal the base anchor here, so Update sees a total distance of
		// zero and animates no transition.
		HighlightPart (Part.BASE, false);
        
		_velocity = Vector3.zero;
        _transitioning = false;
	}

	public void AcquireModel()
	{
		Player pDoomwheel = UIController.GetInstance().GetDoomwheel();
		if(pDoomwheel != null)
		{
			// Resets the model and its visuals to the origin with no rotation before enabling it
			// for UI display.
			pDoomwheel.transform.localPosition = Vector3.zero;
			pDoomwheel.transform.rotation = Quaternion.identity;

			pDoomwheel.oVisuals.transform.localPosition = Vector3.zero;
			pDoomwheel.oVisuals.transform.rotation = Quaternion.identity;
			
			pDoomwheel.SetForUI(true);
			pDoomwheel.gameObject.SetActive(true);
		}
	}
	
	public void ReleaseModel()
	{
		Player pDoomwheel = UIController.GetInstance().GetDoomwheel();
		if(pDoomwheel != null)
		{
			pDoomwheel.SetForUI(false);
			pDoomwheel.gameObject.SetActive(false);
		}
	}

    private void Update()
    {
        // Handle Transitioning
        float totalDistance = Vector3.Distance(_startPos, _targetPos);
        float curDistance = Vector3.Distance(oCamera.transform.position, _targetPos);
        // Progress is the fraction of the start-to-target distance already covered: starting 10
        // units away and now 4 away gives 0.6. When start equals target, 0 divided by 0 gives NaN,
        // the test below fails, and the camera goes straight to shaking.
        float percentComplete = (totalDistance - curDistance) / totalDistance;

        if (_transitioning && percentComplete < 0.95f)
        {
            // Rotation follows position progress rather than time, so the camera turns in step
            // with how far it has moved.
            oCamera.transform.rotation = Quaternion.Slerp(_startRot, _targetRot, percentComplete);
            oCamera.transform.position = Vector3.SmoothDamp(oCamera.transform.position, _targetPos, ref _velocity, _lerpTime, 1000f);
        }
        else
        {
            _transitioning = false;

            // Handle Shaking
            if(Time.time > _nextShake)
            {
                // A new random point is chosen every 1 to 2 seconds, and the camera is damped
                // toward it over that same interval.
                _curShakeTime = UnityEngine.Random.Range(_minShakeTime, _maxShakeTime);
                _nextShake = Time.time + _curShakeTime;
                _shakePos = _targetPos + (UnityEngine.Random.insideUnitSphere * _shakeAmount);
            }
            // From 95 percent on, position is damped toward the current shake point at a max speed
            // of 1 unit per second.
            oCamera.transform.position = Vector3.SmoothDamp(oCamera.transform.position, _shakePos, ref _velocity, _curShakeTime, 1f);
        }
    }

    public void HighlightPart(Part part, bool immediate = false)
    {
        switch (part)
        {
            case Part.BANNER:
                _targetPos = oBannerTransform.position;
                _targetRot = oBannerTransform.rotation;
                break;
            case Part.BELLOWRAT:
                _targetPos = oBellowsTransform.position;
                _targetRot = oBellowsTransform.rotation;
                break;
            case Part.COMPRESSOR:
                _targetPos = oCompressorTransform.position;
                _targetRot = oCompressorTransform.rotation;
                break;
            case Part.CORE:
                _targetPos = oCoreTransform.position;
                _targetRot = oCoreTransform.rotation;
                break;
            case Part.FRAME:
                _targetPos = oFrameTransform.position;
                _targetRot = oFrameTransform.rotation;
                break;
            case Part.RAM:
                _targetPos = oRamTransform.position;
                _targetRot = oRamTransform.rotation;
                break;
            case Part.RATS:
                _targetPos = oRatsTransform.position;
                _targetRot = oRatsTransform.rotation;
                break;
            case Part.WHEEL:
                _targetPos = oWheelTransform.position;
                _targetRot = oWheelTransform.rotation;
                break;
            case Part.LIGHTNING:
                _targetPos = oLightningTransform.position;
                _targetRot = oLightningTransform.rotation;
                break;
            case Part.THRUSTER:
                _targetPos = oThrusterTransform.position;
                _targetRot = oThrusterTransform.rotation;
                break;
            case Part.MAINMENU:
                _targetPos = oMainTransform.position;
                _targetRot = oMainTransform.rotation;
                break;
            case Part.BASE:
            default:
                _targetPos = oBaseTransform.position;
                _targetRot = oBaseTransform.rotation;
                break;
        }

        // The transition starts from wherever the camera is now, even if a previous transition was
        // still under way.
        _startRot = oCamera.transform.rotation;
        _startPos = oCamera.transform.position;

        // An immediate change snaps the camera and sets start equal to target, so Update skips the
        // animation through the NaN case.
        if (immediate)
        {
            _startPos = _targetPos;
            _startRot = _targetRot;
            oCamera.transform.position = _targetPos;
            oCamera.transform.rotation = _targetRot;
        }

        _transitioning = true;
    }

	public void OverrideUpgradeVisuals( Part part, int level )
	{
		Player pPlayer = UIController.GetInstance().GetDoomwheel();
		pPlayer.oVisuals.OverrideUpgradeVisuals( part, level );
	}
}
