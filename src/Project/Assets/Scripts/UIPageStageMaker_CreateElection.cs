/*
 * Sets up the unit-placement step of a stage maker: a 3x3 field grid plus a row of substitute
 * slots, filled from the stage's unit list and its saved Election map. UIInit loads the thumbnail
 * prefab, spawns nine panel cells with thumbnails, and matches UnitIdList against the character
 * info. InitBehavior then places the units and wires drag-and-drop swapping through UniRx streams.
 * On Back or Next, SetElectionData writes the cells back into _stageInfo.Election before another
 * step page opens, and Next is refused while the field is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using System.Collections;
using UnityEngine;
using UniRx;

/// <summary>
/// Page for one step of stage creation; the shared _stageInfo carries placement data between steps.
/// </summary>
public class UIPageStageMaker_CreateElection : UIPageStageMaker_CreateBase
{
	#region constants.
	private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
	#endregion


	#region inspector members.
	[SerializeField]
	private UIWidget _swipeUnitCellRootWidget;
	[SerializeField]
	private List<UISprite> _substituteBackgroundList = new List<UISprite>();
	[SerializeField]
	private List<UIWidget> _substituteUnitCellRootWidgetList = new List<UIWidget>();
	#endregion


	#region value members.
	/// <summary>
	/// Floating thumbnail that follows the pointer and shows the dragged unit while a drag is in
	/// progress.
	/// </summary>
	private UICommonObject_CharacterThumbnail _swipeUnitCell;
	private List<UIWidget> _electedUnitCellRootWidgetList = new List<UIWidget>();
	/// <summary>
	/// Field thumbnails; the list index is the grid position and is used as the Election key.
	/// </summary>
	private List<UICommonObject_CharacterThumbnail> _electedUnitCellList;
	/// <summary>
	/// Substitute thumbnails; index i is stored under Election key -i-1.
	/// </summary>
	private List<UICommonObject_CharacterThumbnail> _substituteUnitCellList;
	private List<GameObject> _electFloorHideObjectList = new List<GameObject>();
	/// <summary>
	/// Unit data in UnitIdList order; entry 0 is placed in the centre cell by default.
	/// </summary>
	private List<ParsedData_ServantUniq> _charaData = new List<ParsedData_ServantUniq>();
	#endregion


	#region inspector members. (stage party musk wall)
	[SerializeField]
	private GameObject _panelObjectPrefab;
	[SerializeField]
	private Transform _panelObjectRoot;
	#endregion


	#region Overrides of UIPageStageMaker_CreateBase
	protected override IEnumerator UIInit ()
	{
		/* 親UIInit */
		yield return StartCoroutine (base.UIInit ());

		// >キャラアイコン読み込み
		Loader.Request(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
		// Loading must finish before Loader.Get can return the prefab.
		yield return new WaitWhile(() => !Loader.IsLoadEnd);

		GameObject thumbnailPrefab = Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
		
		// programmatically ref-03-n, create 9 cells of units.
		for (int i = 0; i < 9; i++)
		{
			// Column is i%3-1 and row is i/3-1, both in -1..1, scaled by 140 with y flipped; e.g.
			// i=5 gives (140, 0), and i=4 is the centre at (0, 0).
			GameObject go = SACustomBehaviour.CreateWork (_panelObjectPrefab, _panelObjectRoot, new Vector3 ((float)((i % 3 - 1) * 140), (float)((i / 3 - 1) * -140), 0.00f));
			this._electedUnitCellRootWidgetList.Add (go.GetComponent<UIWidget> ());
			this._electFloorHideObjectList.Add (go.GetComponentInChildren<UISprite> ().gameObject);
		}

		this._electFloorHideObjectList.ForEach(obj => obj.SetActive (false));
		// The template is hidden after the nine copies have been made from it.
		this._panelObjectPrefab.SetActive (false);

		// >プレハブの中から、指定した種類のオブジェクトを複数生成、リストで返す
		this._swipeUnitCell = UICommonObject_CharacterThumbnail.CreateThumbnail(
			thumbnailPrefab,
			this._swipeUnitCellRootWidget,
			false,
			false,
			true,
			false,
			false,
			true);
		// Each thumbnail is built on the root with the same index, so grid order 0..8 is kept.
		this._electedUnitCellList = this._electedUnitCellRootWidgetList.Select(rootWidget =>
			                               UICommonObject_CharacterThumbnail.CreateThumbnail(
				                               thumbnailPrefab,
				                               rootWidget,
				                               true,
				                               false,
				                               true,
				                               false,
				                               false,
				                               true)).ToList();

		this._substituteUnitCellList = this._substituteUnitCellRootWidgetList.Select(rootWidget => UICommonObject_CharacterThumbnail.CreateThumbnail(
			thumbnailPrefab,
			rootWidget,
			true,
			false,
			true,
			false,
			false,
			true)).ToList();

		// 各データ取得.
        List<API_common.charaInfo> charaInfo = new List<API_common.charaInfo> (_stageInfo.UnitInfo.aryCharaInfo);
        // Looping over UnitIdList first makes _charaData follow its order; an id with several
        // matching entries adds each one, and an id with no match adds nothing.
        for (int i = 0; i < _stageInfo.UnitIdList.Count; i++)
        {
            foreach (API_common.charaInfo unitInfo in charaInfo)
            {
                if (_stageInfo.UnitIdList [i] == unitInfo.ITEM_CODE)
                {
                    _charaData.Add (new ParsedData_ServantUniq (unitInfo, Loader));
                }
            }
        }

        // Runs only after _charaData is complete, since placement depends on it.
        this.InitBehavior();
    }

	protected override void UIButtonClicked(UIButton btn)
    {
        SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);

        switch (btn.name)
        {
			case "BackButton":

				this._endTransition = TRANSITION.BACK;

				// Waits until the content root is idle and this page is current, then saves the
				// placement and goes back to step 3.
				SAUtility.waitConditionsComplete(() => this.ContentRoot.IsStateIdle && this.ContentRoot.IsCurrent(this), () => {

					this.SetElectionData();
					this.ContentRoot.PageOpen(UIPageStageMaker_CreateBase.StepDic[STEP.STEP3], new Sender(){Transition= UIPageStageMaker_CreateBase.TRANSITION.BACK_START,StageInfo=this._stageInfo});
				});


				break;

			case "NextButton":

				this._endTransition = TRANSITION.NEXT;
			
				// At least one unit must be on the field to continue.
				if (this.GetFieldElectionCount() == 0)
				{

					UIPageCommon_OkDialog.openDialog(ContentRoot,"設定失敗","1体以上ユニットを配置して下さい");

					return;
				}


				SAUtility.waitConditionsComplete(() => this.ContentRoot.IsStateIdle && this.ContentRoot.IsCurrent(this), () => {

					this.SetElectionData();
					this.ContentRoot.PageOpen(UIPageStageMaker_CreateBase.StepDic[STEP.STEP5], new Sender(){Transition= UIPageStageMaker_CreateBase.TRANSITION.START,StageInfo=this._stageInfo});
				});

				break;

			case "InfoButton":				
				UIPageCommon_OkDialog.openDialog(ContentRoot,"ユニット配置","ユニットを1体～最大9体まで配置できます。");
				break;
        }
    }
	#endregion


	#region private methods

	private void InitBehavior()
	{
		// A saved layout is restored by key: non-negative keys are grid cells, and key -n is
		// substitute n-1, e.g. -1 goes to slot 0. Codes not found in _charaData are skipped.
		if (this._stageInfo.Election.Count > 0)
		{
			foreach (KeyValuePair<int,int> pair in this._stageInfo.Election)
			{
				foreach (ParsedData_ServantUniq unitInfo in this._charaData)
				{
					if (unitInfo.Code == pair.Value)
					{
						if (pair.Key < 0)
						{
							this._substituteUnitCellList [Math.Abs(pair.Key) - 1].CharacterInfo = unitInfo.ThumbnailInfo;
						}
						else
						{
							this._electedUnitCellList [pair.Key].CharacterInfo = unitInfo.ThumbnailInfo;
						}
					}
				}
			}
		}
		else
		{
			// With no saved layout, the first unit goes to centre cell 4 and unit j to substitute
			// j-1. This needs at least Count-1 substitute slots.
			for (int j = 0; j < this._charaData.Count; j++)
			{
				if (j > 0)
				{
					this._substituteUnitCellList [j - 1].CharacterInfo = this._charaData [j].ThumbnailInfo;
				}
				else// 自キャラを真ん中に
				{
					this._electedUnitCellList [4].CharacterInfo = this._charaData[j].ThumbnailInfo;
				}
			}
		}

		// 置き換え不可な場合、背景色をグレーに
		for (int i = 0; i < this._substituteUnitCellList.Count; i++)
		{
			// At least one unit must stay on the field, so at most Count-1 substitutes can ever be
			// filled. With 4 units, for example, slots 3 and up are greyed out.
			if (i >= this._charaData.Count - 1)
			{		

				this._substituteBackgroundList[i].color = new Color (0.5f, 0.5f, 0.5f);

				// 禁止マーク
				GameObject impossible = new GameObject ("impossible");
				impossible.transform.parent = this._substituteBackgroundList [i].transform;
				UISprite impossibleSprite = impossible.AddComponent<UISprite> ();
				impossible.transform.localPosition = new Vector3 (-9.0f, 9.0f, 0.0f);
				impossible.transform.localScale = Vector3.one;
				impossible.layer = this._substituteBackgroundList [i].cachedGameObject.layer;
				impossibleSprite.width = 106;
				impossibleSprite.height = 106;
				impossibleSprite.depth = this ._substituteBackgroundList [i].depth + 1;

				// The mark's sprite loads asynchronously, and the subscription is disposed
				// together with the sprite.
				SAResourceManager.LoadSpritePairAsObservable("RES_ID_QUESTSCREEN_ICO_05")
					.Subscribe(spritePair => spritePair.SetSprite(impossibleSprite))
					.AddTo(impossibleSprite);

				// Turning off the collider keeps drops and presses off the greyed slot.
				this._substituteUnitCellList [i].GetComponent<BoxCollider> ().enabled = false;
			}
		}
		
		// ドロップ先の GameObject を公開.
		var cellDropListenerList = this._electedUnitCellList.Concat(this._substituteUnitCellList)
			.Select(cell => cell.NGUIEventListener().OnDropAsObservable().Select(obj => cell))
			.ToList();

		#region MonoBehafior.Update.
		// Emits the pointer position every frame, but only while a touch is down on Android or
		// iPhone, or while the left mouse button is held elsewhere.
		IObservable<Vector2> pointerPositionStream = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			? Observable.EveryUpdate().Where(_ => Input.touchCount > 0).Select(_ => Input.touches[0].position)
			: Observable.EveryUpdate().Where(_ => Input.GetMouseButton(0)).Select(_ => new Vector2(Input.mousePosition.x, Input.mousePosition.y));

		// Moves the swipe cell under the pointer; the subscription lasts as long as this
		// component.
		pointerPositionStream
			.Select(pos => UICamera.currentCamera.ScreenToWorldPoint (pos)).Subscribe (pos => this._swipeUnitCell.CacheTransform.position = pos).AddTo(this);
		#endregion

		/*
		 * とりあえず Android だと onPress(true) → mouseDown の順で呼ばれてしまうので、
		 * mouseDown の中で onPress(true) を保持しておいてどうにかすることにしました。
		 * */
		var isPressd = false;
		// Per cell, a press on a living unit while no other drag runs waits for the first drag,
		// which shows the unit on the swipe cell, then for the release. After the release, the
		// first drop on any cell races a one-frame timer that yields null. Whichever comes first
		// resets the drag state. Take(1).Repeat re-arms the gesture, and a null result (released
		// outside any cell) is dropped.
		this._electedUnitCellList.Concat (this._substituteUnitCellList).ForEach (unitCell => {

			var eventListener = unitCell.NGUIEventListener ();
			eventListener.OnPressAsObservable()
			.Where(isPress => isPress && !isPressd && unitCell.CharacterInfo != null && unitCell.CharacterInfo.HP > 0)
			.Do (_ => SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f))
			.SelectMany(eventListener.OnDragAsObservable().Take(1))
			.Do (_ => {
				AppSound.PlaySE(AppSound.SEID.DIALOG_OPEN);
				isPressd = true;
				this._swipeUnitCell.CharacterInfo = unitCell.CharacterInfo;})
			.SelectMany (_ => eventListener.OnPressAsObservable().Where (isPress => !isPress))
			.SelectMany (_ => Observable.Amb(cellDropListenerList).Amb(Observable.TimerFrame(1, FrameCountType.Update).SelectMany(Observable.Return<UICommonObject_CharacterThumbnail>(null))))
			.Do (_ => {
				isPressd = false;
				this._swipeUnitCell.CharacterInfo = null;
				this._electFloorHideObjectList.ForEach(obj => obj.SetActive (false));})
			.Take(1)
			.Repeat()
			.Where(dropCell => dropCell != null)
			.Subscribe (dropCell => {

				// The two cells exchange contents, so a move into an empty cell leaves the source
				// empty. The substitutes are then compacted.
				if (!this.CheckFieldElectonMove(unitCell,dropCell))
					return;
				
				var dragInfo = unitCell.CharacterInfo;
				var dropInfo = dropCell.CharacterInfo;

				unitCell.CharacterInfo = dropInfo;
				dropCell.CharacterInfo = dragInfo;

				AppSound.PlaySE(AppSound.SEID.SELECT);

				this.RefreshSubstituteUnitCellList ();

			});
		});
	}

	/// <summary>
	/// Collects the filled substitute infos in order, clears every slot and refills from slot 0,
	/// closing gaps: [A, empty, B] becomes [A, B, empty].
	/// </summary>
	private void RefreshSubstituteUnitCellList()
	{
		List<CharacterThumbnailInfo> infoList = new List<CharacterThumbnailInfo> ();

		this._substituteUnitCellList.ForEach (a => 
		{
			if (a.CharacterInfo != null)
			{
				infoList.Add (a.CharacterInfo);
			}
			a.CharacterInfo = null;
		});

		// nullじゃない情報を前に詰める
		for (int i = 0; i < infoList.Count; i++)
		{
			this._substituteUnitCellList [i].CharacterInfo = infoList [i];
		}
	}

	private void SetElectionData()
	{
		// Rebuilt from scratch each time, so cells emptied by drags leave no stale keys.
		this._stageInfo.Election.Clear ();

		// 配置情報セット
		for (int i = 0; i < this._electedUnitCellList.Count; i++)
		{
			var cellInfo = this._electedUnitCellList [i].CharacterInfo;

			// 登録されてる
			if (cellInfo != null)
			{
				this._stageInfo.Election.Add (i, cellInfo.ItemCode);
			}
		}

		for (int i = 0; i < this._substituteUnitCellList.Count; i++)
		{
			var cellInfo = this._substituteUnitCellList [i].CharacterInfo;
	
			if (cellInfo != null)
			{
				// 控えユニットは Key -1 ～とする
				this._stageInfo.Election.Add (-i - 1, cellInfo.ItemCode);
			}
		}

	}

	/// <summary>
	/// Number of filled field cells, 0 to 9.
	/// </summary>
	private int GetFieldElectionCount()
	{
		var count = 0;
		foreach (UICommonObject_CharacterThumbnail cell in this._electedUnitCellList)
		{
			if (cell.CharacterInfo != null)
			{
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// フィールド上移動がユニット数条件を満たすかどうか
	/// </summary>
	/// <returns><c>true</c>, if the move is allowed, <c>false</c> otherwise.</returns>
	/// <param name="dragInfo">Drag cell info.</param>
	/// <param name="dropInfo">Drop cell info.</param>
	private bool CheckFieldElectonMove(UICommonObject_CharacterThumbnail dragInfo, UICommonObject_CharacterThumbnail dropInfo)
	{
		// Only the move that would empty the last field unit into a blank substitute slot is
		// blocked. Dropping onto an occupied substitute swaps, so the field still keeps one unit.
		if (this._electedUnitCellList.Contains (dragInfo) && 		// ドラッグ元がフィールド
			this._substituteUnitCellList.Contains (dropInfo) && 	// ドロップ先が控え
			dropInfo.CharacterInfo == null &&						// ドロップされた場所にはデータが無い
			this.GetFieldElectionCount() == 1)						// フィールドに1体しかいない
		{
			return false;
		} 
		else
		{
			return true;
		}

	}
	#endregion
}
