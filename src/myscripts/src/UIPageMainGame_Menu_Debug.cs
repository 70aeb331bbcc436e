/*
 * A debug menu for a running battle. Buttons whose names contain btUnit open a unit-edit page for
 * that cell's character. The other buttons can mark nine field patterns for one side, fill a
 * side's tension gauge, or max a side's charge. They can also force a win, loss or draw and close,
 * toggle the no-damage flag, swap the game-mode and unit-mode panels, or start the auto-change
 * coroutine. UpdataUnitData fills the unit cells with living characters on init and again on every
 * resume, such as after the unit page closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class UIPageMainGame_Menu_Debug : UIAnimatorPageAppBase
{

	[SerializeField]
	private UILabel _isNoDamageLabel;

	[SerializeField]
	private GameObject _gameModeObject;

	[SerializeField]
	private GameObject _unitModeObject;

	[SerializeField]
	private List<MGDebug_UnitCell> _enemyUnitList;

	[SerializeField]
	private List<MGDebug_UnitCell> _playerUnitList;

	protected override IEnumerator UIInit()
	{
		// 全滅ダメージ：Label
		_isNoDamageLabel.text = (MGManager.BattleInfo.IsNoDamage) ? "有効化" : "無効化";

		// バトルメンバー取得
		UpdataUnitData();

		yield return 0;
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		List<int> patternList = new List<int>();

		// The prefix is matched with Contains rather than in the switch, so every cell button
		// matches whatever follows btUnit, and none of them hits a switch case.
		if (btn.name.Contains ("btUnit"))
		{
			var cell = btn.GetComponent<MGDebug_UnitCell>();

			ContentRoot.PageOpen( "RES_ID_UIPAGEMAINGAME_UNITDEBUG", new UIPageMainGame_UnitDebug.Sender(){ Param = cell.Param }, true );
		}

		switch (btn.name)
		{
			case "btBack":
				ContentRoot.BackPage();
				break;
			case "btGuardianPlayer":
				// Nine indices, 0 to 8, are passed as the player list, with null for the enemy
				// list.
				for( int i = 0; i < 9; i++ ) patternList.Add( i );
				MGManager.StageInfo.Field3DWork.updateFieldRideEvenOnceFlg( patternList, null, false );
				break;
			case "btGuardianEnemy":
				for( int i = 0; i < 9; i++ ) patternList.Add( i );
				MGManager.StageInfo.Field3DWork.updateFieldRideEvenOnceFlg( null, patternList, false );
				break;
			case "btCrossFirePlayer":
				MGManager.Page.P_TensionGauge.SetPoint( 100 );
				break;
			case "btCrossFireEnemy":
				MGManager.Page.E_TensionGauge.SetPoint( 100 );
				break;
			case "btChargePlayer":
				// false targets the player side and true targets the enemy side.
				MGManager.BattleInfo.SetMaxChage( false );
				break;
			case "btChargeEnemy":
				MGManager.BattleInfo.SetMaxChage( true );
				break;
			case "btWin":
				MGManager.BattleInfo.SetForceResult( MGDef.RESULT_TYPE.ENEMY_LEAVING );
				ContentRoot.BackPage();
				break;
			case "btLose":
				MGManager.BattleInfo.SetForceResult( MGDef.RESULT_TYPE.PLAYER_LEAVING );
				ContentRoot.BackPage();
				break;
			case "btDraw":
				MGManager.BattleInfo.SetForceResult( MGDef.RESULT_TYPE.FORCE_DROW );
				ContentRoot.BackPage();
				break;
			case "btNoDamage":
				MGManager.BattleInfo.IsNoDamage = !MGManager.BattleInfo.IsNoDamage;
				_isNoDamageLabel.text = (MGManager.BattleInfo.IsNoDamage) ? "有効化" : "無効化";
				break;
			case "btChange":
				_gameModeObject.SetActive( !_gameModeObject.activeSelf );
				_unitModeObject.SetActive( !_unitModeObject.activeSelf );
				break;
			case "btAuto":
				StartCoroutine( MGManager.Page.changeAuto() );
				break;
		}
	}

	protected override void GNaviSetting()
	{
	}

	/// <summary>
	/// Refreshes the cells after returning from the unit page, where a unit may have been edited or
	/// killed.
	/// </summary>
	protected override void OnResumeEnd()
	{
		// バトルメンバー取得
		UpdataUnitData();
	}

	void UpdataUnitData()
	{
		// リストのコピーを用意して、死亡キャラを除く
		var list = new List<MGChrParam>( MGManager.BattleInfo.FieldEnemies );
		// Dead characters are removed from a copy, so the battle's own lists stay unchanged.
		list.RemoveAll(( MGChrParam a ) => { return a.IsDead; });
		for( int i = 0; i < _enemyUnitList.Count; ++i )
		{
			if( i < list.Count )
			{
				_enemyUnitList[i].SetLabelText( list[i] );
			}
			else
			{
				// Cells past the living count are hidden. For example, 3 living enemies with 5
				// cells hides cells 3 and 4.
				_enemyUnitList[i].gameObject.SetActive( false );
			}
		}

		list = new List<MGChrParam>( MGManager.BattleInfo.FieldPlayers );
		list.RemoveAll( ( MGChrParam a ) => { return a.IsDead; } );
		for( int i = 0; i < _playerUnitList.Count; ++i )
		{
			if( i < list.Count )
			{
				_playerUnitList[i].SetLabelText( list[i] );
			}
			else
			{
				_playerUnitList[i].gameObject.SetActive( false );
			}
		}
	}

}
