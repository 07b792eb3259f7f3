/*
 * Decides when to ask for a store rating and handles the answer, keeping its state in GameState. A
 * non-empty RTAVersion means the app is rated, and RTARemind holds a postpone time as text.
 */
using UnityEngine;

public class RateThisAppManager{
	
	//after a time period, if the user has not already rated the app, and they do not have a hate on the app, it will show here and ask them to rate the app
	
	public RateThisAppManager(){}
	
	/// <summary>
	/// Shows the prompt only when the app is not rated, any saved remind time has passed, and at
	/// least five regions are unlocked.
	/// </summary>
	public static bool ShouldShowPrompt(){
		//Already rated
		if(!string.IsNullOrEmpty(GameState.GetInstance().RTAVersion))
			return false;
		//Remind time not yet reached
		if(!string.IsNullOrEmpty (GameState.GetInstance().RTARemind)){
			
			// Parses the text that RemindLater wrote with ToString. Text that cannot be parsed
			// throws here.
			System.DateTime remindTime = System.DateTime.Parse(GameState.GetInstance().RTARemind);
			
			DebugLog("Comparing time " + remindTime.ToString() + " to now " + System.DateTime.Now.ToString());
			
			// A result of zero or more means the remind time is now or still ahead, so the prompt
			// keeps waiting.
			int timeChangeResult = System.DateTime.Compare(remindTime, System.DateTime.Now);
			
			//Remind time has not reached yet
			if(timeChangeResult >= 0)
				return false;
		}
		//Have not reached number game of regions played
		if(GameState.GetInstance().GetNumRegionsUnlocked() < 5)
			return false;
		
		return true;
	}
	
	public static void ShowPrompt(){
		UIController.GetInstance().LoadRateThisApp();
	}
	
	static void HidePrompt(){
		UIController.GetInstance().UnloadRateThisApp();
	}
	
	//Rate
	public static void RateThisApp(){
		// Marked as rated first, so ShouldShowPrompt returns false from then on.
		MarkAsRated ();
		
		HidePrompt();
		
		string url = "market://details?id=com.daldavia.doomwheel";
		
		Application.OpenURL(url);
	}
	
	public static void RemindLater(bool hidePrompt = true){
		// Set at noon, the prompt can come back from noon five days later, local time.
		System.DateTime newRTARemind = System.DateTime.Now.AddDays(5);
		
		GameState.GetInstance().RTARemind = newRTARemind.ToString();
		
		DebugLog("Setting RTA remind to " + newRTARemind.ToString());
		
		if(hidePrompt)
			HidePrompt();
	}
	
	//Mark that we did take the survey
	static void MarkAsRated() {
		
		// Any non-empty value counts as rated.
		GameState.GetInstance().RTAVersion = Version.Number;
	}


	static void DebugLog(string message){
	}
	
}
