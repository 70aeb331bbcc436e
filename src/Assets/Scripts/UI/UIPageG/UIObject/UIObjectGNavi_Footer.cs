/*
 * Drives the lower navigation bar. For each draw mode it plays clips on three tweeners and enables
 * the back and main buttons according to the mode and the tutorial step. In the deck modes it
 * fills a grid of creature thumbnails, a hero thumbnail, a cost label and the mastery state from
 * the global deck info. The owning page must call SetLoader before any thumbnail can be built.
 * ChangeStatus always ends in setData, which waits and re-runs itself with the same mode when the
 * thumbnail prefab is not loaded yet, and thumbnail objects are pooled so only their character
 * info changes between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIObjectGNavi_Footer : AppCustomBehaviour
{
    /// <summary>
    /// Resource key looked up in _loader; setData builds nothing until this entry reports loaded.
    /// </summary>
    private const string RES_ID_UICOMMONOBJECT_CHARACTER_THUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

	#region SerializeField

	[SerializeField]
	UILabel _costLabel;
	[SerializeField]
	UILabel _heroLabel;
	[SerializeField]
	GameObject _masteryProgressRoot;
	[SerializeField]
	UIButton _promotionButton;
	[SerializeField]
	UIButton _promotionButton_LvMax;
	[SerializeField]
	UILabel _masteryLabel;
	[SerializeField]
	UISlider _masteryProgress;
	[SerializeField]
	UIGrid _unitGrid;
	[SerializeField]
	UIWidget _heroWidget;
	[SerializeField]
	UIButton _btnBack;
    [SerializeField]
    UIButton _btnMain;
	[SerializeField]
	Tweener _twCenter;
	[SerializeField]
	Tweener _twButton;
	[SerializeField]
	Tweener _twSlider;

    //1コマ分の幅
    private const float CREATURE_ICON_WIDTH = 77;

    //1コマ分の高さ
    private const float CREATURE_ICON_HEIGHT = 77;

	#endregion

	#region member
    /// <summary>
    /// Created on the first MYPAGE or HERO fill and reused afterwards; it shows the first main-deck
    /// entry.
    /// </summary>
    private UICommonObject_CharacterThumbnail _heroThumbnail;

    private SAResourceLoadHelper _loader;

    /// <summary>
    /// Holds at most one pending wait-for-loader subscription; setData disposes it before deciding
    /// again, so repeated mode changes never stack up retries.
    /// </summary>
    private UniRx.CompositeDisposable _disposable;

    /// <summary>
    /// Pool of grid thumbnails indexed by creature order; it only grows, and unused tail entries
    /// are blanked rather than destroyed.
    /// </summary>
    private List<UICommonObject_CharacterThumbnail> _creatureList = 
        new List<UICommonObject_CharacterThumbnail>();
    #endregion

	//-------------------------------------------------------------------------------

	public void SetSliderMode(bool isShow)
	{
		// Stopping the opposite clip first keeps a half-played Open or Close from finishing over
		// the requested one.
		_twSlider.Stop(isShow ? "Close" : "Open");
		_twSlider.Play(isShow ? "Open" : "Close");
	}

    //-------------------------------------------------------------------------------

    /// <summary>
    /// リソースロード用
    /// </summary>
    /// <param name="loader"></param>
    public void SetLoader(SAResourceLoadHelper loader)
    {
        // setData checks this field on every wait tick, so assigning it here lets a wait started
        // earlier complete.
        _loader = loader;
    }
    
    //-------------------------------------------------------------------------------

	public void ChangeStatus(AppGNaviStaticParam.DRAW_MODE drawMode)
	{
		// Stays true for HERO, GENERAL, HEADER, LOWER_ONLY and any mode the switch does not list;
		// it becomes the enabled state of the back and main buttons unless a tutorial step
		// overrides it below.
		bool centerFlag = true;

		// 最後に開いていたのを閉じる
		_twSlider.Stop("Open");
		_twSlider.Play("Close");

		_twCenter.Stop();
		_twButton.Stop();

		switch (drawMode)
		{
        case AppGNaviStaticParam.DRAW_MODE.HIDE:
			_twCenter.Play("Close");
			_twButton.Play("Close");
			centerFlag = false;
            break;

        case AppGNaviStaticParam.DRAW_MODE.MYPAGE:
			_twCenter.Play("Show");
			_twButton.Play("Hide");
			centerFlag = false;
            break;

        case AppGNaviStaticParam.DRAW_MODE.HERO:
			_twCenter.Play("Show");
			_twButton.Play("Show");
            break;

        case AppGNaviStaticParam.DRAW_MODE.GENERAL:
			_twCenter.Play("Hide");
			_twButton.Play("Show");
            break;

        case AppGNaviStaticParam.DRAW_MODE.MENU:
			_twCenter.Play("Hide");
			_twButton.Play("Hide");
			centerFlag = false;
            break;

        case AppGNaviStaticParam.DRAW_MODE.HEADER:
			_twCenter.Play("Hide");
			_twButton.Play("Show");
			break;
		case AppGNaviStaticParam.DRAW_MODE.LOWER_ONLY:
			_twCenter.Play("Hide");
			_twButton.Play("Show");
			break;
		}

		// Tutorial steps override the mode-based flag: in the strategist trial only back follows
		// the mode, in the quest and early shop steps both buttons are off, and in the later shop
		// step only main is on.
		if(AppTutorialManager.Instance.IsSameStep(AppTutorialManager.STEP.S0150_STRATEGIST_TRIAL))
		{
			_btnBack.isEnabled = centerFlag;
			_btnMain.isEnabled = false;
		}
		else if(AppTutorialManager.Instance.IsSameStep(AppTutorialManager.STEP.S0070_QUEST,
								AppTutorialManager.STEP.S0200_SHOP))
		{
			_btnBack.isEnabled = false;
			_btnMain.isEnabled = false;
		}
		else if(AppTutorialManager.Instance.IsSameStep(AppTutorialManager.STEP.S0220_SHOP))
		{
			_btnBack.isEnabled = false;
			_btnMain.isEnabled = true;
		}
		else
		{
			_btnBack.isEnabled = centerFlag;
			_btnMain.isEnabled = centerFlag;
		}

        //キャラデータ更新
        setData(drawMode);
    }

    //-------------------------------------------------------------------------------

    /// <summary>
    /// データ設定
    /// ※ATENTION　ローダーがまだ作られていなくても２回目以降のデータ呼び出し時に
    /// ローダーが作られるタイミングがあるので注意
    /// </summary>
    private void setData(AppGNaviStaticParam.DRAW_MODE _currentDrawMode)
    {
        //リソース監視用ストリームを一度nullにしておく
        if (_disposable != null)
        {
            _disposable.Dispose();
            _disposable = null;
        }

        //リソースが準備できていない場合は監視を開始して処理を抜ける
        if (_loader == null
            || !_loader.IsLoaded(RES_ID_UICOMMONOBJECT_CHARACTER_THUMBNAIL))
        {
            // A fresh container per wait, so the Dispose at the top of the next call cancels
            // exactly this wait.
            _disposable = new UniRx.CompositeDisposable();

            SAUtility.waitConditionsCompleteObservable(
                                () => {

                                    return _loader != null
                                            && _loader.IsLoaded(RES_ID_UICOMMONOBJECT_CHARACTER_THUMBNAIL);
                                })
                    .Subscribe(_ =>
                    {
                        // Re-entering with the captured mode means a later ChangeStatus with
                        // another mode disposes this wait, and the newer mode wins.
                        setData(_currentDrawMode);
                    })
                    .AddTo(_disposable)
                    .AddTo(this);

            return;
        }        

        // Without global info nothing is drawn and no retry is scheduled; a later ChangeStatus is
        // needed.
        var globalInfo = AppGNaviStaticParam.Instance.GlobalInfo;
        if(globalInfo == null) {
            return;
        }
        // Only these two modes fill the deck panel; other modes leave the existing thumbnails and
        // labels as they are.
        if(_currentDrawMode == AppGNaviStaticParam.DRAW_MODE.MYPAGE
            || _currentDrawMode == AppGNaviStaticParam.DRAW_MODE.HERO) {
            
            Transform thisTransform = _unitGrid.transform;
            _unitGrid.cellWidth = CREATURE_ICON_WIDTH;
            _unitGrid.cellHeight = CREATURE_ICON_HEIGHT;
            
            //クリーチャーデータセット
            int grpIndex = 0;
            foreach(API_common.charaInfo chrInfo in globalInfo.mainDeckInfo) {
                // Only entries whose item division is CREATURE take a grid slot; grpIndex counts
                // them and doubles as the pool index.
                if(chrInfo.ITEM_DIV_CODE == System.Convert.ToInt32(API_item_div.CREATURE)) {
                    UICommonObject_CharacterThumbnail chrThumb = null;
                    if(grpIndex < _creatureList.Count) {
                        //リスト内にオブジェクトがあればそれを使う
                        chrThumb = _creatureList[grpIndex];
                    } else {
                        //なければ生成
                        UIWidget bgObject = new GameObject("root").AddComponent<UIWidget>();
                        bgObject.width = (int)CREATURE_ICON_WIDTH;
                        bgObject.height = (int)CREATURE_ICON_HEIGHT;
                        bgObject.cachedTransform.SetParent (thisTransform);
                        bgObject.cachedTransform.localScale = Vector3.one;
                        bgObject.cachedGameObject.layer = _unitGrid.gameObject.layer;

                        chrThumb = UICommonObject_CharacterThumbnail.CreateThumbnail(_loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTER_THUMBNAIL), 
                                                                                            bgObject,
                                                                                            false, //makeButtonFlag
                                                                                            false, //isBaseSummon
                                                                                            false, //isBaseWake
                                                                                            false, //isSummonShow
                                                                                            false, //isWakeShow
                                                                                            true); //noInitCharacterFlag

                        _creatureList.Add(chrThumb);
                    }
                    chrThumb.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(chrInfo, _loader);

                    ++grpIndex;
                }
            }

            //オーバーしていたら非表示にしておく
            if(grpIndex < _creatureList.Count) {
                for(int i = grpIndex; i < _creatureList.Count; ++i) {
                    UICommonObject_CharacterThumbnail delChrThumb = _creatureList[i];
                    delChrThumb.CharacterInfo = null;    //nullにしてアイコンを非表示
                }
            }

            //位置調整
            _unitGrid.Reposition();

            //ヒーローアイコン生成
            if(_heroThumbnail == null) {
                _heroThumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(_loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTER_THUMBNAIL), 
                    _heroWidget,
                    false, //makeButtonFlag
                    false, //isBaseSummon
                    false, //isBaseWake
                    false, //isSummonShow
                    false, //isWakeShow
                    true); //noInitCharacterFlag
            }

            // Entry 0 of the main deck is treated as the hero, so the deck must hold at least one
            // entry here.
            _heroThumbnail.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(globalInfo.mainDeckInfo[0], _loader);

            //ヒーローネーム
            _heroLabel.text = globalInfo.mainDeckInfo[0].ITEM_NAME;

            // Each value is zero-padded to three digits, e.g. a total of 5 and a max of 60 give
            // 005/060.
            _costLabel.text = string.Format("{0:000}/{1:000}", globalInfo.TOTAL_COST, globalInfo.MAX_COST);

            // プロモが無限の場合の判定を追加
            var flagMasteryLvMax = (globalInfo.MasterryRequireExp <= 0);

            // Promotion is ready once the current exp reaches the requirement, e.g. 100 of 100. A
            // requirement of 0 or less counts as max level instead and never as promotion.
            var flagPromotion = ! flagMasteryLvMax && globalInfo.MasterryCurrentExp >= globalInfo.MasterryRequireExp;

            // The three states exclude each other: only one of the progress bar, the promotion
            // button and the max-level button is visible.
            _masteryProgressRoot.SetActive(!flagMasteryLvMax && !flagPromotion);

            _promotionButton.gameObject.SetActive(flagPromotion);
            _promotionButton_LvMax.gameObject.SetActive(flagMasteryLvMax);

            // setActiveが使えないらしいから、
            _promotionButton_LvMax.isEnabled = !flagMasteryLvMax;

            //マスタリー
            if (!flagMasteryLvMax && !flagPromotion) {

                // The percent is floored after a float division, e.g. 45 of 120 gives 37.5, shown
                // as 37% with the slider at 0.37. This branch guarantees the divisor is positive.
                int percent = Mathf.FloorToInt((float)globalInfo.MasterryCurrentExp / globalInfo.MasterryRequireExp * 100); // hero_localize
                _masteryLabel.text = string.Format("マスタリー状況 {0}%", percent); // hero_localize
                _masteryProgress.value = percent / 100.0f;
            }
        }
    }
}
