/*
 * Runs the cross fire step. For each side whose cross fire panel ID is set (not -1), PhaseMain
 * runs the before-cross-fire skill check, queues a cross fire request and then runs the after
 * check. The team of the first living unit in the speed order is handled first.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クロスファイアー
/// </summary>
public class MGPhase_CrossFire : MGPhaseBase
{
	//タイミングの種類
	protected override MGDef.SKILL.TIMING_CODE TimingCode { get { return MGDef.SKILL.TIMING_CODE.STEP_CROSS_FIRE; } }

	//---------------------------------------------------------------------------------
	//初期化処理

	protected override IEnumerator PhaseInit()
	{
        yield return null;
    }

	//---------------------------------------------------------------------------------
	//メイン処理

	protected override IEnumerator PhaseMain()
	{
		MGManager.InputData data = MGManager.TurnInputData;
		//どちらの発動フラグも立ってない場合は成功させる
		if( data._cfEnemyToPlayerPanelID == -1 && data._cfPlayerToEnemyPanelID == -1 ){ yield break; }

		//先行側以外もクロスファイアを発動する亊がありうる為
		//アクティブが居ない場合は終了する
		List<MGChrParam> prmList = MGManager.BattleInfo.GetBattleSpeedListCloneAliveOnly;
		// With no living unit in the speed list, there is no order to follow, so nothing is
		// requested.
		if( prmList.Count == 0 ){ yield break; }

		//敵味方のリクエストデータセット
		bool[] teams = new bool[]{ prmList[0].IsEnemy, !prmList[0].IsEnemy };
		foreach( bool isEnemy in teams )
		{
			// A pass is skipped when its direction's panel ID is -1. For example, if only
			// _cfPlayerToEnemyPanelID is set and an enemy leads, the enemy pass is skipped and
			// only the player request is queued.
			if(  isEnemy && data._cfEnemyToPlayerPanelID == -1 ){ continue; }
			if( !isEnemy && data._cfPlayerToEnemyPanelID == -1 ){ continue; }

			checkSkill(MGDef.SKILL.TIMING_CODE.STEP_BEFORE_PLAYER_CROSS_FIRE, isEnemy?MGDef.TEAM.ENEMY:MGDef.TEAM.PLAYER);
            MGManager.PhaseManager.SetCrossfireRequest(isEnemy);
			checkSkill(MGDef.SKILL.TIMING_CODE.STEP_AFTER_PLAYER_CROSS_FIRE, isEnemy?MGDef.TEAM.ENEMY:MGDef.TEAM.PLAYER);
        }

        yield return null;
    }

	//---------------------------------------------------------------------------------------
	//終了処理

	protected override IEnumerator PhaseEnd(){
		yield return null;
	}
}
