/*
 * Defines several LWF animation objects built on SALWFObjectBase, each picking its animation
 * through the LWFName override and wiring its behaviour in Awake. Awake either registers frame
 * event handlers once the LWF has loaded, or subscribes to touch-end and play notifications, and
 * in every class it ends by setting _isInitEnd. Frame events raised by the animations set shared
 * flags such as _isTouchWait or _touchSequence, and later touches read those flags to advance,
 * skip or end playback. Callers must pass data through SetUp or SetGuardianID before the handlers
 * or LWFName that read it run.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using WeldaNex;
using UniRx;
using LWF;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 取得クリスタルする。
/// </summary>
public class LwfObject_ExpResult : SALWFObjectBase
{
	#region フィールド

	/// <summary>
	/// 希少度ごとの獲得数ラベルのリスト
	/// </summary>
	[SerializeField]
	private UILabel[] _arrayRareLabel;

	/// <summary>
	/// 取得クリスタル情報リスト
	/// </summary>
	private List<API_common.getUnitResult> _listCapture = null;

	/// <summary>
	/// 希少度ごとの取得クリスタルの数の合計
	/// </summary>
	private int[] _crystalCount = null;

	/// <summary>
	/// タッチ待ちか
	/// </summary>
	private bool _isTouchWait = false;

	#endregion

	#region プロパティ

	/// <summary>
	/// Returns the fixed key that this subclass hands to the base class through the LWFName
	/// override.
	/// </summary>
	protected override string LWFName
	{
		get
		{
			return "LWF_EXPRESULT";
		}
	}

	/// <summary>
	/// 再生終了したか
	/// </summary>
	public bool isPlayEnd = false;

	/// <summary>
	/// クエスト挑戦画面に戻るときにサーバから受け取ったクエストマップのコード
	/// </summary>
	[NonSerialized]
	public int openQuestMapCode;

	#region SerializeField

	/// <summary>
	/// ホワイトアウト用Tweener
	/// </summary>
	[SerializeField]
	public Tweener whiteOutTweener;

	#endregion

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{
		// LWFロード後に再生準備
		OnMovieEventPostLoadAsObservable()
			.Subscribe(_ =>
			{
				// This callback runs after the LWF has loaded, so lwf can be used here; every
				// frame event handler for this result screen is registered inside it.
				AppDebug.Log("postLoad : " + lwf.rootMovie.currentFrame);

				// Parent.Parentに親のPageManagerがあるはず
				SAUIContentManager uiContentManager = gameObject.transform.parent.parent.parent.GetComponent<SAUIContentManager>();

				// 色ごとの取得数に初期化
				_crystalCount = new int[_arrayRareLabel.Length];

				// Picks the bag animation from how many crystals were captured. SetUp must have
				// been called before this frame event, because a null _listCapture throws on
				// Count.
				AddEventHandler("BagAnimeStart", (movie, btn) =>
				{
					if (0 < _listCapture.Count)
					{
						lwf["_root.lwf_ER_BagParts_set"].GotoAndPlay("item_get");
					}
					else
					{
						lwf["_root.lwf_ER_BagParts_set"].GotoAndPlay("item_none");
					}
				});

				// Adds up the captured units by star tier, then grays out each tier that has none.
				AddEventHandler("SetArrivalCrystalColor", (movie, btn) =>
				{
					lwf["_root.lwf_ER_DialogCrystal"].GotoAndPlay("ArrivalCrystal");

					foreach (API_common.getUnitResult unit in _listCapture)
					{
						int rareRank = unit.charaInfo.RARE_RANK;
						// RARE_RANK is read in steps of ten; for example, 30 gives star 3, so
						// counter index 2 goes up by one.
						_crystalCount[rareRank / 10 - 1]++; // rareRank/10はStar数のため、Starが１からだと1引いて配列に対応する
					}

					// The loop is fixed at five tiers while _crystalCount takes its length from
					// _arrayRareLabel, so at least five labels must be assigned in the inspector.
					for (int i = 0; i < 5; ++i)
					{
						if (_crystalCount[i] == 0)
						{
							// For example, if no units are in tier 3 (i = 2), the movie
							// lwf_ExpResult_Crystal_3_Set stops on its grayout frame.
							lwf["_root.lwf_ER_DialogCrystal.lwf_ExpResult_Crystal_" + (i + 1) + "_Set"].GotoAndStop("grayout");
						}
					}
				});

				// Writes each tier's count followed by the counter word "個"; the counts come from
				// SetArrivalCrystalColor, so that event must fire first for the labels to be
				// nonzero.
				AddEventHandler("SetCaptureCreatureText", (movie, btn) =>
				{
					for (int i = 0; i < _arrayRareLabel.Length; ++i)
					{
						_arrayRareLabel[i].text = _crystalCount[i] + "個";
					}
				});

				// Touches do nothing until this frame event sets the flag.
				AddEventHandler("TouchWaitStart", (movie, btn) =>
				{
					// タッチ待ち開始
					_isTouchWait = true;
				});

				// Polled through the public isPlayEnd field to learn that the result animation has
				// finished.
				AddEventHandler("EndExpResult", (movie, btn) =>
				{
					// リザルト終了
					isPlayEnd = true;
				});

			});

		// タッチ時の挙動
		OnTouchEndAsObservable().Subscribe(_ =>
		{
			// The flag is cleared before anything else, so only the first touch after
			// TouchWaitStart takes effect.
			if (_isTouchWait)
			{
				// タッチ待ち終了
				_isTouchWait = false;
				// Plays the button sound and moves the root movie to touch_start.
				SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
				lwf[ROOT_INSTANCE_NAME].GotoAndPlay("touch_start");

				// 取得クリスタルをひかるようにする
				for (int i = 0; i < _crystalCount.Length; ++i)
				{
					// Only tiers with at least one capture switch to the effect_light frame;
					// grayed tiers stay as they are.
					if (_crystalCount[i] != 0)
					{
						lwf["_root.lwf_ER_DialogCrystal.lwf_ExpResult_Crystal_" + (i + 1) + "_Set"].GotoAndStop("effect_light");
					}
					
					// クリスタルが見えなくなるようじわじわ透明に
					var label = _arrayRareLabel[i];
					// Each label fades from white to clear over 1.0 seconds with easeInQuint.
					// label is copied into a local on each pass, so each closure updates its own
					// label.
					ObservableTweener.ColorTweener(Color.white, Color.clear, 1.0f, SATweenCalculator.EaseType.easeInQuint)
						.Subscribe(col =>
						{
							label.color = col;
						});
				}

				// The whiteout tweener plays only when at least one unit was captured.
				if (0 < _listCapture.Count)
				{
					// 白く流れる
					whiteOutTweener.Play("whiteOut");
				}
			}
		});

		// 初期化完了
		_isInitEnd = true;
	}
	#endregion

	#region ユーティリティ関係
	/// <summary>
	/// Keeps the caller's list reference. Call this before the BagAnimeStart event or the first
	/// touch, since both read _listCapture.Count.
	/// </summary>
	public void SetUp(List<API_common.getUnitResult> resultList)
	{
		_listCapture = resultList;
	}
	#endregion
}

/// <summary>
/// 書庫への収監演出
/// </summary>
public class LwfObject_ExpSortie : SALWFObjectBase
{
	#region プロパティ

	/// <summary>
	/// Returns the fixed LWF key. This class only marks itself initialised and adds no handlers.
	/// </summary>
	protected override string LWFName
	{
		get
		{
			return "LWF_EXPSORTIE";
		}
	}

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{
		// 初期化完了
		_isInitEnd = true;
	}
	#endregion
}

/// <summary>
/// 書庫へ留置された後の背景表示
/// </summary>
public class LwfObject_ExpSortieFin : SALWFObjectBase
{
	#region プロパティ

	/// <summary>
	/// Returns the fixed LWF key for this background, which ends when touched.
	/// </summary>
	protected override string LWFName
	{
		get
		{
			return "LWF_EXPSORTIEFIN";
		}
	}

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{
		// タッチ時に終了通知を行う
		OnTouchEndAsObservable().Subscribe(_ =>
		{
			// Plays the button sound and then sends the end notification by casting the base
			// observable to Subject<Unit>. The cast throws if the base returns any other type.
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
			((Subject<Unit>)OnEndEventAsObservable()).OnNext(Unit.Default);
		});

		// 初期化完了
		_isInitEnd = true;
	}
	#endregion
}

/// <summary>
/// ガチャの箱
/// </summary>
public class LwfObject_GachaBox : SALWFObjectBase
{
	#region フィールド

	/// <summary>
	/// ガチャチケットで回すか
	/// </summary>
	private bool _isFirstGetAnimation = false;

	/// <summary>
	/// ガチャ結果数
	/// </summary>
	private int _gachaNum = 1;

	/// <summary>
	/// 遷移するクリスタルアニメ番号
	/// </summary>
	private int _animCrystalNum = 1;

	/// <summary>
	/// タッチ順
	/// </summary>
	private enum TOUCH_SEQUENCE
	{
		/// <summary>
		/// タッチ不可能かつspSkip無効
		/// </summary>
		TOUCH_NONE,

		/// <summary>
		/// タップ演出中かつspSkip有効
		/// </summary>
		TOUCH_START,

		/// <summary>
		/// tap_waitの再生完了
		/// </summary>
		TOUCH_SKIP_1,

		/// <summary>
		/// クリスタルタップ待ち
		/// </summary>
		TOUCH_SKIP_2,

		/// <summary>
		/// クリスタルアニメートの再生完了
		/// </summary>
		TOUCH_SKIP_3,
	}

	/// <summary>
	/// タッチ順
	/// </summary>
	private TOUCH_SEQUENCE _touchSequence = TOUCH_SEQUENCE.TOUCH_SKIP_1;

	#endregion

	#region プロパティ

	/// <summary>
	/// Returns the fixed LWF key for the gacha box animation.
	/// </summary>
	protected override string LWFName
	{
		get
		{
			return "LWF_GACHABOX";
		}
	}

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{
		//LWFロード後に再生準備
		OnMovieEventPostLoadAsObservable()
			.Subscribe(_ =>
			{
				// Post-load setup. Handlers registered here read _gachaNum and _animCrystalNum at
				// this point, so SetUp must run before the LWF loads.
				AppDebug.Log("postLoad : " + lwf.rootMovie.currentFrame);

				//ガチャチケットの場合はタップ時点からスタートさせる
				if (!_isFirstGetAnimation)
				{
					// When _isFirstGetAnimation is still false, both the stage and the root stop
					// at CrystalAnimationStart and the tap phase is skipped. Setting TOUCH_SKIP_3
					// means the next touch goes straight to the result page.
					lwf["_root.GamenStage"].GotoAndStop("CrystalAnimationStart");
					//アニメ最後フレームでFRAME_4_TAPWAIT_SKIPでやっているらしい。
					lwf[ROOT_INSTANCE_NAME].GotoAndStop("CrystalAnimationStart");		//ここで0.038相当
					_touchSequence = TOUCH_SEQUENCE.TOUCH_SKIP_3;
					SetCrystalNum();
				}

				//タップ待ちフレームでの処理
				AddEventHandler("tap_wait", (movie, btn) =>
				{
					// Stops the root at the tap-wait frame and enables the first touch.
					lwf[ROOT_INSTANCE_NAME].Stop();
					_touchSequence = TOUCH_SEQUENCE.TOUCH_START;
				});

				//「タップ待ちへ」フレームでクリスタル表示設定
				AddEventHandler("setCrystalNum", (movie, btn) =>
				{
					// Refreshes the crystal states when the animation reaches its tap-wait frame.
					SetCrystalNum();
				});

				//「クリスタルアニメ開始」フレームで各クリスタル演出に移行＆演出開始
				AddEventHandler("startCrystalAnime", (movie, btn) =>
				{
					// From here on, a touch jumps to the result page.
					_touchSequence = TOUCH_SEQUENCE.TOUCH_SKIP_3;

					// A single result plays Series_1. Otherwise it plays Series_6_N, where N is
					// the _animCrystalNum chosen in SetUp.
					if (_gachaNum == 1)
					{
						lwf["_root.GamenStage.lwf_GB_Crystal_Multiple.lwf_GB_Lastanimate_Series_1"].GotoAndPlay("GetAnimation");
					}
					else
					{
						lwf["_root.GamenStage.lwf_GB_Crystal_Multiple.lwf_GB_Lastanimate_Series_6_" + _animCrystalNum].GotoAndPlay("GetAnimation");
					}
				});

				//演出終了フレームで画面遷移
				if (_gachaNum == 1)
				{
					// Registers GachaEnd on the inner movie's own LWF that matches the series
					// chosen above, so the result page opens when that movie finishes.
					lwf["_root.GamenStage.lwf_GB_Crystal_Multiple.lwf_GB_Lastanimate_Series_1"].lwf.AddEventHandler("GachaEnd", (movie, btn) =>
					{
						CallGachaResultLwf();
					});
				}
				else
				{
					lwf["_root.GamenStage.lwf_GB_Crystal_Multiple.lwf_GB_Lastanimate_Series_6_" + _animCrystalNum].lwf.AddEventHandler("GachaEnd", (movie, btn) =>
					{
						CallGachaResultLwf();
					});
				}
			});

		//タッチ時の挙動
		OnTouchEndAsObservable().Subscribe(_ =>
		{
			// Touches step through TOUCH_SKIP_1 → TOUCH_START → TOUCH_SKIP_2 → TOUCH_SKIP_3 →
			// TOUCH_NONE. TOUCH_NONE has no case, so touches are ignored from then on.
			switch (_touchSequence)
			{
				case TOUCH_SEQUENCE.TOUCH_START:
					//タップ演出の未終了中のみ
					lwf["_root.GamenStage"].GotoAndPlay("tap_start");								//tap_startフレームに遷移
					_touchSequence = TOUCH_SEQUENCE.TOUCH_SKIP_2;									//タッチ順を変更
					// Moves the root to the frame number that GamenStage uses for tap_start, so
					// the two timelines stay aligned.
					lwf[ROOT_INSTANCE_NAME].GotoAndPlay(lwf["_root.GamenStage"].SearchFrame("tap_start"));	//本体にもフレーム指示
					SetCrystalNum();
					break;

				case TOUCH_SEQUENCE.TOUCH_SKIP_1:
					//タップ演出の終了している時にのみ
					lwf["_root.GamenStage"].GotoAndStop("TAP");										//tap_waitまでスキップ
					_touchSequence = TOUCH_SEQUENCE.TOUCH_START;
					lwf[ROOT_INSTANCE_NAME].GotoAndStop(lwf["_root.GamenStage"].SearchFrame("tap_start"));	//本体にもフレーム指示
					SetCrystalNum();
					break;

				case TOUCH_SEQUENCE.TOUCH_SKIP_2:
					//クリスタルアニメ開始フレームからスキップ
					lwf["_root.GamenStage"].GotoAndStop("CrystalAnimationStart");					//ここで0.038相当
					//アニメ最後フレームでFRAME_4_TAPWAIT_SKIPでやっているらしい。
					_touchSequence = TOUCH_SEQUENCE.TOUCH_SKIP_3;
					lwf[ROOT_INSTANCE_NAME].GotoAndStop("CrystalAnimationStart");
					break;

				case TOUCH_SEQUENCE.TOUCH_SKIP_3:
					// 親のPageManagerがページ遷移できるか
					SAUIContentManager uiContentManager = gameObject.transform.parent.parent.parent.GetComponent<SAUIContentManager>();

					// If the content manager is busy, the state stays TOUCH_SKIP_3, so a later
					// touch tries again.
					if (uiContentManager.IsStateIdle)
					{
						//キャラ獲得演出フレームに直接遷移
						lwf["_root.GamenStage"].GotoAndStop("JumpPage");
						_touchSequence = TOUCH_SEQUENCE.TOUCH_NONE;
						lwf[ROOT_INSTANCE_NAME].GotoAndStop(lwf["_root.GamenStage"].SearchFrame("JumpPage"));	//本体にもフレーム指示

						CallGachaResultLwf();
					}
					break;
			}
		});

		//初期化完了
		_isInitEnd = true;
	}
	#endregion

	#region ユーティリティ関係

	/// <summary>
	/// Cleans up its inputs. num becomes 1 unless it is exactly 6, and count + 1 outside 1..6 falls
	/// back to 1. For example, num 6 with count 2 gives Series_6_3, while count 9 gives 10, which
	/// falls back to 1.
	/// </summary>
	public void SetUp(int num, int count)
	{
		int i = count + 1;  // 面倒なので変な数字来ても無問題にする

		//ガチャ結果数を絞る
		if (num == 1 || num == 6)
		{
			_gachaNum = num;
		}
		else
		{
			_gachaNum = 1;
		}

		//6人獲得演出用の指定
		if (1 <= i && i <= 6)
		{
			_animCrystalNum = i;
		}
		else
		{
			_animCrystalNum = 1;
		}

		//ガチャチケット判定
		if (_animCrystalNum == 1)
		{
			// _isFirstGetAnimation is only set when _animCrystalNum ends up as 1 and is never set
			// back to false, so it is decided by the first qualifying call.
			_isFirstGetAnimation = true;
		}
	}

	/// <summary>
	/// ガチャ結果lwf呼び出し
	/// </summary>
	private void CallGachaResultLwf()
	{
		// 親のPageManagerがページ遷移できるか
		SAUIContentManager uiContentManager = gameObject.transform.parent.parent.parent.GetComponent<SAUIContentManager>();

		// Opens the CharaMix LWF in its GACHA pattern through the content manager found three
		// parents up the hierarchy.
		UIPageCommon_CharaMix.OpenLWF(uiContentManager, LwfObject_CharaMix.SCREEN_PATTERN.GACHA, false);
	}

	/// <summary>
	/// 獲得クリスタルを希少度ごとのクリスタル状態にして、希少度ごとの獲得数ラベルを更新する。
	/// </summary>
	private void SetCrystalNum()
	{
		// 親のPageManagerがページ遷移できるか
		SAUIContentManager uiContentManager = gameObject.transform.parent.parent.parent.GetComponent<SAUIContentManager>();
		// Unit data and the current index come from the GetCreatureInfo kept on the content
		// manager's Stack.
		GetCreatureInfo info = uiContentManager.Stack.get<GetCreatureInfo>();
		List<API_common.getUnitResult> unitDataList = info.UnitDataList;
		int _index = info.UnitIndex;

		if (_gachaNum == 1)
		{
			API_common.getUnitResult _unitResult = info.GetCurrentUnitData();
			// Single result: shows the series_1 layout and gives crystal 1 the effect label for
			// the unit at UnitIndex.
			lwf["_root.GamenStage.lwf_GB_Crystal_Multiple"].GotoAndStop("series_1");
			string ranklabelName = getRankEffectLabel(getRareRank(unitDataList[_index]));
			string targetMC = "_root.GamenStage.lwf_GB_Crystal_Multiple.lwf_GB_Lastanimate_Series_1.lwf_GB_Crystal_set1.lwf_GB_Crystal_1";
			setCrystalState(targetMC, ranklabelName);
		}
		else
		{
			// Six results: shows the series_6_N layout and walks the units from UnitIndex to slot
			// 6, so unitDataList needs an entry for every index up to 5.
			lwf["_root.GamenStage.lwf_GB_Crystal_Multiple"].GotoAndStop("series_6_" + _animCrystalNum);

			for (int i = _index; i < 6; ++i)
			{
				int id = i + 1;
				string targetMC = "_root.GamenStage.lwf_GB_Crystal_Multiple.lwf_GB_Lastanimate_Series_6_" + id + ".lwf_GB_Crystal_set1";
				// Each series' crystal set stops on the frame numbered by its slot. For example,
				// slot 4 stops lwf_GB_Crystal_set1 at frame 4.
				lwf[targetMC].GotoAndStop(id);
				string ranklabelName = getRankEffectLabel(getRareRank(unitDataList[i]));
				string target = targetMC + ".lwf_GB_Crystal_" + id;
				// Slot 1 gets its label at once. The other slots add a handler on their crystal
				// movie that removes itself before applying the label, so each label is applied
				// only once.
				if (id == 1)
				{
					setCrystalState(target, ranklabelName);
				}
				else
				{
					int handler_idForPlaySeqCrystalRank = lwf.AddMovieEventHandler(target, null, (Movie movie) =>
					{
						lwf.RemoveMovieEventHandler(target);
						setCrystalState(target, ranklabelName);
					}, null, null, null, null);
				}
			}
		}
	}

	/// <summary>
	/// 希少度を取得する
	/// </summary>
	/// <param name="unitResult">UnitResult.</param>
	private int getRareRank(API_common.getUnitResult unitResult)
	{
		// Converts RARE_RANK to stars by integer division. For example, 50 gives 5 and 47 gives 4.
		return unitResult.charaInfo.RARE_RANK / 10;
	}

	/// <summary>
	/// クリスタルの状態をセットする
	/// </summary>
	/// <param name="targetMC">MCのハンドル名</param>
	/// <param name="ranklabelName">イフェクトに使うアニメ名</param>
	private void setCrystalState(string targetMC, string ranklabelName)
	{
		// Stops the target crystal movie on the given effect label.
		lwf[targetMC].GotoAndStop(ranklabelName);
	}

	/// <summary>
	/// 希少度からラベル名を取得する
	/// </summary>
	/// <param name="rank">Rank.</param>
	private string getRankEffectLabel(int rank)
	{
		// 希少度により、取得するアニメ名ベースを切り替える
		switch (rank)
		{
			// Rank 4 uses platinum and rank 5 uses diamond. Every other rank, including values
			// above 5, uses normal.
			case 4:
				return "platinum";
			case 5:
				return "diamond";
			default:
				return "normal";
		}
	}
	#endregion
}

/// <summary>
/// 護法戦カットイン
/// </summary>
public class LwfObject_GuardianCutin : SALWFObjectBase
{
	#region フィールド

	/// <summary>
	/// 護法のID
	/// </summary>
	private string _guardianID = string.Empty;

	#endregion

	#region プロパティ

	protected override string LWFName
	{
		get
		{
			// An empty or null ID gives the base key. Otherwise the ID is appended, so ID "3"
			// gives "LWF_GUARDIANCUTIN_I3".
			return string.IsNullOrEmpty(_guardianID) ? "LWF_GUARDIANCUTIN" : "LWF_GUARDIANCUTIN_I" + _guardianID;
		}
	}

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{
		// 初期化完了
		_isInitEnd = true;
	}
	#endregion

	#region ユーティリティ関係
	/// <summary>
	/// 護法ID設定
	/// </summary>
	/// <param name="id">上単位のID</param>
	public void SetGuardianID(string id)
	{
		// Must be set before LWFName is read, or the default cut-in key is used.
		_guardianID = id;
	}

	#endregion
}

/// <summary>
/// 目覚められない時の演出
/// </summary>
public class LwfObject_Lose : SALWFObjectBase
{
	#region プロパティ

	protected override string LWFName
	{
		get
		{
			// Returns the fixed LWF key. A touch ends this animation in the same way as
			// LwfObject_ExpSortieFin.
			return "LWF_LOSE";
		}
	}

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{
		// タッチ時に終了通知を行う
		OnTouchEndAsObservable().Subscribe(_ =>
		{
			// Button sound, then the end notification through the same Subject<Unit> cast used by
			// the other touch-to-end classes.
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
			((Subject<Unit>)OnEndEventAsObservable()).OnNext(Unit.Default);
		});

		// 初期化完了
		_isInitEnd = true;
	}
	#endregion
}

/// <summary>
/// 防衛失敗時のリザルト
/// </summary>
public class LwfObject_LoseResult : SALWFObjectBase
{
	#region プロパティ

	protected override string LWFName
	{
		get
		{
			// Returns the fixed LWF key. This class only marks itself initialised.
			return "LWF_LOSERESULT";
		}
	}

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{
		// 初期化完了
		_isInitEnd = true;
	}
	#endregion
}

/// <summary>
/// マッチング待機演出
/// </summary>
public class LwfObject_Matching_Load_Beta : SALWFObjectBase
{
	#region プロパティ

	protected override string LWFName
	{
		get
		{
			// Returns the fixed LWF key. In Awake, a stone-door sound is registered for frame 94.
			return "LWF_MATCHING_LOAD_BETA";
		}
	}

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{
		// オーディオ登録
		AddFrameSound(94, "RES_ID_SE_LWF_MATCHING_STONEDOOR");

		// 初期化完了
		_isInitEnd = true;
	}
	#endregion
	#region Monoビヘイビア

	// スクリーンを抜けたら、SEもフェードアウト
	private void OnDestroy()
	{
		// Runs the base cleanup first, then stops SE-type audio with a 2.0 argument.
		base.OnDestroy();
		SAAudioManager.StopAllAtType(AUDIO_TYPE.SE, false, 2.0f);
	}
	#endregion
}

/// <summary>
/// マッチング対戦相手表示
/// </summary>
public class LwfObject_Matching_Vs : SALWFObjectBase
{
	#region プロパティ

	protected override string LWFName
	{
		get
		{
			// Returns the fixed LWF key for the versus screen.
			return "LWF_MATCHING_VS_VER2";
		}
	}

	/// <summary>
	/// Both user-info properties read and write the serialized views directly, so the views must be
	/// assigned in the inspector.
	/// </summary>
	public MatchingPlayerInfo PlayerUserinfo
	{
		get
		{
			return _playerInfoView.UserInfo;
		}
		set
		{
			_playerInfoView.UserInfo = value;
		}
	}

	public MatchingPlayerInfo EnemyUserinfo
	{
		get
		{
			return _enemyInfoView.UserInfo;
		}
		set
		{
			_enemyInfoView.UserInfo = value;
		}
	}

	/// <summary>
	/// These three flags decide which opening animations PlayAnimation adds after Start. They must
	/// be set before playback begins.
	/// </summary>
	public bool IsOnTheCase
	{
		get;set;
	}

	public bool IsRival
	{
		get; set;
	}

	[UnityEngine.SerializeField]
	private Tweener _tweener;

	public bool IsSuccession
	{
		get; set;
	}

	#region SerializeField

	[SerializeField]
	private	UIObject_MatchingPlayerInfoView	_playerInfoView;

	[SerializeField]
	private UIObject_MatchingPlayerInfoView _enemyInfoView;

	#endregion

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{
		//他のリザルトのようにEndEventで終了させるのはNGらしいので
		//拡張機能で新しく作るのが現状最も早い実装方法と思われる。
		AddEventHandler("EndWait", (movie, btn) =>
		{
			// When the animation reaches EndWait, the screen changes to the election screen
			// instead of sending the end event.
			SAUISystemManager.setScreenChange("RES_ID_UISCREENELECTION");
		});

		// Each play notification starts a new PlayAnimation coroutine.
		OnPlayLWFAsObservable()
			.Subscribe(_ =>
			{
				//アニメーションを待つコルーチンの実行
				StartCoroutine(PlayAnimation());
			});

		// オーディオ登録
		AddFrameSound(40, "RES_ID_SE_LWF_MATCHING_CUTTING");
		// Sound cues are tied to frames: the searching icon at frame 5 and the cutting sound at
		// frame 40.
		AddFrameSound(5, "RES_ID_SE_LWF_MATCHING_SEARCHING_ICON");


		// 初期化完了
		_isInitEnd = true;
	}
	#endregion

	#region ユーティリティ関係

	private IObservable<Unit> TweenerAnimation(string animationName)
	{
		// Wraps the tweener's PlayEndWait coroutine as an observable for the given animation name.
		return Observable.FromCoroutine(() => _tweener.PlayEndWait(animationName));
	}

	/// <summary>
	/// Plays Start, then each enabled opening in the order OnTheCase, Rival, Succession. Each one
	/// waits for the previous animation to end.
	/// </summary>
	private IEnumerator PlayAnimation()
	{
		//開始アニメーションを再生してから敵が揃うまで待つので、
		//EndWaitの方を使用している
		yield return _tweener.PlayAndEndWait("Start");

		if (IsOnTheCase)
		{
			yield return _tweener.PlayAndEndWait("OpenOnTheCase");
		}
		if (IsRival)
		{
			yield return _tweener.PlayAndEndWait("OpenRival");
		}
		if (IsSuccession)
		{
			yield return _tweener.PlayAndEndWait("OpenSuccession");
		}
	}

	#endregion
}

/// <summary>
/// 拠点防衛勝利
/// </summary>
public class LwfObject_OverCome : SALWFObjectBase
{
	#region フィールド

	#region SerializeField

	/// <summary>
	/// ビューワー
	/// </summary>
	[SerializeField]
	protected SAUIPageCommon_LWFViewer _lwfViewerPage;

	#endregion

	#endregion

	#region プロパティ

	protected override string LWFName
	{
		get
		{
			return "LWF_OVERCOME";
		}
	}

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{
		// タッチ時に終了通知を行う
		OnTouchEndAsObservable().Subscribe(_ =>
		{
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
			((Subject<Unit>)OnEndEventAsObservable()).OnNext(Unit.Default);
		});

		// 初期化完了
		_isInitEnd = true;
	}
	#endregion
}

/// <summary>
/// 拠点防衛リザルト背景
/// </summary>
public class LwfObject_ResultBack : SALWFObjectBase
{
	#region フィールド

	/// <summary>
	/// 勝利したか
	/// </summary>
	private bool _isWin = true;

	#endregion

	#region プロパティ

	/// <summary>
	/// Returns the fixed LWF key for the result background.
	/// </summary>
	protected override string LWFName
	{
		get
		{
			return "LWF_RESULTBACK";
		}
	}

	#endregion

	#region パブリック関係

	/// <summary>
	/// Lifecycle:Awake
	/// </summary>
	private void Awake()
	{

		OnPlayLWFAsObservable()
			.Subscribe(_ =>
			{
				// Picks the win or lose label when playback starts. _isWin defaults to true, so
				// the win branch runs if SetUp was not called.
				if (_isWin)
				{
					lwf[ROOT_INSTANCE_NAME].GotoAndPlay("win");
				}
				else
				{
					lwf[ROOT_INSTANCE_NAME].GotoAndPlay("lose");
				}
			});


		// 初期化完了
		_isInitEnd = true;
	}
	#endregion
	/// <summary>
	/// プレイ開始
	/// </summary>
	/// <param name="isWin">勝利したか</param>
	public void SetUp(bool isWin)
	{
		// Must be called before the LWF is played, because the choice is made in the play
		// callback.
		_isWin = isWin;
	}
}
