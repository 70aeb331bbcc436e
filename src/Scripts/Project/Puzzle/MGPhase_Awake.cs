/*
 * An awakening phase that needs no setup or teardown. Its main stage goes over every character in
 * speed order and queues an awaken request for each one whose awaken check passes. TimingCode is
 * NONE, so the base class issues no timing skill afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using Skill;

public class MGPhase_Awake : MGPhaseBase
{
	protected override MGDef.SKILL.TIMING_CODE TimingCode
	{
		get { return MGDef.SKILL.TIMING_CODE.NONE; }
	}
	
	protected override IEnumerator PhaseInit()
	{
		yield return 0;
	}

	protected override IEnumerator PhaseMain()
	{
		// This list is not limited to living characters, so GetCheckAwake decides for dead ones
		// too.
		List<MGChrParam> prmList = MGManager.BattleInfo.GetBattleSpeedListClone;
		foreach (var prm in prmList)
		{
			if (prm.GetCheckAwake())
			{
				MGManager.PhaseManager.SetAwakeRequest(prm);
			}
		}

		yield return 0;
	}

	protected override IEnumerator PhaseEnd()
	{
		yield return 0;
	}
}
