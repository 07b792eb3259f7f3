/*
 * Holds the thing definitions loaded from the Game/Things text resource, and derives each thing's
 * localization keys from its Id.
 */
using System;

public class Things
{
	public class ThingInfo
	{
		public string Id;
		public string Prefab;
		public string Category;
		public bool devOnly;

		public string Name
		{
			// Id "torch" gives STR_THING_TORCH here and STR_THING_TORCH_STANDALONE below.
			get { return "STR_THING_" + Id.ToUpper(); }
		}

		public string DescriptionForStandaloneUse
		{
			get { return "STR_THING_" + Id.ToUpper() + "_STANDALONE"; }
		}
	}

	public ThingInfo[] list;

	public Things()
	{}

	public static Things Load ()
	{
		Things things = ResourceManager.DeserializeFromTextFile<Things>( "Game/Things", true );
		return things;
	}
}
