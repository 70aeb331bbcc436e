/*
 * Runs the guardian step. PhaseMain takes the first unit in the speed order and calls Request for
 * that unit's team, then the other team. Request skips a team unless GetAllRideFlg is true for it.
 * Otherwise it runs the before-guardian skill check, queues the first GUARDIAN skill of the unit
 * BattleInfo returns, then runs the after check.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 援護
/// </summary>
public class MGPhase_Guardian : MGPhaseBase {
	//タイミングの種類
	protected override MGDef.SKILL.TIMING_CODE TimingCode { get { return MGDef.SKILL.TIMING_CODE.STEP_GUARDIAN; } }

	//---------------------------------------------------------------------------------
	//初期化処理

	protected override IEnumerator PhaseInit(){
		yield return null;
	}

	//---------------------------------------------------------------------------------
	//メイン処理

	protected override IEnumerator PhaseMain(){
		MGChrParam prm = MGManager.BattleInfo.GetBattleSpeedListClone[0];
		if( prm != null )
		{
			//先行側を送る
			Request(prm.IsEnemy?MGDef.TEAM.ENEMY:MGDef.TEAM.PLAYER);
			//後攻側を送る
			Request(!prm.IsEnemy?MGDef.TEAM.ENEMY:MGDef.TEAM.PLAYER);
		}

        yield return null;
    }

	//---------------------------------------------------------------------------------------
	//終了処理

	protected override IEnumerator PhaseEnd(){
		yield return null;
	}

	private void Request(MGDef.TEAM team)
	{
		//援護コマンドを持つエンハンスと対象探索
		//対象が居ない場合はスルーさせる
		if( !MGManager.StageInfo.GetAllRideFlg(team) ){ return; }
		checkSkill(MGDef.SKILL.TIMING_CODE.STEP_BEFORE_PLAYER_GUARDIAN, team);
		// If no unit or no GUARDIAN skill is found, no request is queued, but the after check
		// still runs, so the before and after checks stay paired.
		MGChrParam halpPrm = MGManager.BattleInfo.GetHaveGuardianInfoParam(team);
		if( halpPrm != null )
		{
			List<Skill.ParsedSkillMasterBase> skills = halpPrm.GetSelectSkill(MGDef.SKILL.SKILL_DIV.GUARDIAN);
			if( skills.Count > 0 )
			{
				MGManager.PhaseManager.SetGuardianRequest(halpPrm, skills[0]);//援護対象
			}
		}
		checkSkill(MGDef.SKILL.TIMING_CODE.STEP_AFTER_PLAYER_GUARDIAN, team);
	}
}
