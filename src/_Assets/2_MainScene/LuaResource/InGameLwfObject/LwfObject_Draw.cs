/*
 * Plays the rematch dialog LWF movie. Each touch end plays a button sound and pushes a value into
 * the end-event observable, which is cast to a Subject, so listeners see the movie as ended.
 */
using LWF;
using UnityEngine;
using UniRx;

/// <summary>
/// 再戦ダイアログ用演出クラス
/// </summary>
public class LwfObject_Draw : WeldaNex.SALWFObjectBase
{
	#region LWF method

	protected override string LWFName
	{
		get { return "LWF_DRAW"; }
	}

	private void Awake()
	{
		OnTouchEndAsObservable().Subscribe(_ =>
        {
            WeldaNex.SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
            ((Subject<UniRx.Unit>)OnEndEventAsObservable()).OnNext(UniRx.Unit.Default);
        });

        _isInitEnd = true;
	}

	#endregion
}
