/*
 * Classifies the screen once at startup into a resolution tier and scale factor, fixes the
 * platform name and caches the aspect ratio, all in static fields other scripts read. Values are
 * never recomputed, and until Awake runs the getters return the defaults: factor 1, "unknown"
 * names and a 16:9 ratio.
 */
using UnityEngine;

public class Device : MonoBehaviour {

	[Tooltip("Force a specific resolution. Overrides the default resolution logic.")]
	public string ForcedResolutionInEditor = string.Empty;
	
	public static float ResolutionFactor{
		get { return _resolutionFactor; }
	}
	
	public static string Resolution{
		get { return _resolution; }
	}
	public static string PlatformName{
		get { return _platformName; }
	}
	
	public static float aspectRatio{
		get { return _aspectRatio; }
	}
	
	private static float _resolutionFactor = 1;

	private static string _resolution = "unknown";
	private static string _platformName = "unknown";
	private static float _aspectRatio = 16f/9f;
	
	void Awake () {

		
		string deviceInfo = SystemInfo.deviceName;
		deviceInfo += " / " + SystemInfo.deviceType;
		deviceInfo += " / " + SystemInfo.operatingSystem;
		
		DetectPlatform ();
		deviceInfo += " / " + _platformName;

		DetectResolution ();
		deviceInfo += " / " + _resolution;
		
		//Cache the true aspect ratio on launch
		_aspectRatio = (float)Screen.width / Screen.height;
	}

	
	//The method for detecting platform can be completely changed if needed.
	private void DetectPlatform(){

		_platformName = "android";
	}

	//The method for detecting resolution can be completely changed if needed.
	//Rules: Resolution will not switch midgame, determined only once on app start
	//       Resolution must be set by this point, because other scripts use this script in Awake()
	private void DetectResolution(){

		// Only the width decides the tier: 2048 and up is "ud", 800 to 2047 is "hd", below 800 is
		// "sd"; a 1280-wide screen gets "hd".
		if(Screen.width >= 2048)
			_resolution = "ud";
		else if(Screen.width >= 800)
			_resolution = "hd";
		else
			_resolution = "sd";

		// Keeps the tier lowercase so the string comparisons in SetResolutionFactorForResolution
		// match.
		_resolution = _resolution.ToLower ();
		
		// Runs after the tier is set, because the factor is derived from it.
		SetResolutionFactorForResolution();
	}

	private void SetResolutionFactorForResolution(){
		
		// "ud" gives 2, "sd" gives 0.5, and anything else, including "hd", gives 1.
		if(_resolution == "ud")
		   _resolutionFactor = 2f;
		else if(_resolution == "sd")
			_resolutionFactor = 1f / 2f;
		else
			_resolutionFactor = 1f;
		
		
		//These values can be tweaked further if needed.
	}
	
}
