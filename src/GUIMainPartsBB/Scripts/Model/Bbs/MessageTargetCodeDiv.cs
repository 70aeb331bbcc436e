// The game's own definition, missing from the first commit, written from its callers: the kind of board a message belongs to (the BBS_TYPE of the bbs APIs, "bbs_type" in their requests).
public enum MessageTargetCodeDiv
{
	User,
	Item,
	Disciple,
	FreeBattle,
	Rank,
	Period,
	Quest,
	Mine,
	Emblem,
	StageMaker,
	World,
	SEC_USER = User,
	SEC_MASCOT = Disciple,
}
