// Stands in for the Adjust analytics SDK (com.adjust.sdk.Adjust, with the game's saTrackEvent additions):
// the event tokens the game names, and tracking calls that send nothing.
namespace com.adjust.sdk
{
	public static class Adjust
	{
		public const string ADJUST_EVENT_CONTINUE = "ADJUST_EVENT_CONTINUE";
		public const string ADJUST_EVENT_DECK = "ADJUST_EVENT_DECK";
		public const string ADJUST_EVENT_GACHA = "ADJUST_EVENT_GACHA";
		public const string ADJUST_EVENT_PVP_FREE = "ADJUST_EVENT_PVP_FREE";
		public const string ADJUST_EVENT_PVP_OFFICIAL = "ADJUST_EVENT_PVP_OFFICIAL";
		public const string ADJUST_EVENT_QUEST = "ADJUST_EVENT_QUEST";
		public const string ADJUST_EVENT_TUTORIAL_CYCLE = "ADJUST_EVENT_TUTORIAL_CYCLE";
		public const string ADJUST_EVENT_TUTORIAL_FINISH = "ADJUST_EVENT_TUTORIAL_FINISH";
		public const string ADJUST_EVENT_TUTORIAL_GACHA = "ADJUST_EVENT_TUTORIAL_GACHA";
		public const string ADJUST_EVENT_TUTORIAL_GAME = "ADJUST_EVENT_TUTORIAL_GAME";
		public const string ADJUST_EVENT_TUTORIAL_STORY = "ADJUST_EVENT_TUTORIAL_STORY";

		/// <summary>Tracks an event by its token; nothing is sent.</summary>
		public static void saTrackEvent(string eventToken)
		{
		}

		/// <summary>Tracks the purchase of a shop item; nothing is sent.</summary>
		public static void saTrackEventWithItemCode(int itemCode)
		{
		}
	}
}
