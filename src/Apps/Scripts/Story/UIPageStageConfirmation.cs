/*
 * Shows a stage's details before it starts, and lets the player start it, open the challenge page,
 * open the board, or open the premium dialog. UIInit reads everything from the page's Sender,
 * waits for the premium check and for the resource loads, then fills the labels, the reward scroll
 * view, the mission rows, the enemy hand sliders and the ticket cost. Premium state lives in
 * _isPremiumProperty, whose subscriber redraws the premium button, the exp label and the mark
 * colours whenever the value changes; it is queried again on resume. Starting goes QuestStart,
 * then LoadStage, which either plays an opening story or saves battle data and switches to
 * character select.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using com.adjust.sdk;
using UniRx;
using UnityEngine;

public class UIPageStageConfirmation : UIAnimatorPageAppBase
{
	private const string RES_ID_UICOMMONOBJECT_CHARACTER_THUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
	private const string RES_ID_UIOBJECT_STAGE_REWARD_CELL = "RES_ID_UIOBJECT_STAGEREWARDCELL";
	/// <summary>
	/// Loaded as a SpritePair and applied to _charaSprite in UIInit.
	/// </summary>
	private const string CHARACTER_ID = "RES_ID_I90400002_TIPS";
	[SerializeField]
	private UILabel _labelTitle;
	[SerializeField]
	private UILabel _labelDifficulty;
	[SerializeField]
	private UILabel _labelTotal;
	[SerializeField]
	private UILabel _labelDescription;
	[SerializeField]
	private Transform _ticketRoot;
	[SerializeField]
	private List<UISprite> _sprTicketList;
	[SerializeField]
	private UILabel _labelNeedCost;
	[SerializeField]
	private UILabel _labelHaveCost;
	[SerializeField]
	private List<UILabel> _missionLabelList;
	[SerializeField]
	private List<UISprite> _sprClearList;
	[SerializeField]
	private List<UISprite> _sprEvaluationList;
	[SerializeField]
	private UISlider _sliderRock;
	[SerializeField]
	private UISlider _sliderScissors;
	[SerializeField]
	private UISlider _sliderPaper;
	[SerializeField]
	private UILabel _labelRock;
	[SerializeField]
	private UILabel _labelScissors;
	[SerializeField]
	private UILabel _labelPaper;
	[SerializeField]
	private UICommonObject_CharacterThumbnail _pickUp;
	[SerializeField]
	private Transform _pickUpRoot;
	[SerializeField]
	private UIWidget _charaWidgetRoot;
	[SerializeField]
	private UISprite _charaSprite;
	[SerializeField]
	private UILabel _labelHavePickUp;
	[SerializeField]
	private UILabel _labelIsContinue;
	[SerializeField]
	private UILabel _expLabel;
	[SerializeField]
	private UIButton _premiumButton;
	[SerializeField]
	private UILabel _premiumButtonLabel;
	[SerializeField]
	private GameObject _premiumMarkRoot;
	[SerializeField]
	private GameObject _rewardViewRoot;
	[SerializeField]
	private UILabel _freeTextLabel;
	[SerializeField]
	private GameObject _freeTextViewRoot;
	[SerializeField]
	private UILabel _bonusFreeTextLabel;
    [SerializeField]
    private UITemplate_ScrollViewGenerator _scrollRoot;

	/// <summary>
	/// Serialized so the starting value shows in the inspector; every later assignment to Value
	/// reruns UpdatePremiumView through the subscription made in UIInit.
	/// </summary>
	[SerializeField]
	private UniRx.BoolReactiveProperty _isPremiumProperty = new UniRx.BoolReactiveProperty(false);
	/// <summary>
	/// Entry from CharaInfoList whose CHARA_ID matches the stage's capture target. It stays null
	/// when there is no target or no match, which hides the pick-up root and ignores thumbnail
	/// clicks.
	/// </summary>
	API_common.charaInfo _pickUpInfo;
	UIPageStageConfirmation.Sender _sender;

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();
		// Subscribing to a ReactiveProperty emits its current value at once, so UpdatePremiumView
		// runs here with false; _sender must already be set because that method reads
		// StageInfo.BaseExp.
		_isPremiumProperty.Subscribe(UpdatePremiumView);
		// Waits for the premium API result before any stage labels are filled.
		yield return UpdateIsPremium();
		_labelTitle.text = _sender.StageInfo.Title;
		_labelDifficulty.text = "[f5c44e]難易度[-] " + _sender.StageInfo.Difficulty;
		_labelIsContinue.text = "[f5c44e]コンティニュー[-] " + (_sender.StageInfo.IsContinue ? "可" : "不可");
		Loader.Request(RES_ID_UICOMMONOBJECT_CHARACTER_THUMBNAIL);
        Loader.Request<GameObject>(RES_ID_UIOBJECT_STAGE_REWARD_CELL);
		Loader.Request<SAResourceManager.SpritePair>(CHARACTER_ID);
		// Blocks until all three requests above have finished, so the Get calls below find their
		// assets.
		yield return new WaitWhile(() => !Loader.IsLoadEnd);
		GameObject thumbnailPrefab = Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTER_THUMBNAIL);
		Loader.Get<SAResourceManager.SpritePair>(CHARACTER_ID).SetSprite(_charaSprite);
		// The loop does not break, so if several entries share the target's CHARA_ID the last one
		// wins.
		foreach (API_common.charaInfo info in _sender.CharaInfoList)
		{
			if (_sender.StageInfo.CaptureTargetThumbnailInfo != null && info.CHARA_ID == _sender.StageInfo.CaptureTargetThumbnailInfo.CharaID)
			{
				_pickUpInfo = info;
			}
		}
		_rewardViewRoot.SetActive(_sender.StageInfo.IsRewardExpEnable);
		_freeTextViewRoot.SetActive(!_sender.StageInfo.IsRewardExpEnable);
		_freeTextLabel.text = _sender.StageInfo.FreeText;
		_bonusFreeTextLabel.text = _sender.StageInfo.BonusFreeText;
		// Whether a pick-up was found is passed into the thumbnail's creation flags, once directly
		// and once negated.
		_pickUp = UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, _charaWidgetRoot, true, _pickUpInfo != null, false, _pickUpInfo == null, false, true);
		if (_pickUpInfo != null)
		{
			_pickUp.CharacterInfo = _sender.StageInfo.CaptureTargetThumbnailInfo;
		}
		else
		{
			_pickUpRoot.gameObject.SetActive(false);
		}
        // The reward list is boxed to objects because the generator builds one cell per item from
        // the loaded cell prefab.
        _scrollRoot.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_STAGE_REWARD_CELL), _sender.StageInfo.RewardInfoList.Cast<object>().ToList(), null, null);
        // Runs after SetUp so the freshly generated cells are found and given the common
        // background.
        List<UIObject_StageRewardCell> list = _scrollRoot.GetComponentsInChildren<UIObject_StageRewardCell>().ToList();
        foreach (UIObject_StageRewardCell cell in list)
        {
            cell.SetBackGroundSprite("CommonUI_bg_19");
        }
		// The pick-up label shows only for a matched target that has not yet been captured.
		_labelHavePickUp.gameObject.SetActive(!_sender.StageInfo.IsCaptured && _pickUpInfo != null);
		var rewardInfo = _sender.StageInfo.RewardInfoList;
		// _sprClearList is indexed with the same i, so it needs at least as many entries as
		// _missionLabelList; rows past the reward count are hidden and their text is emptied.
		for (int i = 0; i < _missionLabelList.Count; i++)
		{
			_missionLabelList[i].text = i < rewardInfo.Count ? rewardInfo[i].TaskText : string.Empty;
			_missionLabelList[i].gameObject.SetActive(i < rewardInfo.Count);
			_sprClearList[i].gameObject.SetActive(i < rewardInfo.Count);
			if (i < rewardInfo.Count)
			{
				// An uncleared mission dims its clear mark to half grey, while a cleared one keeps
				// the prefab colour.
				if (rewardInfo[i].IsClear == 0)
				{
					_sprClearList[i].color = new Color(0.5f, 0.5f, 0.5f);
				}
			}
			_sprClearList[i].gameObject.SetActive(i < rewardInfo.Count);
		}
		SelectStageInfo.StageEnemyInfo enemyInfo = _sender.StageInfo.EnemyInfo;
		if (enemyInfo != null)
		{
			// The sliders are stacked cumulatively so each hand fills its share. For example, rock
			// 2, scissors 3 and paper 5 give a total of 10, so the rock slider is 0.2, the
			// scissors slider is 0.5 and the paper slider is 1.
			int total = enemyInfo.TotalRock + enemyInfo.TotalScissors + enemyInfo.TotalPaper;
			_labelTotal.text = total.ToString();
			_labelRock.text = enemyInfo.TotalRock.ToString();
			_labelScissors.text = enemyInfo.TotalScissors.ToString();
			_labelPaper.text = enemyInfo.TotalPaper.ToString();
			_sliderRock.value = (float)enemyInfo.TotalRock / total;
			_sliderScissors.value = _sliderRock.value + (float)enemyInfo.TotalScissors / total;
			_sliderPaper.value = 1f;
			_labelDescription.text = enemyInfo.EvaluationText;
			// The first Score evaluation sprites are turned white and the rest keep their prefab
			// colour. For example, a Score of 3 lights sprites 0 to 2.
			for (int i = 0; i < _sprEvaluationList.Count; i++)
			{
				if (i < enemyInfo.Score)
				{
					_sprEvaluationList[i].color = new Color(1f, 1f, 1f);
				}
			}
		}
		// A cost of zero or less hides the whole ticket section and skips the sprite load.
		_ticketRoot.gameObject.SetActive(_sender.StageInfo.Cost > 0);
		if (_sender.StageInfo.Cost > 0)
		{
			_labelNeedCost.text = "×" + _sender.StageInfo.Cost.ToString();
			_labelHaveCost.text = "×" + _sender.StageInfo.OwnerCost.ToString();
            bool isLoad = false;
			Loader.Request<SAResourceManager.SpritePair>(_sender.StageInfo.CostResID);
			// Polls until the cost sprite is loaded, then applies it to every ticket sprite.
			// isLoad lets the coroutine hold UIInit open until that has happened.
			SAUtility.waitConditionsCompleteObservable(() => Loader.IsLoaded(_sender.StageInfo.CostResID))
                   .Select(_ => Loader.Get<SAResourceManager.SpritePair>(_sender.StageInfo.CostResID))
                   .Subscribe(spritePair =>
                   {
                       foreach (UISprite spr in _sprTicketList)
                       {
                           spritePair.SetSprite(spr);
                       }
                       isLoad = true;
                   });
            while (!isLoad)
            {
                yield return 0;
            }
		}
		yield return 0;
	}

	/// <summary>
	/// Querying premium again on return means a purchase made on another page shows up here through
	/// the reactive property before the base resume runs.
	/// </summary>
	protected override IEnumerator ResumeUI()
	{
		yield return UpdateIsPremium();
		yield return base.ResumeUI();
	}

	private IEnumerator UpdateIsPremium()
	{
		// A CallAPIException brings up a retry dialog. Take(1) keeps only the first result, and
		// ToAwaitableEnumerator lets the coroutine yield until it arrives.
		yield return SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_user_checkPremium.result>(new Dictionary<string, string>())
                    .DoOnErrorRetryDialog<API_user_checkPremium.result, SAWWWManagerBase<AppWWWManager>.CallAPIException>(ContentRoot, "エラーが発生しました。リトライしますか？")
                    .Take(1)
                    .ForEachAsync(result =>
                    {
                        _isPremiumProperty.Value = result.isPremium == 1;
                    })
                    .ToAwaitableEnumerator();
		yield break;
	}

	private void UpdatePremiumView(bool isPremium)
	{
		_premiumButton.isEnabled = !isPremium;
		_premiumButtonLabel.text = (isPremium ? "契約中" : "契約する");
		// Premium doubles the displayed exp; for example, a BaseExp of 150 shows 300.
		_expLabel.text = string.Format("勝利時獲得Exp {0}", isPremium ? _sender.StageInfo.BaseExp * 2 : _sender.StageInfo.BaseExp);
		// Every widget under the mark root is tinted white when premium and half grey otherwise.
		_premiumMarkRoot.GetComponentsInChildren<UIWidget>().ForEach(delegate (UIWidget widget)
		{
			widget.color = (isPremium ? new Color(1f, 1f, 1f) : new Color(0.5f, 0.5f, 0.5f));
		});
		return;
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		// Matched by substring because the thumbnail's button name comes from its prefab. The
		// check sits outside the switch, so it runs in addition to any case below.
		if (btn.name.Contains("UICommonObject_CharacterThumbnail") && _pickUpInfo != null)
		{
			UIPageCommon_ServantDetail.openServantDetail_charaInfo(base.ContentRoot, _pickUpInfo, true, false, string.Empty, true, false, false);
		}
		switch (btn.name)
		{
		case "btStart":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
			this.QuestStart(this._sender.StageInfo);
			break;
		case "btBack":
			base.ContentRoot.BackPage();
			break;
		case "btChallenge":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
			if (base.ContentRoot is SAUIOverFrameManager)
			{
				(base.ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGESTAGECHALLENGE", new UIPageStageChallenge.Sender(this._sender.StageInfo));
			}
			else
			{
				base.ContentRoot.PageOpen("RES_ID_UIPAGESTAGECHALLENGE", new UIPageStageChallenge.Sender(this._sender.StageInfo), true);
			}
			break;
		case "btBBS":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
			UIPageMessageDialog_MessageView_BBS.OpenDialog(base.ContentRoot, new MessageTargetInfo(MessageTargetCodeDiv.Quest, this._sender.StageInfo.StageID, this._sender.StageInfo.Title));
			break;
		case "PremiumButton":
			UIPageGem_Premium.OpenDialog(base.ContentRoot, 0, false);
			break;
		}
	}

	/// <summary>
	/// The cost is checked against the owned count. For example, a cost of 3 with 2 owned shows the
	/// shortage dialog, while 3 owned opens the cost check page. A cost of 0 loads the stage
	/// directly.
	/// </summary>
	private void QuestStart(SelectStageInfo stageInfo)
	{
		if (stageInfo.Cost > 0)
		{
			if (stageInfo.Cost > stageInfo.OwnerCost)
			{
				if (stageInfo.IsShopEnable)
				{
					// The second answer (isYes false) opens the shop on its GOLD tab. It waits
					// until the content root is idle and this page is current, so the dialog has
					// closed first.
					UIPageCommon_YesNoDialog.openDialog(base.ContentRoot, "遠征不可", "{0}が足りません。".Replace("{0}", stageInfo.CostName), string.Empty, delegate (bool isYes)
					{
						if (!isYes)
						{
							SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this), delegate
							{
								(ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGEGEM", new UIPageGem.Sender
								{
									CurrentTabDiv = UIPageGem.TAB_LIST.GOLD,
									LinkFilterDiv = UIPageCommon_ItemList.FilterDiv.All
								});
							});
						}
					}, "OK", "チケット購入", null);
				}
				else
				{
					UIPageCommon_OkDialog.openDialog(base.ContentRoot, "遠征不可", "{0}が足りません。".Replace("{0}", stageInfo.CostName), false, null, string.Empty);
				}
			}
			else
			{
				// The cost check page calls this back, and only a yes answer loads the stage.
				Action<bool> action = delegate (bool isYes)
				{
					if (isYes)
					{
						this.LoadStage(stageInfo);
					}
				};
				// Pages open over the frame when the content root is an SAUIOverFrameManager, and
				// as a normal page otherwise.
				if (base.ContentRoot is SAUIOverFrameManager)
				{
					(base.ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGESTAGECOSTCHECK", new UIPageStageCostCheck.Sender(stageInfo, action));
				}
				else
				{
					base.ContentRoot.PageOpen("RES_ID_UIPAGESTAGECOSTCHECK", new UIPageStageCostCheck.Sender(stageInfo, action), true);
				}
			}
		}
		else
		{
			this.LoadStage(stageInfo);
		}
	}

	private void LoadStage(SelectStageInfo stageInfo)
	{
		// The story resource ID is built from the scenario. For example, a ScenarioID of "12"
		// gives "RES_ID_STORY12_OP_JSON". The talk screen is handed the stage progress screen ID,
		// the stage and the map code to continue with.
		if (!string.IsNullOrEmpty(stageInfo.ScenarioID) && SAResourceManager.HasResourceID("RES_ID_STORY" + stageInfo.ScenarioID + "_OP_JSON"))
		{
			UIPageTalk_AppTalk.Sender talkSender = new UIPageTalk_AppTalk.Sender("RES_ID_STORY" + stageInfo.ScenarioID + "_OP_JSON", "RES_ID_UISCREENSTAGEPROGRESS", stageInfo, this._sender.MapCode);
			SAUISystemManager.setScreenChange("RES_ID_UIScreenTalkStory", talkSender);
		}
		else
		{
			// Without an opening story, it waits for the content root to go idle before switching
			// to character select.
			SAUtility.waitConditionsCompleteObservable(() => base.ContentRoot.IsStateIdle).Subscribe(delegate (Unit _)
			{
				UIPageStageConfirmation.StartCharaSelect(this._sender.MapCode, stageInfo, this.ContentRoot);
			});
		}
	}

	protected override void GNaviSetting()
	{
	}

	/// <summary>
	/// Returns a load sequence that calls the startStage API with the stage code. Both delegates
	/// share data: the API callback fills MapCode and AreaID, and the other delegate sets the stage
	/// and battle type, saves under "BATTLEINFO", sends the quest event only after the tutorial,
	/// and changes screen once idle.
	/// </summary>
	public static LoadSequenceHandler QuestStartSequence(int mapCode, SelectStageInfo stageInfo, SAUIContentManager ContentRoot)
	{
		Competition_Data data = new Competition_Data();
		return new LoadSequenceHandler(ContentRoot, delegate
		{
			data.StageInfo = stageInfo;
			data.SetBattleType(Competition_Data.BattleType.Quest);
			data.Save("BATTLEINFO");
			if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialEnd)
			{
				Adjust.saTrackEvent(Adjust.ADJUST_EVENT_QUEST);
			}
			SAUtility.waitConditionsCompleteObservable(() => ContentRoot.IsStateIdle).Subscribe(delegate (Unit _)
			{
				SAUISystemManager.setScreenChange("RES_ID_UISCREENCHARACTERSELECT");
			});
		}, new ILoadSequenceHandler[]
		{
			new WebAPICallHandler<API_quest_startStage.result>(new Dictionary<string, string>
			{
				{
					"stage_code",
					stageInfo.StageID.ToString()
				}
			}, delegate(API_quest_startStage.result result)
			{
				data.MapCode = mapCode;
				data.AreaID = result.stage_id;
			}, ContentRoot)
		});
	}
	/// <summary>
	/// Does the same work as QuestStartSequence without the API call, so AreaID is left unset and
	/// MapCode comes from the caller.
	/// </summary>
	public static void StartCharaSelect(int mapCode, SelectStageInfo stageInfo, SAUIContentManager ContentRoot)
	{
		Competition_Data data = new Competition_Data{ StageInfo = stageInfo };
		data.SetBattleType(Competition_Data.BattleType.Quest);
		data.MapCode = mapCode;
		data.Save("BATTLEINFO");
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialEnd)
		{
			Adjust.saTrackEvent(Adjust.ADJUST_EVENT_QUEST);
		}
		SAUtility.waitConditionsCompleteObservable(() => ContentRoot.IsStateIdle).Subscribe(delegate(Unit _)
		{
			SAUISystemManager.setScreenChange("RES_ID_UISCREENCHARACTERSELECT");
		});
	}
    

	/// <summary>
	/// Filled by the page that opens this one. StageInfo drives every label and action, MapCode is
	/// forwarded into battle data, and CharaInfoList is searched for the capture target.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		public SelectStageInfo StageInfo { get; set; }

		public int MapCode { get; set; }

		public List<API_common.charaInfo> CharaInfoList { get; set; }
	}
}
