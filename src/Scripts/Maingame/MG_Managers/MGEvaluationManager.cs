// The game's own code, missing from the first commit, written from its callers: counts what the battle is evaluated
// on: attacks avoided or missed (BATTLE_EVALUATION) and hits dealt and taken by attribute match (ATTRIBUTE_IMPACT,
// from MGChrParam.CheckCompatibility), as SkillCode0010's attack reports them.
using System.Collections.Generic;
using MGDef;
using WeldaNex;

public class MGEvaluationManager : SACustomBehaviour
{
	private readonly Dictionary<BATTLE_EVALUATION, int> _evaluationPoint = new Dictionary<BATTLE_EVALUATION, int>();
	private readonly Dictionary<ATTRIBUTE_IMPACT, int> _attackHitPoint = new Dictionary<ATTRIBUTE_IMPACT, int>();
	private readonly Dictionary<ATTRIBUTE_IMPACT, int> _receiveHitPoint = new Dictionary<ATTRIBUTE_IMPACT, int>();

	public void AddEvaluationPoint(BATTLE_EVALUATION div)
	{
		Add(_evaluationPoint, div);
	}

	public void AddAttackHitPoint(ATTRIBUTE_IMPACT impact)
	{
		Add(_attackHitPoint, impact);
	}

	public void AddReceiveHitPoint(ATTRIBUTE_IMPACT impact)
	{
		Add(_receiveHitPoint, impact);
	}

	private static void Add<TKey>(Dictionary<TKey, int> table, TKey key)
	{
		int count;
		table.TryGetValue(key, out count);
		table[key] = count + 1;
	}
}
