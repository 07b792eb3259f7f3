/*
 * Holds campaign entries keyed by string and loaded from the Game/Campaign text resource. Each
 * entry builds its dialogue string key from its warlord, story and step.
 */
using System;
using System.Collections.Generic;

public class Campaign
{
	public class CampaignInfo
	{
		public string Warlord;
		public int Story;
		public int Step;
		public string Portrait;
		public string Unlock;

		public string Dialogue
		{
			// Warlord "orcs", Story 7 and Step 3 give STR_STORY_ORCS_007_03. A null Warlord
			// throws.
			get { return "STR_STORY_" + Warlord.ToUpper() + "_" + Story.ToString("D3") + "_" + Step.ToString("D2"); }
		}
	}

	public Dictionary< string, CampaignInfo > List;

	public Campaign()
	{}

	public static Campaign Load ()
	{
		Campaign campaign = ResourceManager.DeserializeFromTextFile<Campaign>( "Game/Campaign", true );
		return campaign;
	}
}
