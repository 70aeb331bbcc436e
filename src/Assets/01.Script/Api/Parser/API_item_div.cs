// The game's own definition, missing from the first commit, written from its callers: ITEM_DIV_CODE values of a character (501 is a hero everywhere in the code; 800 a servant, after CharacterThumbnailInfoMapper's comment).
public enum API_item_div
{
	HERO = 501,
	CREATURE = 800,
}
