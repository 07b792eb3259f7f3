/*
 * Drives the player's wheel visuals from values the caller passes in. Velocity turns the outer
 * ring, rudder wheel and cogs, and energy sets the wobble and damage effects. Explode and
 * ResetVisualDamage move three rigidbody parts between flying free and sitting at their anchors.
 * The wobble set by SetEnergy and the accumulated wheel angles are shared state read by
 * UpdateWheelsSpinning and cleared by ResetVisualDamage. Upgrade looks are delegated to ten
 * upgrade components.
 */
using UnityEngine;

public class PlayerVisuals : MonoBehaviour
{
	[Header("Render parts")]
	public GameObject oOuterRing;

	public GameObject oOuterIntact;
	public GameObject oOuterDamaged;

	public GameObject oRudderWheel;

	public GameObject[] oCogLarge;
	public GameObject[] oCogMedium;
	public GameObject[] oCogSmall;

	public GameObject oPilot;
	public GameObject oCrew;
	public GameObject oFlag;

	[Header("Upgrades")]
	public CoreUpgrade oCore;
	public DoomwheelUpgrade oRam;
	public BannerUpgrade oBanner;
	public ThrusterUpgrade oThrusters;
	public BellowRatUpgrade oBellowRat;
	public FrameUpgrade oFrame;
	public LightningUpgrade oLightning;
	public TankUpgrade oTank;
	public BigWheelUpgrade oBigWheel;
	public RatsUpgrade oRats;

	[Header("Anchors")]
	public Transform oRudderWheelAnchor;
	public Transform oCrewAnchor;
	public Transform oFlagAnchor;

	/// <summary>
	/// Tilt amplitude for BendWheel; SetEnergy only ever raises it, so it stays at its last value
	/// as energy recovers until ResetVisualDamage zeroes it.
	/// </summary>
	private float wheelWobble = 0;
	/// <summary>
	/// Radii used to turn linear velocity into spin; a smaller radius spins faster at the same
	/// velocity.
	/// </summary>
	private const float outerWheelRadius = 1f;
	private const float rudderWheelRadius = 0.6f;
	private const float smallCogRadius = 0.25f;
	private const float mediumCogRadius = 0.35f;
	private const float largestCogRadius = 0.41f;
	private const float cogDampening = 0.1f;

	/// <summary>
	/// Running totals of degrees turned, used by BendWheel as the phase of the wobble.
	/// </summary>
	private float _totalBigWheelAngle;
	private float _totalSmallWheelAngle;

	/// <summary>
	/// Phase multiplier in BendWheel; at 0.75 one wobble cycle spans 480 degrees of wheel turn.
	/// </summary>
	private float BendTimeAdj = 0.75f;

	/// <summary>
	/// SetEnergy switches on indices 0 to 3 and UpdateSlideSparks stops index 3, so the array needs
	/// at least four entries.
	/// </summary>
	public ParticleSystem[] oDamage;

	public float GetWheelWobble()
	{
		return wheelWobble;
	}

	void Start ()
	{
		
	}

	void Update ()
	{
		
	}

	public void ResetVisualDamage()
	{
		oRudderWheel.GetComponent<Rigidbody>().isKinematic = true;
		oRudderWheel.GetComponent<Rigidbody>().useGravity = false;
		oCrew.GetComponent<Rigidbody>().isKinematic = true;
		oCrew.GetComponent<Rigidbody>().useGravity = false;
		oFlag.GetComponent<Rigidbody>().isKinematic = true;
		oFlag.GetComponent<Rigidbody>().useGravity = false;

		oRudderWheel.transform.localPosition = oRudderWheelAnchor.localPosition;
		oRudderWheel.transform.localRotation = oRudderWheelAnchor.localRotation;
		oCrew.transform.localPosition = oCrewAnchor.localPosition;
		oCrew.transform.localRotation = oCrewAnchor.localRotation;
		oFlag.transform.localPosition = oFlagAnchor.localPosition;
		oFlag.transform.localRotation = oFlagAnchor.localRotation;

		wheelWobble = 0;
		_totalBigWheelAngle = 0;
		_totalSmallWheelAngle = 0;
			
		oOuterIntact.SetActive(true);
		oOuterDamaged.SetActive(false);
		for (int i = 0; i < oDamage.Length; i++)
		{
			oDamage[i].gameObject.SetActive(false);
		}
	}

