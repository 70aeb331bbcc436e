/*
 * Plays the LWF animation for getting a creature and steps the player through it one touch at a
 * time. SetUp reads one unit result. It picks the creature texture and name, maps GET_DIV to an
 * animation pattern, stores crystal counts and button labels, and may load a skin thumbnail. Awake
 * registers handlers, run once the LWF has loaded, that react to timeline events by updating
 * labels and setting _touchSequence. A touch-end subscription then reads that value to skip ahead
 * or to set IsComplete. The buttons send the player's choice to the server through OnTouchCommon,
 * and setGachaSelectResult rewrites later entries of the shared GetCreatureInfo list.
 */
using LWF;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// 新規クリーチャー獲得・飼育クリーチャー入手・3枠目以降の重複獲得演出の再生クラス
/// </summary>
public class LwfObject_CharaMix : WeldaNex.SALWFObjectBase
{
	/// <summary>
    ///     サムネイル用リソースID
    /// </summary>
    private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
    /// <summary>
    /// Frame sprite pair loaded together with the thumbnail prefab when a skin was obtained, and
    /// set as the thumbnail's frame override.
    /// </summary>
    private const string RES_ID_COMMONUI_THUMB_FRAME_SKIN = "RES_ID_COMMONUI_THUMB_FRAME_SKIN";

    /// <summary>
    ///     パーティクル基準名.
    /// </summary>
    private const string BASE_PARTICLE_NAME = "EF_CHM_01";

    /// <summary>
    /// Keyed by RARE_RANK / 10, for example RARE_RANK 45 gives key 4 and "EF_CHM_04". Only keys 1
    /// to 9 exist, so a rank below 10 or of 100 and over finds no key and the Dictionary indexer
    /// throws.
    /// </summary>
    private Dictionary<int, string> PARTICLE_LIST = new Dictionary<int, string>
     {
        {1, "EF_CHM_01"},
        {2, "EF_CHM_01"},
        {3, "EF_CHM_01"},
        {4, "EF_CHM_04"},
        {5, "EF_CHM_05"},
        {6, "EF_CHM_06"},
        {7, "EF_CHM_05"},
        {8, "EF_CHM_05"},
        {9, "EF_CHM_05"}
    };
    /// <summary>
    /// Board post titles per screen; "{0}" is replaced with the creature name in OnTouchBBSButton.
    /// </summary>
    private Dictionary<SCREEN_PATTERN, string> BBS_TITLE_LIST = new Dictionary<SCREEN_PATTERN, string>
    {
        {SCREEN_PATTERN.GACHA, "{0}を獲得!!"},
        {SCREEN_PATTERN.QUEST, "{0}を捕獲成功!!"},
        {SCREEN_PATTERN.PRESENT, "{0}を獲得!!"}
    };

	/// <summary>
	/// Chosen from GET_DIV in SetUp (1 new, 2 or 4 overlap, 3 crystal) and again from the player's
	/// choice in setGachaSelectResult; the timeline and touch handlers branch on it.
	/// </summary>
	public enum ANIMATION_PATTERN
	{
        ANIME_NEW,      // 新規ゲット演出
		ANIME_OVERLAP,	// 重複獲得演出
		ANIME_CRYSTAL,  // 交換獲得演出
    };

    /// <summary>
    /// Only used to choose the board post title.
    /// </summary>
    public enum SCREEN_PATTERN
    {
        GACHA,  // ガチャ
        QUEST,  // クエスト
        PRESENT,  // プレゼント
    };

	/// <summary>
	/// What the next touch does. Timeline events set it, and the touch handler clears it to
	/// TOUCH_NONE after every touch, so each event allows one touch at most.
	/// </summary>
	private enum TOUCH_SEQUENCE
    {
        TOUCH_NONE,                 // ボタンタッチオフ
        TOUCH_SKIP_1,               // 演出スキップ
        TOUCH_WAIT_OVERLAP,         // 過剰獲得結果表示中
        TOUCH_SKIP_2,               // レベルアップ演出
        TOUCH_SKIP_3,
        TOUCH_NEW_CREATURE,         // ぴょん演出（主に新規獲得）
        TOUCH_GET_CRYSTAL_END,      // 交換獲得演出
    };

    /// <summary>
    /// 獲得演出デザイン
    /// </summary>
    private SCREEN_PATTERN _screenPattern;

    /// <summary>
    /// ボタンパターン
    /// </summary>
    private ANIMATION_PATTERN _animPattern;

    /// <summary>
    /// ボタンタッチ待ちのシーケンス
    /// </summary>
    private TOUCH_SEQUENCE _touchSequence;

    /// <summary>
    /// 現在の<b>魂結晶</b>の所持数値
    /// </summary>
    private int _currentCrystalNum;

    /// <summary>
    /// ガチャ後の<b>魂結晶</b>の所持数値
    /// </summary>
    private int _addCrystalNum;

