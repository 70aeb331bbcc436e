// The game's own code, missing from the first commit, written from its callers: keeps the hero mastery a battle
// earns (kills, painted panels, HP recovered, shield guards, status errors given, joining an official game). A point
// counts only in the kind of battle it is given for (all callers give PvP); value is its amount where it has one.
using System.Collections.Generic;
using MGDef;
using WeldaNex;

public class MGHeroMasteryManager : SACustomBehaviour
{
	private readonly Dictionary<MASTERY_DIV, int> _count = new Dictionary<MASTERY_DIV, int>();
	private readonly Dictionary<MASTERY_DIV, int> _value = new Dictionary<MASTERY_DIV, int>();

	public void AddMasteryPoint(MASTERY_DIV div, Competition_Data.BattleType battleType = Competition_Data.BattleType.PvP, int value = 0)
	{
		if (MGManager.BattleData == null || MGManager.BattleData.BTType != battleType)
		{
			return;
		}
		int now;
		_count.TryGetValue(div, out now);
		_count[div] = now + 1;
		_value.TryGetValue(div, out now);
		_value[div] = now + value;
	}
}
