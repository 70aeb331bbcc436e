/*
 * Shows the result screen after a stage-maker battle. It has two views: the owner's view, to
 * publish or retry a stage just created, and the visitor's view, to like or favorite the stage and
 * follow its author. Both views are driven by the battle result carried in the sender. UIInit
 * reads that result, waits for the win and lose animation resources, builds the background and
 * result view, and sets labels and button sprites for the page kind. UIInitEnd then starts the
 * matching music. Button clicks call web APIs whose replies update the shared _isGood and
 * _isFavorite flags and the rival cell, or they hand off to a screen change; most of those changes
 * wait until the content root is idle and this page is current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using DG.Tweening;
using UniRx;
using StageMakerAPI;

public class UIPageResult_StageMaker : UIPageAppBase
{
	[SerializeField]
	private UIObjectRivalCell _rivalCell;
	[SerializeField]
	private UILabel _stageIDLabel;

	[SerializeField]
	private GameObject _myStageView;
	[SerializeField]
	private UILabel _myStageNextButtonLabel;

	[SerializeField]
	private GameObject _othersStageView;
	[SerializeField]
	private UIButton _goodButton;
	[SerializeField]
	private UIButton _favoritButton;
	[SerializeField]
	private UILabel _freeText;

	[SerializeField]
	private UIGrid _viewGridRoot;

	/// <summary>
	/// Local copy of the server's like state. It is flipped only after the API reply, and it
	/// decides whether the next request sends ADD or DELETE.
	/// </summary>
	private bool _isGood;
	/// <summary>
	/// Local copy of the server's favorite state. Like _isGood, it decides whether the next
	/// favorite request sends ADD or DELETE.
	/// </summary>
	private bool _isFavorite;
	/// <summary>
	/// Set when stageOwnerFlg is above zero. It hides the rival cell and makes MoveTopPage return
	/// to the my-stage top instead of the play top.
	/// </summary>
	private bool _isMyStage;
	private UIScreenResult.Sender _sender;
	private API_maker_endGame.result _resultData;
	private bool isOpenMessage;
	private string RES_ID_UIOBJECT_PVPRESULT_LOSELWF = "RES_ID_UIOBJECT_PVPRESULT_LOSELWF";
	private string RES_ID_UIOBJECT_PVPRESULT_WINLWF = "RES_ID_UIOBJECT_PVPRESULT_WINLWF";
	private string RES_ID_UIPAGESTAGEMAKER_TOP = "RES_ID_UIPAGESTAGEMAKER_TOP";
	private string RES_ID_UIPAGESTAGEMAKER_PLAYTOP = "RES_ID_UIPAGESTAGEMAKER_PLAYTOP";
	private string RES_ID_UIPAGESTAGEMAKER_MYSTAGETOP = "RES_ID_UIPAGESTAGEMAKER_MYSTAGETOP";
	private string RES_ID_UIPAGESTAGEMAKER_CREATEFIELD = "RES_ID_UIPAGESTAGEMAKER_CREATEFIELD";
	private string RES_ID_UISCREENSTAGEMAKER = "RES_ID_UISCREENSTAGEMAKER";
	private string GOOD_BUTTON_OFF = "StageMakerScreen_btn_02";
	private string GOOD_BUTTON_ON = "StageMakerScreen_btn_02_on";
	private string FAVORIT_BUTTON_OFF = "StageMakerScreen_btn_01";
	private string FAVORIT_BUTTON_ON = "StageMakerScreen_btn_01_on";

	public enum PvPDiv : int
	{
		OfficialGame = 1,
		FreeBattle = 2,
		Tournament = 3,
	}

	/// <summary>
	/// Compared with the result's pageDiv. A value other than Create or Play matches neither switch
	/// branch, so both views keep whatever active state the scene gave them.
	/// </summary>
	public enum PageDiv : int
	{
		NONE = 0,
		Create = 1,
		Play = 2,
	}

	/// <summary>
	/// Sent as the action_div parameter: ADD publishes, favorites or likes the stage, and DELETE
	/// removes a favorite or like.
	/// </summary>
	public enum ActionDiv : int
	{
		ADD = 1,
		DELETE = 2,
	}

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<UIScreenResult.Sender>();
		_resultData = _sender._stageMakerResultData;
		// Any positive flag counts as ownership; zero or a negative value means a visitor.
		_isMyStage = _resultData.stageOwnerFlg > 0;
		Loader.Request<GameObject>(RES_ID_UIOBJECT_PVPRESULT_LOSELWF);
		Loader.Request<GameObject>(RES_ID_UIOBJECT_PVPRESULT_WINLWF);
		// Waits until the loader reports its requests finished, because Loader.Get below must find
		// the win or lose resource already loaded.
		yield return new WaitWhile(() => !Loader.IsLoadEnd);

		// 背景用
		GameObject lwfGo = SACustomBehaviour.CreateWork("LwfLayerObject", CacheTransform, new Vector3(-320f, 586f, 0f));
		// Puts the background object on this page's render layer so it is drawn together with the
		// rest of the page.
		lwfGo.layer = gameObject.layer;
		LwfObject_ResultBack _lwfObject = lwfGo.AddComponent<LwfObject_ResultBack>();
		_lwfObject.SetUp(_sender.isWin);

		_stageIDLabel.text = string.Format("[ffb400]ステージID: [-]{0}", _resultData.stage_code);

		// Instantiates the win or lose result view as a child of the grid root.
		SACustomBehaviour.CreateWork(Loader.Get<GameObject>(_sender.isWin ? RES_ID_UIOBJECT_PVPRESULT_WINLWF : RES_ID_UIOBJECT_PVPRESULT_LOSELWF), _viewGridRoot.transform).GetComponent<UIObject_PvPResultFreeBattleView>();
		switch (_resultData.pageDiv)
		{
			case (int)PageDiv.Create:
				// A cleared stage can now be published, so the button reads "publish" with a note
				// that editing is locked afterwards. A failed stage only offers a retry, with a
				// note that clearing is required first.
				if (_sender.isWin)
				{
					_myStageNextButtonLabel.text = "公開";
					_freeText.text = "※公開後はこのステージを編集できません※";
				}
				else
				{
					_myStageNextButtonLabel.text = "再挑戦";
					_freeText.text = "※クリアすると公開できます※";
				}
				_myStageView.SetActive(true);
				_othersStageView.SetActive(false);
				break;
			case (int)PageDiv.Play:
				_myStageView.SetActive(false);
				_othersStageView.SetActive(true);
				// Flags above zero mean the player already liked or favorited the stage; the
				// sprites are set to match.
				_isGood = _resultData.goodFlg > 0;
				_isFavorite = _resultData.favoriteFlg > 0;
				_goodButton.normalSprite = _isGood ? GOOD_BUTTON_ON : GOOD_BUTTON_OFF;
				_favoritButton.normalSprite = _isFavorite ? FAVORIT_BUTTON_ON : FAVORIT_BUTTON_OFF;
				break;
		}

		// The rival cell shows only to a visitor outside the create page. For example, pageDiv
		// Play with stageOwnerFlg 0 shows it, while Create hides it whatever the owner flag is.
		_rivalCell.gameObject.SetActive(_resultData.pageDiv != (int)PageDiv.Create && !_isMyStage);
		// The cell is filled whenever battleUserInfo exists, even while it is hidden.
		if (_resultData.battleUserInfo != null)
		{
			_rivalCell.UserInfo = RivalInfoMapper.ToRivalInfo(_resultData.battleUserInfo, false, Loader);
			_rivalCell.IsMaxFollow = _resultData.isMaxFollow == 1;
			_rivalCell.SetDeshiBattleUI();
		}
	}

	protected override void UIInitEnd()
	{
		if (_sender.isWin)
		{
			SAAudioManager.Play("RES_ID_BGM_Result_Win_Loop", false, 2f);
		}
		else
		{
			SAAudioManager.Play("RES_ID_BGM_Result_Loss", false, 2f);
		}
		base.UIInitEnd();
	}

	/// <summary>
	/// Dispatches on the clicked button's GameObject name. The click sound plays for every button,
	/// including names that match no case.
	/// </summary>
	protected override void UIButtonClicked(UIButton btn)
	{
		SAAudioManager.Play("RES_ID_SE_UI_BUTTON_MAIN", false, 2f);
		LoadSequenceHandler wwwM;
		Dictionary<string, string> WWWParams;
		switch (btn.name)
		{
			case "ToNextButton":	// 次へ遷移
				// Four outcomes: Create and win publishes the stage, Create and loss retries
				// through Continue, Play and loss asks whether to retry or go back to the top, and
				// Play and win goes straight to the top.
				if (_resultData.pageDiv == (int)PageDiv.Create)
				{
					if (_sender.isWin)
					{
						// Publishes the stage by sending ADD. DoOnErrorRetryDialog offers a retry
						// when the call fails. A reply with a nonzero errorCode is only logged, so
						// the page stays where it is.
						SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_maker_setStageStatus.result>(
							AppWWWManager.API.MAKER_SETSTAGESTATUS,
							new Dictionary<string, string>(){
							{ "stage_code", _resultData.stage_code.ToString() },
							{ "action_div", ((int)ActionDiv.ADD).ToString() }
						}
						)
						.DoOnErrorRetryDialog(ContentRoot, "エラーが発生しました。リトライしますか？")
						.Subscribe(result =>
						{
							if (result.errorCode != 0)
							{
								AppDebug.LogError("Error: ErrorCode" + result.errorCode);
							}
							else
							{

								// On success, the image dialog shows the stage code and title. Its
								// close callback switches to the my-stage top directly, without
								// the idle wait the other transitions use.
								UIPageStageMaker_ImageDialog.openDialog(
														ContentRoot,
														"公開されました！",
														"あなたのステージが公開されました\nさっそくライバルにシェアしてみましょう\n※反映までに時間がかかる場合があります※",
														"StageMakerScreen_bg_ppp01",
														_sender._stageMakerResultData.stage_code,
														_sender.title,
														false,
														() => {
															SAUISystemManager.setScreenChange(
																RES_ID_UISCREENSTAGEMAKER,
																RES_ID_UIPAGESTAGEMAKER_MYSTAGETOP
															);
														},
														string.Empty
													);
							}
						});
					}
					else
					{
						Continue();
					}
				}
				else
				{
					if (!_sender.isWin)
					{
						// Yes replays from hero selection through Continue; No returns to the
						// stage maker top.
						System.Action<bool> callback = (isYes) =>
						{
							if (isYes)
							{
								Continue();
							}
							else
							{
								MoveTopPage();
							}
						};
						UIPageCommon_YesNoDialog.openDialog(ContentRoot, "再挑戦", "ヒーロー選択から再挑戦しますか？", string.Empty, callback, "はい", "いいえ");
					}
					else
					{
						MoveTopPage();
					}
				}
				break;
			case "ToMessageButton":
				// Opens the message board for this stage once the page is idle and current.
				SAUtility.waitConditionsComplete(
					() =>
					ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
					() => UIPageMessageDialog_MessageView_BBS.OpenDialog(ContentRoot,
						new MessageTargetInfo(MessageTargetCodeDiv.StageMaker, _resultData.stage_code, _sender.title)
					)
				);
				break;
			case "ToSaveButton":
				MoveTopPage();
				break;
			case "ToEditButton":	// 編集
				// Editing a cleared stage means it must be cleared again before publishing, so a
				// confirmation is shown first and No leaves the page as it is. An uncleared stage
				// goes straight to the field editor with its stage code.
				if (_sender.isWin)
				{
					System.Action<bool> callback = (isYes) =>
					{
						if (isYes)
						{
							SAUtility.waitConditionsComplete(
								() =>
								ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
								() =>
								SAUISystemManager.setScreenChange(
									RES_ID_UISCREENSTAGEMAKER,
									RES_ID_UIPAGESTAGEMAKER_CREATEFIELD,
									new UIPageStageMaker_CreateBase.Sender()
									{
										StageId = _resultData.stage_code,
									},
									true
								)
							);
						}
					};
					UIPageCommon_YesNoDialog.openDialog(ContentRoot, "確認", "編集をすると再度クリアしなければ公開できません\nよろしいでしょうか？", string.Empty, callback, "はい", "いいえ");
				}
				else
				{
					SAUtility.waitConditionsComplete(
						() =>
						ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
						() =>
							SAUISystemManager.setScreenChange(
								RES_ID_UISCREENSTAGEMAKER,
								RES_ID_UIPAGESTAGEMAKER_CREATEFIELD,
								new UIPageStageMaker_CreateBase.Sender()
								{
									StageId = _resultData.stage_code,
								},
								true
							)
					);
				}
				break;
			case "ToFavoriteButton":
				// The action depends on the current flag: DELETE when already favorited, ADD
				// otherwise.
				SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_maker_setFavorite.result>(
					AppWWWManager.API.MAKER_SETFAVORITE,
					new Dictionary<string, string>()
					{		
						{ "stage_code", _resultData.stage_code.ToString() },
						{ "action_div", (_isFavorite ? (int)UIPageResult_StageMaker.ActionDiv.DELETE : (int)UIPageResult_StageMaker.ActionDiv.ADD).ToString() },
					}
				)
				.DoOnErrorRetryDialog(ContentRoot, "エラーが発生しました。リトライしますか？")
				.Subscribe(result =>
				{
					// Hitting the favorite limit shows an error and leaves the flag as it is.
					// Every other reply flips the flag and the sprite.
					if (result.errorCode == UIPageStageMaker_PlayTop.ERROR_MAX_LIMIT_FAVORIT)
					{
						UIPageCommon_OkDialog.openDialog(
							ContentRoot,
							"エラー",
							"お気に入り上限に達しています",
							false,
							null,
							string.Empty
						);
					}
					else
					{
						_isFavorite = !_isFavorite;
						_favoritButton.normalSprite = _isFavorite ? FAVORIT_BUTTON_ON : FAVORIT_BUTTON_OFF;
					}
				});
				break;
			case "ToGoodButton":
				SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_maker_setGood.result>(
					AppWWWManager.API.MAKER_SETGOOD,
					new Dictionary<string, string>()
					{		
						{ "stage_code", _resultData.stage_code.ToString() },
						{ "action_div", (_isGood ? (int)UIPageResult_StageMaker.ActionDiv.DELETE : (int)UIPageResult_StageMaker.ActionDiv.ADD).ToString() },
					}
				)
				.DoOnErrorRetryDialog(ContentRoot, "エラーが発生しました。リトライしますか？")
				.Subscribe(result =>
				{
					// The like state flips only on errorCode 0; any other code is logged and
					// nothing changes.
					if (result.errorCode != 0)
					{
						AppDebug.LogError("Error: ErrorCode" + result.errorCode);
					}
					else
					{
						_isGood = !_isGood;
						_goodButton.normalSprite = _isGood ? GOOD_BUTTON_ON : GOOD_BUTTON_OFF;
					}
				});
				break;
			// フォローボタン
			case "FollowButton":
				// Status 1 asks to follow and 0 to unfollow. A FollowDiv of Follow or Rival means
				// the user is already followed, so the request becomes an unfollow.
				int status = 1;
				string msg = "フォローしました";
				if (_rivalCell.UserInfo.FollowDiv == RivalUserInfo.FollowStatus.Follow || _rivalCell.UserInfo.FollowDiv == RivalUserInfo.FollowStatus.Rival)
				{
					status = 0;
					msg = "フォロー解除しました";
				}

				// Captured by both lambdas: the result callback fills it, and the completion
				// callback reads it. The completion callback shows an error dialog only if the
				// text was set before it runs.
				string errorText = string.Empty;

				wwwM = new LoadSequenceHandler(
					ContentRoot,
					() =>
					{
						if (string.IsNullOrEmpty(errorText))
						{
							UIPageCommon_OkDialog.openDialog(
								ContentRoot,
								"送信完了",
								msg,
								false,
								null,
								string.Empty
							);
						}
						else
						{
							UIPageCommon_OkDialog.openDialog(
								ContentRoot,
								"エラー",
								errorText,
								false,
								null,
								string.Empty
							);
						}
					},
					new WebAPICallHandler<API_follow_updateStatus.result>(
						new Dictionary<string, string>()
						{
					{ "status", status.ToString() },
					{ "target_user_id", _rivalCell.UserInfo.UserID.ToString() },
					{ "get_user_info", ((int)FollowList.get_user_info.ON).ToString() }
						},
						result =>
						{
							if (result.errorCode != 0)
							{
								switch (result.errorCode)
								{
									case UIPageRival_Top.ERROR_CODE_A_FOLLOW_OWNER_LIMIT:	// フォロー上限数に達しています
										errorText = "フォロー上限数に達しています";
										break;
									case UIPageRival_Top.ERROR_CODE_A_FOLLOW_OPPONENT_LIMIT:	// フォロワー上限数に達しています
										errorText = "フォロワー上限数に達しています";
										break;
									case UIPageRival_Top.ERROR_CODE_A_FOLLOW_UPDATED:	// フォロー済みです
										errorText = "フォロー済みです";
										break;
									default:
										// For an unknown code the message depends on the request:
										// "follow failed" when status is 1, "unfollow failed" when
										// it is 0.
										errorText = status == 1 ? "フォローに失敗しました" : "フォロー解除に失敗しました";
										break;
								};
							}
							// The request asks for user info back, so the cell is refreshed from
							// the reply even when an error code came with it.
							if (result.targetUserInfo != null)
							{
								_rivalCell.UserInfo = RivalInfoMapper.ToRivalInfo(result.targetUserInfo, false, Loader);
								// ボタンの表示を変えます
								if (_rivalCell.UserInfo.FollowDiv == RivalUserInfo.FollowStatus.Follow || _rivalCell.UserInfo.FollowDiv == RivalUserInfo.FollowStatus.Rival)
								{
									_rivalCell.IsMaxFollow = false;
								}
								else
								{
									_rivalCell.IsMaxFollow = _resultData.isMaxFollow == 1;
								}
							}
						}, ContentRoot
					)
				);
				// Nothing is sent until the sequence is started here.
				wwwM.StartSequence();
				break;
		}
	}

	protected override void GNaviSetting()
	{
	}

	/// <summary>
	/// Saves battle info under "BATTLEINFO" as a non-arena stage-maker battle. Once the page is
	/// idle and current, it opens character select with this stage as the map and the stage maker
	/// top as the back page.
	/// </summary>
	private void Continue()
	{
		Competition_Data cdata = new Competition_Data();
		cdata.SetBattleType(Competition_Data.BattleType.StageMaker);
		cdata.IsArenaBattle = false;
		cdata.Save("BATTLEINFO");

		SAUtility.waitConditionsComplete(
			() =>
			ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
			() =>
			SAUISystemManager.setScreenChange("RES_ID_UISCREENCHARACTERSELECT",
				new UIPageCharacterSelect.Sender()
				{
					MapCode = _resultData.stage_code,
					BackPage = RES_ID_UIPAGESTAGEMAKER_TOP,
				}
			)
		);
	}

	/// <summary>
	/// Returns owners to the my-stage top and visitors to the play top, once the page is idle and
	/// current.
	/// </summary>
	private void MoveTopPage()
	{
		SAUtility.waitConditionsComplete(
				() =>
				ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
				() =>
				SAUISystemManager.setScreenChange(
						RES_ID_UISCREENSTAGEMAKER,
						_isMyStage ? RES_ID_UIPAGESTAGEMAKER_MYSTAGETOP : RES_ID_UIPAGESTAGEMAKER_PLAYTOP
				)
		);
	}
}