    /// <summary>
    /// クリーチャー名
    /// </summary>
    private string _creatureName = string.Empty;
    
    /// <summary>
    /// クリーチャーのベースファイルパス
    /// </summary>
    private string _creatureBaseFilePath = string.Empty;

    /// <summary>
    /// クリーチャーレア度
    /// </summary>
    private int _creatureRare = 10;

    /// <summary>
    /// 表示を開始するUIシーケンス名
    /// </summary>
    private string _showUISequenceName = string.Empty;

    /// <summary>
    /// 非表示を開始するUIシーケンス名
    /// </summary>
    private string _hideUISequenceName = string.Empty;

    /// <summary>
    /// 獲得経験値.
    /// </summary>
    [SerializeField]
    private UILabel _labelMixCrystalNum;

    /// <summary>
    /// 獲得魂結晶数.
    /// </summary>
    [SerializeField]
    private UILabel _labelExchangeCrystalNum;

    /// <summary>
    /// 獲得魂結晶数.
    /// </summary>
    [SerializeField]
    private UILabel _labelExchangeCrystalNext;

    /// <summary>
    /// 次へボタンラベル.
    /// </summary>
    [SerializeField]
    private UILabel _labelBtNext;

    /// <summary>
    /// クリーチャー名.
    /// </summary>
    [SerializeField]
    private UILabel _lblCreatureName;

    /// <summary>
    /// ガチャ前の魂結晶数.
    /// </summary>
    [SerializeField]
    private UILabel _lblCrystalNumOld;

    /// <summary>
    /// ガチャ後の魂結晶数.
    /// </summary>
    [SerializeField]
    private UILabel _lblCrystalNumNew;

    /// <summary>
    /// ガチャ後に獲得した魂結晶数.
    /// </summary>
    [SerializeField]
    private UILabel _lblCrystalNumAdd;

    /// <summary>
    /// LWF上にあるUI.
    /// </summary>
    [SerializeField]
    private GameObject _objOnLwfUI;

    /// <summary>
    /// 背景.
    /// </summary>
    [SerializeField]
    private GameObject _objBackGround;

    /// <summary>
    /// スキン情報のView
    /// </summary>
    [SerializeField]
    private GameObject _objSkinInfoView;

    /// <summary>
    /// サムネイルのルート
    /// </summary>
    [SerializeField]
    private GameObject _objThumbRoot;

    /// <summary>
    ///     新規スキン取得時表示要素.
    /// </summary>
    [SerializeField]
    private UISprite _sprGetSkinNew;

    /// <summary>
    ///     スキン取得時表示要素.
    /// </summary>
    [SerializeField]
    private UISprite _sprGetSkin;

    /// <summary>
    ///     共有ボタン.
    /// </summary>
    [SerializeField]
    private UIButton _btnShare;

	/// <summary>
	///     オーバー獲得経験値.
	/// </summary>
	private int _overExp;

    /// <summary>
    ///     オーバー獲得魂結晶.
	/// </summary>
	private int _overGetPoint;

    /// <summary>
    ///     UI管理Ｃ.
    /// </summary>
    private WeldaNex.SAUIContentManager _contentManager;

    /// <summary>
    ///     Get情報のStackManager.
    /// </summary>
    private GetCreatureInfo _getCreatureInfo;

    /// <summary>
    ///     共有ボタンの有効状態.
    /// </summary>
    private bool _isActiceShareButton;

    #region public define

	/// <summary>
	/// Must be set before the LWF load event fires, because the post-load handler reads its Stack;
	/// SetUp and the button handlers also use it.
	/// </summary>
	public WeldaNex.SAUIContentManager ContentManager
	{
		set { _contentManager = value; }
	}

    /// <summary>
    /// 完了フラグ.
    /// </summary>
    private bool _isComplete;

	/// <summary>
	/// Set to true by the last step of each flow; nothing in this class sets it back to false.
	/// </summary>
	public bool IsComplete
	{
		get { return _isComplete; }
	}

    #endregion

	/// <summary>
	/// Can change after a button press, because setGachaSelectResult overwrites the pattern.
	/// </summary>
	public ANIMATION_PATTERN GetDiv{ get { return _animPattern; } }

    #region LWF method

	protected override string LWFName
	{
		get { return "LWF_CHARAMIX"; }
	}

