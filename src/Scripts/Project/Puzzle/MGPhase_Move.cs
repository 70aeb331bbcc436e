/*
 * The attack phase gives each character, fastest first, one turn to act. Skipped and dead
 * characters still get their turn slot. The speed icon list is refreshed as turns pass, and each
 * turn waits until the action has finished before the next starts. After the phase ends, the base
 * class requests STEP_ATTACK timing skills.
 */
using System.Collections;
using System.Collections.Generic;

public class MGPhase_Attack : MGPhaseBase
{
	/// <summary>
	/// STEP_ATTACK is what the base class passes to SetSkillRequest after PhaseEnd.
	/// </summary>
	protected override MGDef.SKILL.TIMING_CODE TimingCode
	{
		get { return MGDef.SKILL.TIMING_CODE.STEP_ATTACK; }
	}

	protected override IEnumerator PhaseInit()
	{
		yield return 0;
	}

	protected override IEnumerator PhaseMain()
	{
		//速度順アイコン表示用　攻撃実行と消化量
		List<MGChrParam> prmList = MGManager.BattleInfo.GetBattleSpeedListClone;
		// The icons are shown once before any turn with false, then with true after each turn.
		MGManager.Page.SetSpeedIconList(prmList, false);
		while (prmList.Count > 0)
		{
			MGChrParam prm = prmList[0];
			// Dead characters get no request but still go through the wait and the icon update
			// below.
			if (!prm.IsDead)
			{
				bool isSkip = false;
				//エネミーチーム
				if (prm.IsEnemy)
				{
					// Any value other than -1 marks the enemy side's turn as skipped.
					if (MGManager.TurnInputData._cfEnemyToPlayerPanelID != -1)
					{
						//カウンタースキルを遅らせるためにスキップ対象とする
						isSkip = true;
					}
				}
				//プレイヤー・ロストバトル敵チーム
				else
				{
					// For the player side, either field being set other than -1 causes the skip.
					if (MGManager.TurnInputData._cfPlayerToEnemyPanelID != -1 || MGManager.TurnInputData._huntPanel != -1)
					{
						//カウンタースキルを遅らせるためにスキップ対象とする
						isSkip = true;
					}
				}

				if(!isSkip)
				{
					// Skill division NONE and timing NONE form the request for the character's
					// ordinary action.
					MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.SKILL_DIV.NONE, MGDef.SKILL.TIMING_CODE.NONE, prm);
				}
			}

			// Yielding once gives the request a frame to start before CheckActionEnd is polled.
			yield return 0;
			while (!CheckActionEnd())
			{
				yield return 0;
			}

			// The icons are refreshed before the finished character is removed, so the list passed
			// here still includes it.
			MGManager.Page.SetSpeedIconList(prmList, true);
			prmList.Remove(prm);
		}

		// The list is empty by this point, so this last call clears the speed icons.
		MGManager.Page.SetSpeedIconList(prmList, true);

	}

	protected override IEnumerator PhaseEnd()
	{
		yield return 0;
	}
}
