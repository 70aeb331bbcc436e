// The game's own definition, missing from the first commit, written from its callers: what a battle is evaluated on (MGManager.EvaluationManager.AddEvaluationPoint).
namespace MGDef
{
	public enum BATTLE_EVALUATION
	{
		ATTACK_AVOID,
		ATTACK_NOHIT,
	}
}
