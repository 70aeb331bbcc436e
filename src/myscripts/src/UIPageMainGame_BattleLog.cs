/*
 * Mirrors the shared battle log as a grid of icons and shows the current log turn. UIInit builds
 * one icon per existing entry. Each frame UIUpdate first refreshes the turn label. Once MGManager
 * reports that initialisation has ended, UIUpdate then either destroys every icon when the log has
 * been emptied, or appends icons for entries added since the last frame. Icons match log entries
 * by position, and only entries past the current icon count get new icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;

public class UIPageMainGame_BattleLog : UIAnimatorPageAppBase
{
	[SerializeField]
	UIGrid _grid;

	[SerializeField]
	UILabel _labelTurn;

	[SerializeField]
	UIScrollView _scrollView;

	List<MGObject_UIBattleLogIcon>	_battleLogList	= new List<MGObject_UIBattleLogIcon>();

	int _currentTurn = 0;

	protected override IEnumerator UIInit()
	{
		// リストができているなら既存ログを生成
		for (int i = 0; i < MGManager.LogManager.BattleLogList.Count; ++i)
		{
			MGObject_UIBattleLogIcon icon = CreateLogIcon( MGManager.LogManager.BattleLogList[i] );
			_battleLogList.Add( icon );
		}

		_grid.repositionNow = true;

		yield return 0;
	}

	protected override void UIUpdate()
	{
		if (_currentTurn != MGManager.LogManager.LogTurn)
		{
			_currentTurn = MGManager.LogManager.LogTurn;
			// The label is rewritten only when the turn value has changed, not every frame.
			_labelTurn.text = "TURN " + _currentTurn.ToString();
		}

		if (!MGManager.InitEnd) return;

		// ログが存在していないなら生成ログを削除してこれ以降の処理を無視する
		if (MGManager.LogManager.BattleLogList.Count == 0)
		{
			// 生成ログが存在しているならそれを削除
			if (_battleLogList.Count == 0) return;

			// 生成ログを削除
			foreach (var log in _battleLogList)
			{
				GameObject.Destroy(log.gameObject);
			}

			_battleLogList.Clear();
			_scrollView.ResetPosition();
			// The emptied grid is put back at its fixed starting offset after the scroll view is
			// reset.
			_grid.gameObject.transform.localPosition = new Vector3( 0, -335, 0 );

			// 余剰メモリを削除する
			Resources.UnloadUnusedAssets();
			System.GC.Collect();

			return;
		}


		// ログ数が変わっていたらログを再構築
		if (MGManager.LogManager.BattleLogList.Count != _battleLogList.Count)
		{
			// Starting at the current icon count creates icons only for new entries. For example,
			// 3 icons and 5 entries creates icons for entries 3 and 4.
			for (int i = _battleLogList.Count; i < MGManager.LogManager.BattleLogList.Count; ++i)
			{
				MGObject_UIBattleLogIcon icon = CreateLogIcon(MGManager.LogManager.BattleLogList[i]);
				_battleLogList.Add( icon );
			}

			_grid.repositionNow = true;

			// 余剰メモリを削除する（１個でもログが増えるとメモリを削除する）
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}

	MGObject_UIBattleLogIcon CreateLogIcon( MGBattleLogManager.BattleLog logData )
	{
		string resID = "RES_ID_MGOBJECT_UIBATTLELOGICON";
		// Enemy entries use the prefab whose resource ID ends in _ENEMY, and all other entries use
		// the base ID.
		if (logData._isEnemy) resID += "_ENEMY";

		var obj = SACustomBehaviour.CreateWork( MGManager.PrefabManager.get<GameObject>( resID ), _grid.transform );
		var icon = obj.GetComponent<MGObject_UIBattleLogIcon>();

		icon.SetLogData( logData );

		return icon;
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch(btn.name)
		{
			case "bt_back":
				ContentRoot.BackPage();
				break;
		}
	}

	protected override void GNaviSetting()
	{
	}
}
