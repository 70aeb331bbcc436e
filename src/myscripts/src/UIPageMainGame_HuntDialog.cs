/*
 * A carousel of capture items for a hunt. UIInit creates one item object per captureItemInfo entry
 * with a positive count. It restores the last chosen position stored on the content stack under
 * huntItemIndex, centres that item, makes it the turn's hunt item and shows its capture rate.
 * Whenever the centring component reports a centred item, DragItemObject repeats that selection.
 * The arrow buttons only move the index and re-centre; the hunt item ID is set in DragItemObject.
 * UpdateItemList drops items whose count reached zero and clamps the index. Deleting the page
 * removes the capture-rate text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;

public class UIPageMainGame_HuntDialog : UIAnimatorPageAppBase
{
	/// <summary>
	/// フレーム画像オブジェクト参照
	/// </summary>
	[SerializeField]
	GameObject _frame	= null;

	/// <summary>
	/// ゲットできるものがないとき表示されるText
	/// </summary>
	[SerializeField]
	GameObject _noneText			= null;

	/// <summary>
	/// ScrollView参照
	/// </summary>
	[SerializeField]
	UIScrollView _scrollview		= null;

	/// <summary>
	/// Grid参照
	/// </summary>
	[SerializeField]
	UIGrid _grid					= null;

	/// <summary>
	/// CenterOnChild参照
	/// </summary>
	[SerializeField]
	UICenterOnChild _center			= null;

	/// <summary>
	/// キャンセルボタン参照
	/// </summary>
	[SerializeField]
	UIButton _btCancel				= null;

	/// <summary>
	/// 左矢印ボタン参照
	/// </summary>
	[SerializeField]
	UIButton _btLeft				= null;

	/// <summary>
	/// 右矢印ボタン参照
	/// </summary>
	[SerializeField]
	UIButton _btRight				= null;

	/// <summary>
	/// 捕獲アイテムオブジェクトに登録した、データのリスト
	/// </summary>
	List<API_battle_getBattleInfo.captureItemInfo>	_dataList		= new List<API_battle_getBattleInfo.captureItemInfo>();

	/// <summary>
	/// 捕獲アイテムオブジェクト
	/// </summary>
	List<MGObject_HuntItem>							itemObjList		= new List<MGObject_HuntItem>();

	/// <summary>
	/// 現在選択しているアイテムのオブジェクト
	/// </summary>
	MGObject_HuntItem								_currentItem	= null;

	/// <summary>
	/// 選択中のアイテムのオブジェクト内番号
	/// </summary>
	int												_itemIndex		= 0;

	/// <summary>
	/// _dataList keeps every entry, including zero-count ones, so its positions need not line up
	/// with itemObjList.
	/// </summary>
	protected override IEnumerator UIInit()
	{
		// リストを用意
		_dataList = MGManager.BattleData.BattleInfo.captureItemInfo;

		// 捕獲アイテムデータの数分オブジェクトを生成
		foreach( var info in _dataList )
		{
			// 0個は処理しない
			if( info.COUNT <= 0 ) continue;

			GameObject gm = SACustomBehaviour.CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_MGOBJECT_HUNTITEM" ), _grid.transform );
			MGObject_HuntItem item = gm.GetComponent<MGObject_HuntItem>();
			item.SetItemData( info );

			// アイテムリストにつっこんでおく
			itemObjList.Add( item );
		}

		// 捕獲アイテム１個以下は矢印演出を無効
		if( itemObjList.Count <= 1 )
		{
			_scrollview.enabled = false;
			_btLeft.gameObject.SetActive( false );
			_btRight.gameObject.SetActive( false );
		}

		// グリッドを再配置
		_grid.repositionNow = true;

		// 1フレーム送る
		yield return 0;

		// This check runs one frame after the grid reposition was requested, so centring acts on
		// laid-out positions.
		if( itemObjList.Count > 0 )
		{
			// 一つ以上アイテムがあるなら設定して表示

			// 初期アイテムを変更
			var obj = ContentRoot.Stack.get( "huntItemIndex" );
			// A missing stored index means 0. A stored index is one written by an earlier opening
			// of this dialog.
			int index = (obj == null ) ? 0 : (int)obj;

			// A stored index past the end of the current list falls back to the first item. For
			// example, stored 3 with 2 items picks index 0.
			if( itemObjList.Count > index )
			{
				_currentItem = itemObjList[index];
			}
			else
			{
				_currentItem = itemObjList[0];
			}
			_itemIndex = itemObjList.IndexOf( _currentItem );

			// 対象のアイテムを中央に来るようにして
			_center.CenterOn( _currentItem.gameObject.transform );

			// 対象のアイテムを設定する
			MGManager.TurnInputData.SetHuntItemID( _currentItem.ItemData.ITEM_CODE );
			// The checked index is written back so that a later opening starts on the same item.
			ContentRoot.Stack.set( "huntItemIndex", itemObjList.IndexOf( _currentItem ) );

			// アイテムが中央に来たら後処理
			_center.onCenter = DragItemObject;

			// 捕獲率を初期化
			MGManager.BattleInfo.CreateHuntRaitoText( _currentItem.ItemData.ITEM_EASE_CAUGHT, 0, MGObject_TextBase.TEXT_COLOR.WHITE );
		}
		else
		{
			// 一つもアイテムがないなら表示するものを非表示にする
			_frame.SetActive( false );
			_noneText.SetActive( true );
		}

		yield return 0;
	}

	/// <summary>
	/// アイテムを移動させた時の処理
	/// </summary>
	void DragItemObject( GameObject gm )
	{
		// SE再生
		MGManager.PlaySound( "RES_ID_SE_UI_WINDOW" );

		// gm is the object the centring component settled on, and it is read as an
		// MGObject_HuntItem.
		MGObject_HuntItem item = gm.GetComponent<MGObject_HuntItem>();
		_currentItem = item;
		// Max keeps _itemIndex at 0 or above even if IndexOf returns -1, because the arrow buttons
		// index the list with it.
		_itemIndex = Mathf.Max( 0, itemObjList.IndexOf( _currentItem ) );

		// 対象のアイテムを設定する
		MGManager.TurnInputData.SetHuntItemID( _currentItem.ItemData.ITEM_CODE );
		ContentRoot.Stack.set( "huntItemIndex", itemObjList.IndexOf( _currentItem ) );

		// 捕獲率を更新して再表示
		MGManager.BattleInfo.CreateHuntRaitoText( _currentItem.ItemData.ITEM_EASE_CAUGHT, 0, MGObject_TextBase.TEXT_COLOR.WHITE );
	}

	/// <summary>
	/// Removes the capture-rate text created by UIInit and DragItemObject before the base teardown
	/// runs.
	/// </summary>
	protected override void UIOnDelete ()
	{
		// 捕獲率の削除
		MGManager.BattleInfo.DeleteHuntRaitoText();

		base.UIOnDelete ();
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch (btn.name)
		{
			case "btCancel":
				MGManager.Page.HuntCancel();
				break;

			case "btAllowRight":
				{
					// 終わってたら無処理
					if( itemObjList.Count == 0 ) return;

					MGManager.PlaySound( "RES_ID_SE_UI_WINDOW" );

					// 終端から終端戻る時処理変更
					if( _itemIndex == itemObjList.Count - 1 )
					{
						// Wraps from last to first. For example, with 3 items index 2 becomes 0.
						_itemIndex = 0;
					}
					else
					{
						_itemIndex++;
					}

					_center.CenterOn( itemObjList[_itemIndex].gameObject.transform );
				}

				break;

			case "btAllowLeft":
				{
					// 終わってたら無処理
					if( itemObjList.Count == 0 ) return;

					MGManager.PlaySound( "RES_ID_SE_UI_WINDOW" );

					// 終端から終端戻る時処理変更
					if( _itemIndex == 0 )
					{
						// Wraps from first to last. For example, with 3 items index 0 becomes 2.
						_itemIndex = itemObjList.Count - 1;
					}
					else
					{
						_itemIndex--;
					}

					_center.CenterOn( itemObjList[_itemIndex].gameObject.transform );
				}

				break;
		}
	}

	// アイテムの一覧を更新する
	public void UpdateItemList()
	{
		// Items to remove are collected first and removed in a second pass, because removing from
		// itemObjList inside its own foreach would invalidate the enumerator.
		var removeList = new List<MGObject_HuntItem>();

		foreach (var item in itemObjList)
		{
			if (item.ItemCount <= 0)
			{
				removeList.Add( item );
			}
		}

		foreach (var removeItem in removeList)
		{
			itemObjList.Remove( removeItem );
			GameObject.Destroy( removeItem.gameObject );
		}

		// Clamps the index into the shrunken list, or to 0 when the list is empty. For example,
		// index 4 with 3 items left becomes 2.
		_itemIndex = Mathf.Min( _itemIndex, Mathf.Max( 0, itemObjList.Count - 1 ) );

		// リスト再設定
		_grid.repositionNow = true;
	}

	protected override void GNaviSetting()
	{
	}
}
