/*
 * Runs the capture step. PhaseInit waits for MGManager.InitEnd, and PhaseMain queues a hunt
 * request on the phase manager only when this turn's input chose a hunt panel (_huntPanel is not
 * -1). PhaseEnd does nothing, and TimingCode is STEP_CAPTURE.
 */
using System.Collections.Generic;
using System.Collections;

using WeldaNex;

using static MGNetWork;

/// <summary>
/// 捕獲
/// </summary>
public class MGPhase_Capture : MGPhaseBase {
	//タイミングの種類
	protected override MGDef.SKILL.TIMING_CODE TimingCode { get { return MGDef.SKILL.TIMING_CODE.STEP_CAPTURE; } }

	//---------------------------------------------------------------------------------
	//初期化処理

	protected override IEnumerator PhaseInit()
	{
		while( !MGManager.InitEnd ){ yield return 0; }
    }

	//---------------------------------------------------------------------------------
	//メイン処理

	protected override IEnumerator PhaseMain()
	{
		//捕獲指定あり
		if( MGManager.TurnInputData._huntPanel != -1 )
		{
			//通信処理のデータセット
			MGManager.PhaseManager.SetHuntRequest();
		}

        yield return null;
	}

	//---------------------------------------------------------------------------------------
	//終了処理

	protected override IEnumerator PhaseEnd(){
		yield return null;
	}
}
