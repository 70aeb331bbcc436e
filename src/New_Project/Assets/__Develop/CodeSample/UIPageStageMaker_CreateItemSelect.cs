/*
 * Builds the item selection step: one toggle cell per droppable item in the edit info, with items
 * already in _stageInfo.ItemIdList pre-checked, and the saved drop-rate button switched on. Check
 * state lives in the cells until SetItemData copies it into _stageInfo, which runs before leaving
 * by Back or Next. Next refuses to continue when no item is checked but the drop rate is above
 * zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
/// <summary>
/// アイテム選択画面
/// </summary>
public class UIPageStageMaker_CreateItemSelect : UIPageStageMaker_CreateBase
{
    private const string RES_ID_UIOBJECT_STAGEMAKERITEM = "RES_ID_UIOBJECT_STAGEMAKERITEM";

	/// <summary>
	/// アイテム選択用のボタングリッド
	/// </summary>
	[SerializeField]
	private UIGrid _itemRoot = null;
	/// <summary>
	/// アイテム選択用のボタン優先度のリスト
	/// </summary>
	[SerializeField]
	private List<UIObject_StageMakerButton> _itemPercentList = new List<UIObject_StageMakerButton>();
	/// <summary>
	/// アイテム設定用のボタン情報リスト
	/// </summary>
	private List<UIObject_StageMakerItem> _itemList = new List<UIObject_StageMakerItem>();
	/// <summary>
	/// アイテム表示用のパネルリスト
	/// </summary>
	[SerializeField]
	private List<UISprite> _panelList;
	/// <summary>
	/// アイテムパネルの無効時のカラー
	/// </summary>
	private static Color _disableColor = new Color(0.5882353f, 0.5882353f, 0.5882353f);

	/// <summary>
	/// Nothing is fetched here, so _stageInfo.EditInfo must already be present once base.UIInit
	/// finishes.
	/// </summary>
	protected override IEnumerator UIInit()
	{
		yield return StartCoroutine(base.UIInit());

        // リソースのリクエスト
        Loader.Request<GameObject>(RES_ID_UIOBJECT_STAGEMAKERITEM);
        foreach (API_maker_getEditInfo.fieldDropItemInfo info in _stageInfo.EditInfo.fieldDropItemList){
            Loader.Request<WeldaNex.SAResourceManager.SpritePair>("RES_ID_I" + info.FILE_PATH + "_ICON");
        }

        yield return new WaitWhile(()=>{return Loader.IsLoadEnd == false;});

        // アイテムオブジェクトの生成
        foreach (API_maker_getEditInfo.fieldDropItemInfo info in _stageInfo.EditInfo.fieldDropItemList) {
			// Cells are added in fieldDropItemList order, so _itemList index i lines up with
			// _panelList index i.
			GameObject gm = SACustomBehaviour.CreateWork(Loader.Get<GameObject>(RES_ID_UIOBJECT_STAGEMAKERITEM),
														 _itemRoot.transform);
            UIObject_StageMakerItem cell = gm.GetComponent<UIObject_StageMakerItem>();
			_itemList.Add(cell);

            cell.ItemCode = info.ITEM_CODE;
            if (_stageInfo.ItemIdList.Contains(cell.ItemCode)){
               cell.setCheck();
            }

            Loader.Get<WeldaNex.SAResourceManager.SpritePair>("RES_ID_I" + info.FILE_PATH + "_ICON").SetSprite(cell.ItemSprite);
        }

		_itemRoot.repositionNow = true;

		//アイテムが割り当てられていないパネルを無効色にしておく
		for(int i = 0; i < _panelList.Count; i++)
		{
			// Panels without an item are greyed out; for example, 6 panels with 4 items grey out
			// panels 4 and 5.
			if(i < _itemList.Count)
			{
				continue;
			}
			_panelList[i].color = _disableColor;
		}

		// データから出現優先度を設定
		_itemPercentList[_stageInfo.ItemPercent].GetValueButtonOn();
    }

	protected override void UIButtonClicked (UIButton btn)
	{
        SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);

        switch (btn.name){
        case "BackButton":
			// The checks are saved inside the deferred callback before opening STEP1 with
			// BACK_START, so the selections survive going back.
			_endTransition = TRANSITION.BACK;
			SAUtility.waitConditionsComplete(
				() => ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
				() => {
					SetItemData();
					ContentRoot.PageOpen(UIPageStageMaker_CreateBase.StepDic[STEP.STEP1], new Sender(){Transition = TRANSITION.BACK_START, StageInfo = _stageInfo});
				});
            break;
        case "NextButton":
            // The list is refreshed before the check; an ItemPercent of 0 means no drops, and only
            // then is an empty item list accepted.
            SetItemData();

            if(_stageInfo.ItemIdList.Count == 0 && 0 < _stageInfo.ItemPercent)
            {
                UIPageCommon_OkDialog.openDialog(ContentRoot, "設定失敗", "出現アイテムを選ぶかアイテム出現なしに\n設定してください", false, null, string.Empty);
                return;
            }

            _endTransition = TRANSITION.NEXT;
			SAUtility.waitConditionsComplete(
				() => ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
				() => {
					ContentRoot.PageOpen(UIPageStageMaker_CreateBase.StepDic[STEP.STEP3], new Sender(){Transition = TRANSITION.START, StageInfo = _stageInfo});
				});
            break;
		case "InfoButton":
			UIPageCommon_OkDialog.openDialog(ContentRoot, "出現アイテム選択", "バトル中に出現するアイテムを選択できます。\n出現率は均等に割り振られます。", false, null, string.Empty);
			break;
        default:
            break;
        }

		// 発生したボタンが出現優先度切り替えボタンだった際
		if( btn.name.Contains("PercentButton")){
			// The rate buttons act as a radio group: the pressed one sets ItemPercent and every
			// other one is turned off.
			_itemPercentList.ForEach(a => {
				if( btn == a.Button){
					_stageInfo.ItemPercent = a.GetValueButtonOn();
				}else{
					a.SetButtonOff();
				}
			});
		}
		if( btn.name.Contains("UIObject_StageMakerItem")){
			UIObject_StageMakerItem cell = btn.GetComponent<UIObject_StageMakerItem>();

			// A click toggles only the cell's own check; _stageInfo is not touched until
			// SetItemData runs.
			cell.setCheck();
		}
	}

	private void SetItemData()
	{
        // The list is cleared and rebuilt, so unchecked items drop out and the remaining codes
        // follow _itemList order.
        _stageInfo.ItemIdList.Clear();
        foreach (UIObject_StageMakerItem info in _itemList){
            if (info.IsCheck) {
                _stageInfo.ItemIdList.Add(info.ItemCode);
            }
        }
	}
}