	/// <summary>
	/// Registers the timeline handlers to run after load and the touch handler, then shows the
	/// share button and marks initialization done.
	/// </summary>
	private void Awake()
    {
        // LWFルートからロードが終了したタイミングで 一度だけ実行する処理を登録する
        OnMovieEventPostLoadAsObservable().Subscribe(_ =>
        {
            // GetCreatureInfo is the shared list of results with a current index; every handler
            // below reads the current unit through it.
            _getCreatureInfo = _contentManager.Stack.get<GetCreatureInfo>();

            // Opens the first skip window.
            AddEventHandler("LwfStart",(movie, btn) => _touchSequence = TOUCH_SEQUENCE.TOUCH_SKIP_1);
            AddEventHandler("CreatureNameStart",(movie, btn) => {
                _lblCreatureName.text = _creatureName;
                _lblCreatureName.gameObject.GetComponent<Tweener>().Play("show");
                });
            
            // The handler belongs to the child LWF; the "New" icon animation plays only for newly
            // got creatures.
            lwf["_root.lwf_CHM_IconNew"].lwf.AddEventHandler("isIconNewAnimation",(movie, btn) =>
            {
                if (_animPattern == ANIMATION_PATTERN.ANIME_NEW)
                {
                    lwf["_root.lwf_CHM_IconNew"].GotoAndPlay("Animation");
                }
            });

            // Both rarity parts jump to frame _creatureRare, for example RARE_RANK 30 gives frame
            // 3; SetUp has to run before load, or the default of 10 is used.
            lwf["lwf_CHM_Parts_Rarity"].GotoAndStop(_creatureRare);
            lwf["lwf_CHM_Parts_Rarity_back_Rep"].GotoAndStop(_creatureRare);

            // Stops the root at OverlapWait and fades in the buttons chosen by setButtonUI;
            // touches are then ignored, so the flow goes on only through a button.
            AddEventHandler("SwitchOverlapFlow",(movie, btn) =>
            {
                lwf[ROOT_INSTANCE_NAME].GotoAndStop("OverlapWait");
                _objOnLwfUI.GetComponent<Tweener>().Play(_showUISequenceName);
                _touchSequence = TOUCH_SEQUENCE.TOUCH_WAIT_OVERLAP;

                API_common.getUnitResult current = _getCreatureInfo.GetCurrentUnitData();

                // スキン情報の非表示状態を更新
                bool isEnable = current.SKIN_GET_DIV != 0;
                // The skin panel is shown only when the current unit has a non-zero SKIN_GET_DIV.
                _objSkinInfoView.SetActive(isEnable);
            });
            // Opens the second skip window as the name fades out.
            AddEventHandler("CreatureNameEnd",(movie, btn) => {
                _touchSequence = TOUCH_SEQUENCE.TOUCH_SKIP_2;
                _lblCreatureName.gameObject.GetComponent<Tweener>().Play("hide");
                });
            // A new creature finishes here without waiting for a touch.
            AddEventHandler("CreatureNewEnd",(movie, btn) => { if(_animPattern == ANIMATION_PATTERN.ANIME_NEW) { _isComplete = true; } });

            AddEventHandler("CurrentCrystalStart",(movie, btn) =>
            {
                _lblCrystalNumOld.text = _currentCrystalNum.ToString();
                _lblCrystalNumOld.gameObject.GetComponent<Tweener>().Play("show");
            });
            // Counts the label from the old total up to the new total in 0.5 seconds, for example
            // 120 to 150, and shows "+30" beside it.
            AddEventHandler("AddCrystalStart", (movie, btn) =>
            {
                _lblCrystalNumOld.gameObject.GetComponent<Tweener>().Play("hide");

                _lblCrystalNumNew.text = _currentCrystalNum.ToString();
                _lblCrystalNumNew.gameObject.GetComponent<Tweener>().Play("show");

                ObservableTweener.FloatTweener(_currentCrystalNum, _addCrystalNum, 0.5f).Subscribe((val)=>
                {
                    _lblCrystalNumNew.text = Mathf.FloorToInt(val).ToString();
                });

                _lblCrystalNumAdd.text = "+" + (_addCrystalNum - _currentCrystalNum);
                _lblCrystalNumAdd.gameObject.GetComponent<Tweener>().Play("show");
            });

			// Uses the same rank / 10 rule as _creatureRare, but reads the current unit from the
			// shared list.
			int rareIndex = _getCreatureInfo.GetCurrentUnitData().charaInfo.RARE_RANK / 10;
			string targetParticleName = PARTICLE_LIST[rareIndex];
            //獲得演出ベース以外のパーティクルを再生させるのに必要な処理
            if (!targetParticleName.Equals(BASE_PARTICLE_NAME))
            {
				// The particle is looked up by name in the base class's particle list and switched
				// on and off at the base particle's _START and _END timeline events.
				GameObject objTargetParticle = _particleList.Find((particle) => particle.name == targetParticleName);
				SetEventHandler(BASE_PARTICLE_NAME + "_START", (movie,button) => 
				{
					SADebug.Log("event:パーティクル「" + objTargetParticle.name + "」が再生開始されました");
					objTargetParticle.SetActive(true);
				
                });

				SetEventHandler(BASE_PARTICLE_NAME + "_END", (movie,button) => 
				{
					SADebug.Log("event:パーティクル「" + objTargetParticle.name + "」が再生終了しました");

					objTargetParticle.SetActive(false);
				
                });
            }

			// Hides the creature name at the end of the mix animation.
			AddEventHandler("CharaMixEnd",(movie, btn) => _lblCreatureName.gameObject.GetComponent<Tweener>().Play("hide"));

            // Opens the third skip window and sets the caption frame to "Mix" for overlap and to
            // "Crystal" otherwise.
            AddEventHandler("setTextMixOrCrystal",(movie, btn) =>
            {
                _touchSequence = TOUCH_SEQUENCE.TOUCH_SKIP_3;

				if(_animPattern == ANIMATION_PATTERN.ANIME_OVERLAP)
				{
					lwf["_root.TextMixOrCrystal"].GotoAndStop("Mix");
				}
				else
				{
					lwf["_root.TextMixOrCrystal"].GotoAndStop("Crystal");
				}
			});

			// Overlap finishes here; new and crystal go on to the crystal gain part at
			// GetCrystalPoint.
			AddEventHandler("SwitchCrystalGetView",(movie, btn) =>
            {
                if (_animPattern == ANIMATION_PATTERN.ANIME_OVERLAP)
                {
    				_isComplete = true;
                }
                else
                {
	                lwf[ROOT_INSTANCE_NAME].GotoAndPlay("GetCrystalPoint");
				}
			});

			// After the crystal gain finishes, the next touch completes the flow.
			AddEventHandler("GetCrystalEnd",(movie, btn) => _touchSequence = TOUCH_SEQUENCE.TOUCH_GET_CRYSTAL_END);
        });

		// ユーザー操作シーケンス
        OnTouchEndAsObservable().Subscribe(_ =>
        {
			// ユーザー操作シーケンス
			switch (_touchSequence)
			{
				// Jumps to the end of the first part and sets the name and buttons to full alpha,
				// stopping their show tweens so they stay visible.
				case TOUCH_SEQUENCE.TOUCH_SKIP_1:
                    lwf[ROOT_INSTANCE_NAME].GotoAndPlay("Skip1_End");

					if (_animPattern == ANIMATION_PATTERN.ANIME_NEW)
                    {
                        // Moves to AnimationEnd only when the icon has not reached it yet, so it
                        // never jumps backwards.
                        if (lwf["_root.lwf_CHM_IconNew"].currentFrame < lwf["_root.lwf_CHM_IconNew"].SearchFrame("AnimationEnd"))
                        {
                            lwf["_root.lwf_CHM_IconNew"].GotoAndStop("AnimationEnd");
                        }
                    }
                    // クリーチャー名が表示中だったら強制表示させる
                    _lblCreatureName.text = _creatureName;
                    _lblCreatureName.gameObject.GetComponent<Tweener>().Stop("show");
                    _lblCreatureName.alpha = 1.0f;

                    // 魂結晶量をスキップした状態で表示させる
                    _objOnLwfUI.GetComponent<UIWidget>().alpha = 1.0f;
                    _objOnLwfUI.GetComponent<Tweener>().Stop(_showUISequenceName);

					break;
				// Touches do nothing while the buttons wait for input; the shared reset below
				// still clears the sequence.
				case TOUCH_SEQUENCE.TOUCH_WAIT_OVERLAP:
                    break;
				// A new creature completes on this touch; otherwise the name label is switched off
				// and the animation jumps past the second part.
				case TOUCH_SEQUENCE.TOUCH_SKIP_2:
                    if (_animPattern == ANIMATION_PATTERN.ANIME_NEW)
                    {
                        _isComplete = true;
                    }
                    else
                    {
                        lwf[ROOT_INSTANCE_NAME].GotoAndPlay("Skip2_End");
                        _lblCreatureName.gameObject.SetActive(false);
                    }

					break;
				// Overlap completes here. Otherwise the crystal labels are set to their final
				// values at once: the old count is hidden and the new total is shown.
				case TOUCH_SEQUENCE.TOUCH_SKIP_3:
					if(_animPattern == ANIMATION_PATTERN.ANIME_OVERLAP)
					{
						_isComplete = true;
					}
					else
					{
                        lwf[ROOT_INSTANCE_NAME].GotoAndPlay("Skip3_End");

						_lblCrystalNumOld.gameObject.GetComponent<Tweener>().Stop("show");
						_lblCrystalNumOld.text = _currentCrystalNum.ToString();
						_lblCrystalNumOld.alpha = 0.0f;

						_lblCrystalNumNew.gameObject.GetComponent<Tweener>().Stop("show");
						_lblCrystalNumNew.text = _addCrystalNum.ToString();
						_lblCrystalNumNew.alpha = 1.0f;

						// Alpha 0 means AddCrystalStart has not shown the "+n" label yet, so it is
						// filled in and shown here.
						if (_lblCrystalNumAdd.alpha == 0.0f)
						{
							_lblCrystalNumAdd.text = "+" + (_addCrystalNum - _currentCrystalNum);
							_lblCrystalNumAdd.gameObject.GetComponent<Tweener>().Play("show");
						}
					}
					break;
				case TOUCH_SEQUENCE.TOUCH_GET_CRYSTAL_END:
                    _isComplete = true;
					break;
			}
			
			// ユーザー操作を無効
			_touchSequence = TOUCH_SEQUENCE.TOUCH_NONE;

        });

        // 共有ボタンを表示
        _isActiceShareButton = true;
        // The share button is shown from the start.
        _btnShare.gameObject.SetActive(_isActiceShareButton);

        // Tells the base class that initialization has finished.
        _isInitEnd = true;
    }