	public void ResetVisualUpgrades()
	{
		// Each component re-reads its stored level itself; none change when the game state is
		// missing or not complete.
		oCore.OnReset();
		oRam.OnReset();
		oBanner.OnReset();
		oThrusters.OnReset();
		oBellowRat.OnReset();
		oFrame.OnReset();
		oLightning.OnReset();
		oTank.OnReset();
		oBigWheel.OnReset();
		oRats.OnReset();
	}

	public void UpdateRatsRunning(float velocity)
	{
		oRats.SetSpeed(velocity);
	}
		
	public void UpdateWheelsSpinning(float velocity)
	{
		// Adds this frame's turn to z and replaces x and y with the wobble tilt; for example,
		// wobble 2 at a total angle of 120 gives phase 90, so x = 2 and y = 0.
		Vector3 rot = oOuterRing.transform.localRotation.eulerAngles;
		float amount = WheelAngle(outerWheelRadius, velocity);
		rot.z -= amount;
		_totalBigWheelAngle += amount;
		rot = BendWheel(_totalBigWheelAngle, rot.z, GetWheelWobble());
		oOuterRing.transform.localRotation = Quaternion.Euler(rot);

		rot = oRudderWheel.transform.localRotation.eulerAngles;
		amount = WheelAngle(rudderWheelRadius, velocity);
		rot.z -= amount;
		_totalSmallWheelAngle += amount;
		rot = BendWheel(_totalSmallWheelAngle, rot.z, GetWheelWobble());
		oRudderWheel.transform.localRotation = Quaternion.Euler(rot);


		Vector3 dRot = Vector3.zero;

		for (int i = 0; i < oCogSmall.Length; i++)
		{
			dRot.z = -WheelAngle(smallCogRadius, velocity) * cogDampening;
			oCogSmall[i].transform.Rotate(dRot);
		}
		for (int i = 0; i < oCogMedium.Length; i++)
		{
			dRot.z = -WheelAngle(mediumCogRadius, velocity) * cogDampening;
			oCogMedium[i].transform.Rotate(dRot);
		}
		for (int i = 0; i < oCogLarge.Length; i++)
		{
			dRot.z = -WheelAngle(largestCogRadius, velocity) * cogDampening;
			oCogLarge[i].transform.Rotate(dRot);
		}
	}

	public void UpdateSlideSparks(float velocity)
	{
		// Only stops the sparks started at zero energy; a higher velocity does not restart them.
		if (velocity <= .01f)
		{
			oDamage[3].Stop();
		}
	}
		
	public void Jump()
	{
		Animator anim = this.GetComponent<Animator>();
		if (anim != null)
		{
			anim.SetTrigger("Jump");
		}
		anim = oPilot.GetComponent<Animator>();
		if (anim != null)
		{
			anim.SetTrigger("Jump");
		}
	}
		
	public void KillPilot()
	{
		Animator anim = oPilot.GetComponent<Animator>();
		if (anim != null)
		{
			anim.SetTrigger("Death");
		}
	}

	public void SetEnergy(float energy)
	{
		// Thresholds run from mild to severe so the last match wins: energy 0.3 sets 2 and then
		// 2.5, leaving wobble at 2.5.
		if (energy < .75f)
		{
			wheelWobble = 2;
		}
		if (energy < .5f)
		{
			wheelWobble = 2.5f;
		}
		if (energy < .25f)
		{
			wheelWobble = 3;
		}
		if (energy < .1f)
		{
			wheelWobble = 4;
		}

		if (energy < 0.5f)
		{
			oOuterDamaged.SetActive(true);
			oOuterIntact.SetActive(false);
		}
		else
		{
			oOuterDamaged.SetActive(false);
			oOuterIntact.SetActive(true);
		}

		// Effects are only switched on here, never off; energy 0.15 enables indices 2, 1 and 0,
		// and only ResetVisualDamage hides them again.
		if (energy <= 0f)
		{
			oDamage[3].gameObject.SetActive(true);
			oDamage[3].Play();
		}

		if (energy < 0.2f)
		{
			oDamage[2].gameObject.SetActive(true);
		}
		if (energy < 0.4f)
		{
			oDamage[1].gameObject.SetActive(true);
		}
		if (energy < 0.6f)
		{
			oDamage[0].gameObject.SetActive(true);
		}
	}

