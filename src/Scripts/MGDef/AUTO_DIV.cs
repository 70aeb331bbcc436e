// The game's own definition, missing from the first commit, written from its callers: whether the battle plays itself (battle info autoDiv, BattleInfo.AutoDiv).
namespace MGDef
{
	public enum AUTO_DIV
	{
	}
}
