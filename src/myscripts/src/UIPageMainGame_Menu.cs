/*
 * An in-battle menu whose buttons change meaning in watch mode, which UIInit decides once from the
 * battle type. When watching, it relabels the buttons and shows the battle ID. btBack waits for
 * the content root to go idle and runs watchingEnd, and btEnd only closes. Otherwise btBack and
 * btAgain close the menu. btEnd closes the menu and then opens a confirmation, and a yes answer
 * forces a player-leaving result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class UIPageMainGame_Menu : UIAnimatorPageAppBase
{
	[SerializeField]
	private UILabel _rightText;

	[SerializeField]
	private UILabel _leftText;

	[SerializeField]
	private UILabel _text;

	[SerializeField]
	private GameObject battleIdObj;

	private bool isWatching;

	protected override IEnumerator UIInit()
	{
		isWatching = MGManager.BattleData.BTType == Competition_Data.BattleType.Watching;

		if (isWatching)
		{
			// 観戦バトル
			_rightText.text = "観戦中断";
			_leftText.text = "閉じる";
			_text.text = MGManager.BattleData.BTID.ToString();
			this.battleIdObj.gameObject.SetActive (true);
		}

		yield return 0;
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch (btn.name)
		{
			case "btBack":
				if (isWatching)
				{
					// 拍手を送信して終わる
					SAUtility.waitConditionsComplete(()=>{ return ContentRoot.IsStateIdle; }, ()=>
					{
							base.StartCoroutine( watchingEnd() );
					});
				}
				else
				{
					// やめる
					ContentRoot.BackPage();
				}
				break;
			case "btAgain":
				// ゲームに戻る
				ContentRoot.BackPage();
				break;
			case "btEnd":
				if (isWatching)
				{
					// 閉じる
					ContentRoot.BackPage();
				}
				else
				{
					// 諦める
					ContentRoot.BackPage();
					string mainMessage = "本当に諦めますか？";
					string subMessage = "※使用したアイテムは戻りません";
					// The warning that captured creatures will be discarded is added only when
					// IsNoHuntAction is false.
					if (!MGManager.BattleInfo.IsNoHuntAction) subMessage += "\n※捕獲中のクリーチャーは破棄されます";

					// The menu was closed just before this call. Waiting for idle lets that
					// transition finish before the dialog opens.
					SAUtility.waitConditionsComplete(()=>{ return ContentRoot.IsStateIdle; }, ()=>
					{
							Action<bool> callback = (bool isYes)=>{
								if (isYes)
								{
									MGManager.BattleInfo.SetForceResult( MGDef.RESULT_TYPE.PLAYER_LEAVING );
								}
							};
							UIPageCommon_YesNoDialogAddSub.openDialog(this.ContentRoot,"確認",mainMessage,subMessage, string.Empty,callback,"はい","いいえ",null);
					});
				}
				break;
		}
	}

	/// <summary>
	/// 観戦終了処理
	/// </summary>
	private IEnumerator watchingEnd()
	{
		// Prepares the applause list and sends the end-watch request. The coroutine then checks
		// every frame until EndWatchResult is non-null, and only then changes screen.
		MGManager.WatchManager.SetListApplause();

		// 拍手リストを送る
		MGManager.NetworkManager.SendDataRequest( MGNetWork.API_SEND.END_WATCH );

		// 返答待つ
		while( MGManager.NetworkManager.EndWatchResult == null )
		{
			yield return 0;
		}

		SAUISystemManager.setScreenChange("RES_ID_UISCREENWATCHING");
		yield break;
	}

	protected override void GNaviSetting()
	{
	}
}