	public void Explode()
	{
		// Frees the three anchored parts as physics bodies, clears their rotation and launches
		// each with a fixed velocity toward +x.
		oRudderWheel.GetComponent<Rigidbody>().isKinematic = false;
		oRudderWheel.GetComponent<Rigidbody>().useGravity = true;
		oCrew.GetComponent<Rigidbody>().isKinematic = false;
		oCrew.GetComponent<Rigidbody>().useGravity = true;
		oFlag.GetComponent<Rigidbody>().isKinematic = false;
		oFlag.GetComponent<Rigidbody>().useGravity = true;

		oRudderWheel.transform.localRotation = Quaternion.identity;
		oCrew.transform.localRotation = Quaternion.identity;
		oFlag.transform.localRotation = Quaternion.identity;

		oRudderWheel.GetComponent<Rigidbody>().velocity = (Vector3.right * 20) + (Vector3.up * 15) + (Vector3.back * 10);
		oCrew.GetComponent<Rigidbody>().velocity = (Vector3.right * 15) + (Vector3.up * 17) + (Vector3.forward * 2);
		oFlag.GetComponent<Rigidbody>().velocity = (Vector3.right * 22) + (Vector3.up * 5) + (Vector3.back * 7);

	}

	public float GetOverallRPM(float velocity)
	{
		return WheelRPM(outerWheelRadius, velocity);
	}

	public void OverrideUpgradeVisuals(UIDoomWheel.Part part, int level)
	{
		// Resetting first undoes any earlier override on another part; an unknown part leaves just
		// the reset state.
		ResetVisualUpgrades();

		switch (part)
		{
		case UIDoomWheel.Part.CORE:     oCore.SetVisualsForLevel(level);        break;
		case UIDoomWheel.Part.RAM:      oRam.SetVisualsForLevel(level);         break;
		case UIDoomWheel.Part.BANNER:   oBanner.SetVisualsForLevel(level);      break;
		case UIDoomWheel.Part.THRUSTER: oThrusters.SetVisualsForLevel(level);   break;
		case UIDoomWheel.Part.BELLOWRAT: oBellowRat.SetVisualsForLevel(level);	break;
		case UIDoomWheel.Part.FRAME:    oFrame.SetVisualsForLevel(level);       break;
		case UIDoomWheel.Part.LIGHTNING: oLightning.SetVisualsForLevel(level);	break;
		case UIDoomWheel.Part.COMPRESSOR:	oTank.SetVisualsForLevel(level);	break;
		case UIDoomWheel.Part.WHEEL:		oBigWheel.SetVisualsForLevel(level);break;
		case UIDoomWheel.Part.RATS:		oRats.SetVisualsForLevel(level);	break;
		default:                                                                break;
		}
	}

	private float WheelRPM(float radius, float velocity)
	{
		// Velocity over circumference gives revolutions per second; radius 1 at velocity 6.283
		// gives 1 rps, which is 60 rpm.
		float circumference = 2 * Mathf.PI * radius;
		float rps = velocity / circumference;
		return rps * 60;
	}

	// rpm is rotations per minute 
	private float WheelAngle(float radius, float velocity)
	{
		float rpm = WheelRPM(radius, velocity);
		// At 60 rpm this is 360 degrees per second, so a 0.02 s frame turns 7.2 degrees.
		float degPerSec = rpm * (360f / 60f);

		return degPerSec * Time.deltaTime;
	}

	private Vector3 BendWheel(float angle, float z, float amount)
	{
		// As the angle grows, x and y trace a circle of radius amount, while z passes through
		// unchanged.
		float rad = angle * Mathf.Deg2Rad;
		float radBend = rad * BendTimeAdj;
		float x = Mathf.Sin(radBend) * amount;
		float y = Mathf.Cos(radBend) * amount;

		return new Vector3(x, y, z);
	}

	private void DebugLog(string message)
	{

	}

}
