// The game's own class, missing from the first commit, written from its callers: a player of an arena match as the
// matching screen shows it (season, name, rating, emblem, deck name).
using System.Collections.Generic;

public class MatchingPlayerInfo
{
	public MatchingPlayerInfo(string userName, string periodText, string ratingText, List<EmblemParts> emblemPartsList, string deckName)
	{
		UserName = userName;
		PeriodText = periodText;
		RatingText = ratingText;
		EmblemPartsList = emblemPartsList;
		DeckName = deckName;
	}

	public string UserName { get; private set; }
	public string PeriodText { get; private set; }
	public string RatingText { get; private set; }
	public List<EmblemParts> EmblemPartsList { get; private set; }
	public string DeckName { get; private set; }
}
