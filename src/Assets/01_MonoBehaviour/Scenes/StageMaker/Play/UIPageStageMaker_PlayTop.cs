/*
 * Stage maker list page with New, Recommended, Rival, Favorite and Search tabs on top of the base
 * class list loading. UIInit runs the base setup, highlights the New tab and loads the NEW list.
 * Each tab button recolors the labels, moves the cursor under the button, and opens its list. The
 * Search tab only shows the search form, and the three search buttons then force a SEARCH request.
 * Favorite buttons toggle a stage's favorite flag on the server. Clicking a cell opens
 * UIPageStageMaker_PlayDialog with the list type currently shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

public class UIPageStageMaker_PlayTop : UIPageStageMaker_PlayBase
{
	/// <summary>
	/// A result with this error code shows the limit dialog instead of toggling the favorite.
	/// </summary>
	public static int	ERROR_MAX_LIMIT_FAVORIT			= 3116;

	[SerializeField]
	private UIInput		_textInput;
	[SerializeField]
	private UIInput		_stageIdInput;
	[SerializeField]
	private UIInput		_userIdInput;
	[SerializeField]
	private UILabel		_newArrivalsLabel;
	[SerializeField]
	private UILabel		_recommendedLabel;
	[SerializeField]
	private UILabel		_rivalAndFollowLabel;
	[SerializeField]
	private UILabel		_favoriteLabel;
	[SerializeField]
	private UILabel		_searchLabel;

	/// <summary>
	/// Holds every tab label, so each tab handler can light its own label and reset all the others.
	/// </summary>
	private List<UILabel>		_tabButtonLabelList;

	protected override IEnumerator UIInit()
	{
		// The base UIInit loads the resources that OpenListPage reads, so it must finish first.
		yield return StartCoroutine(base.UIInit());

		_tabButtonLabelList	= new List<UILabel>{
			_newArrivalsLabel,
			_recommendedLabel,
			_rivalAndFollowLabel,
			_searchLabel,
			_favoriteLabel,
		};
		_tabButtonLabelList.ForEach(label => {
			// Highlights New to match the NEW list opened below.
			label.color	= (label == _newArrivalsLabel) ? _tabOnLabelColor : _tabOffLabelColor;
		});

		OpenListPage(ListType.NEW);

		yield return 0;
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		WeldaNex.SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
		switch(btn.name){
			case "ToNewArrivalsButton":
				_tabButtonLabelList.ForEach(label => {
					label.color	= (label == _newArrivalsLabel) ? _tabOnLabelColor : _tabOffLabelColor;
				});
				// Only x follows the pressed tab. y is kept, and z becomes 0 with the two-argument
				// Vector3.
				_selectCursor.position = new Vector3(btn.transform.position.x, _selectCursor.position.y);
				OpenListPage(ListType.NEW);
				break;
			case "ToRecommendedButton":
				_tabButtonLabelList.ForEach(label => {
					label.color	= (label == _recommendedLabel) ? _tabOnLabelColor : _tabOffLabelColor;
				});
				_selectCursor.position = new Vector3(btn.transform.position.x, _selectCursor.position.y);
				OpenListPage(ListType.RECOMMENDED);
				break;
			case "ToRivalButton":
				_tabButtonLabelList.ForEach(label => {
					label.color	= (label == _rivalAndFollowLabel) ? _tabOnLabelColor : _tabOffLabelColor;
				});
				_selectCursor.position = new Vector3(btn.transform.position.x, _selectCursor.position.y);
				OpenListPage(ListType.RIVAL);
				break;
			case "ToFavoriteButton":
				_tabButtonLabelList.ForEach(label => {
					label.color	= (label == _favoriteLabel) ? _tabOnLabelColor : _tabOffLabelColor;
				});
				_selectCursor.position = new Vector3(btn.transform.position.x, _selectCursor.position.y);
				OpenListPage(ListType.FAVORITE);
				break;
			case "ToSearchButton":
				_tabButtonLabelList.ForEach(label => {
					label.color	= (label == _searchLabel) ? _tabOnLabelColor : _tabOffLabelColor;
				});
				_selectCursor.position = new Vector3(btn.transform.position.x, _selectCursor.position.y);
				// No request is sent here. Setting SEARCH lets a later tab click load its list,
				// since the type now differs. If _searchRoot is null, the scroll view stays
				// visible.
				if(_searchRoot != null){
					_searchRoot.gameObject.SetActive(true);
					_scrollVeiw.gameObject.SetActive(false);
				}
				_currentListType	= ListType.SEARCH;
				break;
			case "TextSearchButton":
				// isUpdate true lets repeated searches through the same-type guard in
				// OpenListPage.
				OpenListPage(ListType.SEARCH, text: _textInput.value, isUpdate: true);
				break;
			case "StageIdSearchButton":
				var stageId = _stageIdInput.value;
				OpenListPage(ListType.SEARCH, stageId: stageId, isUpdate: true);
				break;
			case "UserSearchButton":
				stageId = _userIdInput.value;
				OpenListPage(ListType.SEARCH, userId: stageId, isUpdate: true);
				break;

			case "FavoriteButton":
				var cell = btn.GetComponentInParent<UIObject_StageMakerPlayCell>();
				var data = (UIObject_StageMakerPlayCell.DataObject)cell.GetValue();
				// action_div 2 removes a favorite and 1 adds one. Example: FAVORITE_FLG 1 sends
				// "2", and the flag then becomes 0.
				WeldaNex.SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_maker_setFavorite.result>(
					AppWWWManager.API.MAKER_SETFAVORITE,
					new Dictionary<string, string> {
						{"stage_code", data.StageInfo.STAGE_CODE.ToString()},
						{"action_div", (data.StageInfo.FAVORITE_FLG > 0 ? 2 : 1).ToString()}
					}
				).DoOnErrorRetryDialog(ContentRoot)
				.Subscribe(result => {
					if(result.errorCode == ERROR_MAX_LIMIT_FAVORIT){
						UIPageCommon_OkDialog.openDialog(ContentRoot, "エラー", "お気に入り上限に達しています");
					}else{
						// Any result code other than the limit code flips the local flag and the
						// button sprite.
						data.StageInfo.FAVORITE_FLG = (data.StageInfo.FAVORITE_FLG > 0) ? (0) : (1);
						cell.changeSpriteFavoriteButton(data.StageInfo.FAVORITE_FLG > 0);
					}
				})
				;
				break;
		}

		// Cells are found by button name. The dialog opens over this page through the content root
		// cast to SAUIOverFrameManager, with STAGE_CODE as StageId.
		if(btn.name.Contains("UIObject_StageMakeCell")){
			var objcell = btn.GetComponent<UIObject_StageMakerPlayCell>();

			WeldaNex.SAUIOverFrameManager overFrameManager = ContentRoot as WeldaNex.SAUIOverFrameManager;
			
			overFrameManager.PageOpenOverFrame("RES_ID_UIPageStageMaker_PlayDialog", 
				new UIPageStageMaker_PlayDialog.Sender{
					StageId = ((UIObject_StageMakerPlayCell.DataObject)objcell.GetValue()).StageInfo.STAGE_CODE,
					CurrentListType = _currentListType
				}
			);
		}
	}
}
