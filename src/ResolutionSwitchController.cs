/*
 * At startup, for each atlas name, loads the default atlas and a variant suffixed with Device's
 * resolution tier in upper case. It then points the default at the variant through NGUI's
 * replacement, so widgets drawing the default atlas use the tier's art.
 */
using UnityEngine;

[RequireComponent (typeof (Device))]
public class ResolutionSwitchController : MonoBehaviour {

	/* We always scale everything to SD resolution (480 in height).
	 * UD will scale things down, SD and HD up.
	 * A resulting size of 1.0 results in a size of 480 in height.
	 * If this is not met, scaling will not be relative and sprites will be different sizes.
	 * To test the resolution change effect, make 2 copies of each type of atlases and put the appropriate suffix to
	 * mimic a HD atlas "HD" etc.
	 */
	
	public string[] Atlases;
#pragma warning disable 168

	public ResolutionSwitchController(){}
	
	void Awake(){
		
		for(int i = 0; i < Atlases.Length; i++){
			
			//We keep track of all his HD/UD/SD atlases as replacements to the "default" atlas
			UIAtlas defaultAtlasAsset = Resources.Load("UI/Atlases/" + Atlases[i], typeof(UIAtlas)) as UIAtlas;
			// On a 1280-wide screen the tier is "hd", so atlas "Main" looks for
			// "UI/Atlases/Main_HD". If either asset is missing, the default is left as it is.
			UIAtlas resolutionAtlas = Resources.Load("UI/Atlases/" + Atlases[i] + "_" + Device.Resolution.ToUpper(), typeof(UIAtlas)) as UIAtlas;

			//We don't need to switch atlases if we can't find the special atlas for this resolution
			if(defaultAtlasAsset != null && resolutionAtlas != null)
				defaultAtlasAsset.replacement = resolutionAtlas.GetComponent<UIAtlas>();
				
		}
		
		//clean up memory to reclaim unused space before loading
		Resources.UnloadUnusedAssets ();

	}
	
	void OnDestroy(){
	}
	
}