	/// <summary>
	/// 報酬獲得後状態の状態を作る
	/// </summary>
	void initExchangeState()
    {
    }
    #endregion

    #region public method

    /// <summary>
    /// セットアップ.
    /// </summary>
    public void SetUp(API_common.getUnitResult unitResult, SCREEN_PATTERN screen)
    {
        // The resource name starts as the item code and is replaced by the skin's FILE_PATH: first
        // from SKIN_INFO, otherwise from the SKIN_LIST entry whose ITEM_CODE matches the
        // creature's. The same source sets the displayed name.
        int originalSkinItemCode = unitResult.charaInfo.ITEM_CODE;
        string resName = originalSkinItemCode.ToString();
        string resSkinName = unitResult.charaInfo.ITEM_NAME;
        API_common.skinInfo currentSkinInfo = unitResult.SKIN_INFO;
        if (currentSkinInfo != null)
        {
            resName = currentSkinInfo.FILE_PATH;
            resSkinName = currentSkinInfo.ITEM_NAME;
        }
        else
        {
            API_common.skinInfo originalSkin = unitResult.charaInfo.SKIN_LIST.Find(info =>
            {
                return info.ITEM_CODE == originalSkinItemCode;
            });
            if (originalSkin != null)
            {
                resName = originalSkin.FILE_PATH;
                resSkinName = originalSkin.ITEM_NAME;
            }
        }

        //表示するテクスチャとアニメーションを決定する
        switchTexture("lwf_CharaMix/lwf_CHM_Creature_1_Rep", "RES_ID_I" + resName + "_FULL", typeof(Texture2D));

        // Used only for the board post title.
        _screenPattern = screen;

        // GET_DIV 1 is new, 2 or 4 is overlap and 3 is crystal. Any other value leaves
        // _animPattern unchanged, which on a new object is ANIME_NEW.
        switch (unitResult.GET_DIV)
        {
            case 1:
                {
                    _animPattern = ANIMATION_PATTERN.ANIME_NEW;
                    break;
                }
            case 2:
            case 4:
                {
                    _animPattern = ANIMATION_PATTERN.ANIME_OVERLAP;
                    break;
                }
            case 3:
                {
                    _animPattern = ANIMATION_PATTERN.ANIME_CRYSTAL;
                    break;
                }
        }

        _creatureName = resSkinName;
        _creatureBaseFilePath = resName;
        // For example RARE_RANK 45 gives 4; Awake uses this value as the rarity frame.
        _creatureRare = unitResult.charaInfo.RARE_RANK / 10;

        _currentCrystalNum = unitResult.BEFORE_POINT;
        // This is the total after the gain, not the gain itself: BEFORE_POINT 120 and GET_POINT 30
        // give 150.
        _addCrystalNum = unitResult.BEFORE_POINT + unitResult.GET_POINT;

        // 超過した経験値・<b>魂結晶</b>数を保存
        _overExp = unitResult.OVER_EXP_POINT;
        // Shown in the mix confirmation dialog whenever OVER_EXP_POINT is positive.
        _overGetPoint = unitResult.OVER_GET_POINT;

        // スキン演出関係
        bool isSkinGetDirec = unitResult.SKIN_GET_DIV != 0;
        // Requests the thumbnail prefab and the frame sprite, sets the badge, then builds the
        // thumbnail under _objThumbRoot once the content manager reports that loading has ended.
        if (isSkinGetDirec)
        {
            //サムネイルのロードを要求
            _contentManager.LoadRequest<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
            _contentManager.LoadRequest<SAResourceManager.SpritePair>(RES_ID_COMMONUI_THUMB_FRAME_SKIN);

            //表示設定
            switch (unitResult.SKIN_GET_DIV)
            {
                // SKIN_GET_DIV 1 shows the "new skin" badge, 2 shows the plain badge, and any
                // other value hides both.
                case 1:
                    _sprGetSkinNew.gameObject.SetActive(true);
                    _sprGetSkin.gameObject.SetActive(false);
                    break;
                case 2:
                    _sprGetSkinNew.gameObject.SetActive(false);
                    _sprGetSkin.gameObject.SetActive(true);
                    break;
                default:
                    _sprGetSkinNew.gameObject.SetActive(false);
                    _sprGetSkin.gameObject.SetActive(false);
                    break;
            }
            
            //読み込みが終わり次第表示させる
            WeldaNex.SAUtility.waitConditionsComplete(()=>_contentManager.IsLoadEnd , () =>
            {
                GameObject thumbRootObject = _contentManager.GetResource<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);

                UICommonObject_CharacterThumbnail thumbnailOjbect =
                    UICommonObject_CharacterThumbnail.CreateThumbnail(thumbRootObject, _objThumbRoot.GetComponent<UIWidget>());

                thumbnailOjbect.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(currentSkinInfo);
                thumbnailOjbect.CharacterInfo.OverrideFrameSpritePair = _contentManager.GetResource<SAResourceManager.SpritePair>(RES_ID_COMMONUI_THUMB_FRAME_SKIN);
            });
        }

