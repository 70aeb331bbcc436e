// The game's own code, missing from the first commit, written from its callers: what the battle's actions share.
// PlayAttributeSound plays an attack's hit sound, named after the attacker's effect like the hit effect
// (SkillCode0010: effect "RES_ID_<EffectFilePath>", "_BAD" when the target resists; sound "RES_ID_SE_<EffectFilePath>").
public class MGActionBase
{
	public static void PlayAttributeSound(MGChrParam attacker, MGChrParam target)
	{
		if (string.IsNullOrEmpty(attacker.EffectFilePath))
		{
			return;
		}
		string resID = "RES_ID_SE_" + attacker.EffectFilePath;
		if (MGChrParam.CheckCompatibility(attacker, target) == MGDef.ATTRIBUTE_IMPACT.WEAK)
		{
			resID += "_BAD";
		}
		MGManager.PlaySound(resID);
	}
}