        // ボタン情報に差分を入れる
        setButtonUI(unitResult);
    }

    /// <summary>
    /// ボタンUIの設定
    /// </summary>
    /// <param name="unitResult">Unit result.</param>
    private void setButtonUI(API_common.getUnitResult unitResult)
    {
        // The label texts use NGUI color markup, with the count put in place of "{0}".
        int getPoint = unitResult.GET_POINT;
        string crystalNum = "[4088DBFF]魂結晶[FFFFFFFF]{0}[-]個[-]".Replace("{0}",getPoint.ToString());

        int expPoint = unitResult.EXP_POINT;
        string expNum = "[FF2200FF]Exp[FFFFFFFF]{0}[-][-]".Replace("{0}",expPoint.ToString());

        // GET_DIV 2 or 4 shows the mix or exchange buttons with both amounts. 1 shows a "TAP"
        // button. Any other value shows the convert-to-crystal button. The chosen show and hide
        // names are played in SwitchOverlapFlow and OnTouchCommon.
        if(unitResult.GET_DIV == 2 ||
           unitResult.GET_DIV == 4)//重複
        {
            _showUISequenceName = "showUIExchange";
            _hideUISequenceName = "hideUIExchange";

            _labelExchangeCrystalNum.text = crystalNum;
            _labelMixCrystalNum.text = expNum;

        }else if(unitResult.GET_DIV == 1)//新規
        {
            _showUISequenceName = "showUINext";
            _hideUISequenceName = "hideUINext";

			_labelBtNext.text = "TAP";
            _labelExchangeCrystalNext.text = string.Empty;

        }else//魂結晶獲得
        {
            _showUISequenceName = "showUINext_max";
            _hideUISequenceName = "hideUINext_max";

			_labelBtNext.text = "魂結晶に変換";
            _labelExchangeCrystalNext.text = crystalNum;

        }

    }

    #endregion

    #region event

    /// <summary>
    /// 次へボタン押下時
    /// </summary>
    private void OnTouchCommon(int resultDiv)
    {
		//タッチ不可能にする
		foreach(var btn in _objOnLwfUI.GetComponentsInChildren<UIButton>())
		{
			// Disables every button under the UI so a second press cannot send the request again.
			btn.enabled = false;
		}

        string tmp_id = _getCreatureInfo.GetCurrentUnitData().ID.ToString();
        ILoadSequenceHandler webApi = null;
        
		// In tutorial mode the progress API is called instead. Only its LevelUpInfo is wrapped
		// into a selectOverlapProcessing result, so setGachaSelectResult handles both paths the
		// same way.
		if (WeldaNex.SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
        {
            AppDebug.Log("チュートリアルガチャでの重複 <<<<<<<<<<<<<<<<<<<<<<<<<<<");

			webApi = new WebAPICallHandler<API_tutorial_manageProgress.result>(
				new Dictionary<string, string>()
                {
				{ "pid", 211.ToString()},
				{ "tmp_id", tmp_id},
				{ "result_div", resultDiv.ToString() },
			}, (result) => {
                API_chara_selectOverlapProcessing.result chara_selectResult = new API_chara_selectOverlapProcessing.result();
                chara_selectResult.LevelUpInfo = result.LevelUpInfo;
                setGachaSelectResult(chara_selectResult, resultDiv);
			}, _contentManager);
		}
		else
        {
            // result_div is 1 for new, 2 for mix and 3 for crystal, as sent by the button
            // handlers.
            webApi = new WebAPICallHandler<API_chara_selectOverlapProcessing.result>(
                new Dictionary<string, string>()
                {
                    { "tmp_id", tmp_id },
                    { "result_div", resultDiv.ToString() },
                    { "get_flg", "1"}
                }, (result) => {
                    setGachaSelectResult(result, resultDiv);
                }, _contentManager);
		}


        // ロードシーケンス
        LoadSequenceHandler sequence = new LoadSequenceHandler(_contentManager, () =>
        {

            // Runs when the load sequence calls back: the root plays OverlapStart while the
            // buttons and skin panel fade out.
            lwf[ROOT_INSTANCE_NAME].GotoAndPlay("OverlapStart");

            _objOnLwfUI.GetComponent<Tweener>().Play(_hideUISequenceName);
            _objSkinInfoView.GetComponent<Tweener>().Play("HideSkinInfo");

        }, webApi);
        sequence.StartSequence();
    }
    public void setGachaSelectResult(API_chara_selectOverlapProcessing.result result, int resultDiv)
    {
        // Uses the server's level-up data when it is present, otherwise the current unit;
        // resultDiv is also stored on the stack under a fixed key.
        API_common.getUnitResult unitResult = _getCreatureInfo.GetCurrentUnitData();
        if (result.LevelUpInfo != null)
        {
            unitResult = result.LevelUpInfo.Clone();
        }
        SAStackManager.set("STACK_GET_CREATURE_RESULT", resultDiv);

        switch (resultDiv)
        {
            // 新規獲得
            case 1:
                {
                    _animPattern = ANIMATION_PATTERN.ANIME_NEW;
                    break;
                }
            // 重複
            case 2:
                {
                    // Every entry from the current index on with the same ITEM_CODE takes the new
                    // level-up data, but keeps its own ID, skin info and skin flag. A later copy
                    // whose level is already at MAX_LEVEL, for example 50 of 50, gets GET_DIV 3
                    // and shows only the crystal choice.
                    if (result.LevelUpInfo != null)
                    {
                        bool isLevelMax = unitResult.charaInfo.LEVEL >= unitResult.charaInfo.MAX_LEVEL;
                        var unitDataList = _getCreatureInfo.UnitDataList;
                        for (int i = _getCreatureInfo.UnitIndex; i < unitDataList.Count; i++)
                        {
                            if (unitDataList[i].charaInfo.ITEM_CODE == unitResult.charaInfo.ITEM_CODE)
                            {
                                int id = unitDataList[i].ID;
                                API_common.skinInfo skinInfo = unitDataList[i].SKIN_INFO;
                                int skinGetDiv = unitDataList[i].SKIN_GET_DIV;

                                unitDataList[i] = result.LevelUpInfo.Clone();
                                unitDataList[i].ID = id;
                                unitDataList[i].SKIN_INFO = skinInfo;
                                unitDataList[i].SKIN_GET_DIV = skinGetDiv;
                                // The crystal count for these entries starts from the level-up
                                // BEFORE_POINT plus the crystals returned for excess exp.
                                unitDataList[i].BEFORE_POINT = unitResult.BEFORE_POINT + unitResult.OVER_GET_POINT;
                                if (i != _getCreatureInfo.UnitIndex)
                                {
                                    if (isLevelMax)
                                        unitDataList[i].GET_DIV = 3;
                                }
                                _getCreatureInfo.UnitDataList[i] = unitDataList[i];
                            }
                        }
                    }

                    _animPattern = ANIMATION_PATTERN.ANIME_OVERLAP;
                    break;
                }
            // 魂結晶
            case 3:
                {
                    // Every later unit's counter starts from this unit's new total, for example
                    // 150, so the counts carry on from one unit to the next.
                    var unitDataList = _getCreatureInfo.UnitDataList;
                    for (int i = _getCreatureInfo.UnitIndex + 1; i < unitDataList.Count; i++)
                    {
                        unitDataList[i].BEFORE_POINT = _addCrystalNum;
                    }

                    _animPattern = ANIMATION_PATTERN.ANIME_CRYSTAL;
                    break;
                }
        }
    }


    /// <summary>
    /// ボタン操作. 演出スキップへの処理変更
    /// </summary>
    public void OntouchNextButton()
    {
		// A new creature sends 1; any other GET_DIV sends 3, which is conversion to crystal.
		if (_getCreatureInfo.GetCurrentUnitData().GET_DIV == 1)
		{
			OnTouchCommon(1);
		}
		else
		{
			OnTouchCommon(3);
		}
    }

    /// <summary>
    /// ボタン操作. 経験値へ変換
    /// </summary>
    public void OntouchMixButton()
    {
		// 超過分がない場合はそのまま獲得
		if(_overExp <= 0)
		{
			// Without excess exp the mix request goes straight out; otherwise a yes/no dialog
			// shows how many crystals the excess returns, and only "yes" sends 2.
			OnTouchCommon(2);
			return;
		}
		else
		{
			AppWWWManager.OpenDialog(new UIMaskDialog_YesNoDialog.Sender()
			{
				TitleText = "確認",
				MessageText = string.Format("解放値が最大になる場合、超過したExpの1/5\nが魂結晶へ還元されます。（端数切捨て）\n\n超過による還元\n[4088DBFF]魂結晶[FFFFFFFF]{0}[-]個[-]", _overGetPoint.ToString()),
				Callback = (result) =>
				{
					if(result)
					{
						OnTouchCommon(2);
					}
				}
			});
		}
	}

    /// <summary>
    /// ボタン操作. 魂結晶へ変換
    /// </summary>
    public void OntouchExchangeButton()
    {
		// Sends 3 only if the player confirms.
		AppWWWManager.OpenDialog(new UIMaskDialog_YesNoDialog.Sender()
		{
			TitleText = "確認",
			MessageText = "魂結晶に変換しますか？\n\n※魂結晶に変換すると\n獲得したクリーチャーは強化されません。",
			Callback = (result) =>
			{
				if(result)
				{
					//獲得したクリーチャーステータス影響なしのParameter
					OnTouchCommon(3);
				}
			}
		});
    }

    /// <summary>
    /// 詳細ボタン
    /// </summary>
    public void OntouchDetailButton()
    {
        // Opens the detail page and hides this animation and its background until
        // setLWFEnable(true) is called.
        UIPageCommon_ServantDetail.openServantDetail_getResult(_contentManager, _getCreatureInfo.GetCurrentUnitData(), false);
        setLWFEnable(false);
    }

    /// <summary>
    /// 掲示板ボタン
    /// </summary>
    public void OnTouchBBSButton()
    {
        // Hides the animation, builds the title, then loads the creature art and the post
        // background together, merges them into one texture and opens the post dialog for the
        // world board.
        setLWFEnable(false);

        string bbsTitle = string.Empty;
        if (BBS_TITLE_LIST.ContainsKey(_screenPattern))
        {
            bbsTitle = BBS_TITLE_LIST[_screenPattern].Replace("{0}", _creatureName);
        }

        // Zip waits for both loads; the creature art uses the same resource naming as SetUp.
        Observable.Zip(
            SAResourceManager.LoadResourceAsObservable<Texture2D>("RES_ID_I" + _creatureBaseFilePath + "_FULL"),
            SAResourceManager.LoadResourceAsObservable<Texture2D>("RES_ID_TWITTER_CREATURE_BG")
            ,(x, y) => new { CreatureTexture = x, BackGroundTexture = y}
            ).Select((zipedTexture) =>
            {
                return SAUtility.combineTextureFromRenderTexture(zipedTexture.BackGroundTexture, zipedTexture.CreatureTexture);
            })
            .Subscribe(tweetTexture =>
            {
                UIPageMessageDialog_Write.OpenDialog(_contentManager, new UIPageMessageDialog_Write.Sender(bbsTitle,tweetTexture, new MessageTargetInfo(MessageTargetCodeDiv.World, 0, "ワールド板")));        
            
            });
    }

	/// <summary>
	/// 背景とこの演出を非表示/表示
	/// </summary>
	/// <param name="isEnable">trueなら有効 falseなら無効</param>
	public void setLWFEnable(bool isEnable)
	{
		// The background is a separate object, so it is switched together with this one.
		this.gameObject.SetActive(isEnable);
		_objBackGround.SetActive(isEnable);
	}

    /// <summary>
    /// 共有ボタン
    /// </summary>
    public void OnTouchShareButton()
    {
        //出来上がってから活性化
        UIMaskLoadingIndicator.IsLoadIndicatorEnable = false;

        // The loading indicator stays off until the share info returns, and the result handler
        // turns it back on.
        API_common.getUnitResult info = _getCreatureInfo.GetCurrentUnitData();
        string name = info.charaInfo.ITEM_NAME; //　名前
        string type;    //　タイプ
        string flavor = info.charaInfo.ITEM_DETAIL;    //　フレーバー
        // Flavor text longer than 30 characters is cut to 30 and ends with "…", so a 45-character
        // text keeps its first 30.
        flavor = flavor.Length > 30 ? flavor.Substring(0, 30) + "…" : flavor;

		if(info.charaInfo.ITEM_DIV_CODE == (int)API_item_div.HERO)
		{
			type = "ヒーロー";
		}
		else
		{
			type = info.charaInfo.UNIT_TYPE_NAME_1;
		}

        // Fetches the secret text for this item code, then opens the share dialog; this animation
        // is hidden after sharing.
        LoadSequenceHandler sequence = new LoadSequenceHandler(_contentManager, new WebAPICallHandler<API_unit_getShareInfo.result>(new Dictionary<string, string>()
        {
	        {"item_code", info.charaInfo.ITEM_CODE.ToString()},
        }, (result) =>
            {
	            string secret = result.secretText;
	            string messageText = string.Format("Name：{0}\nType：{1}\nFlavor：{2}\nSecret：{3}\n\n#ライバルアリーナ\n", name, type, flavor, secret);
	            UIPageCommon_ShareDialog.openDialog(_contentManager, _btnShare.gameObject, messageText, () =>
	            {
		            //SNS共有後に動作させる処理
		            setLWFEnable(false);
	            });
	            UIMaskLoadingIndicator.IsLoadIndicatorEnable = true;
            }, _contentManager));
        sequence.StartSequence();
        
        
    }

    #endregion
}
