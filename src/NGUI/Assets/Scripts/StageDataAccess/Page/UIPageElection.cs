/*
 * Runs a pre-battle formation screen: the player drags characters between a 3x3 grid of elected
 * slots and six substitute slots, sees the enemy lineup, and submits the result. UIInit builds
 * every thumbnail cell. It then fills the player and enemy lists, from data already stored in
 * tutorial mode or from a battle-info web call otherwise, and both paths lead into InitBehavior.
 * InitBehavior places characters, wires the press, drag and drop streams that swap CharacterInfo
 * between cells, and starts a 30-second countdown for PvP. Either the timer or the CompleatButton
 * emits on a shared subject, and its single handler encodes positions, posts them when needed, and
 * calls GoToMainGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIPageElection : UIPageAppBase
{
	private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

	[SerializeField]
	private UIWidget _swipeUnitCellRootWidget;

	/// <summary>
	/// Ghost thumbnail that follows the pointer during a drag; its CharacterInfo is set on drag
	/// start and cleared on release.
	/// </summary>
	private UICommonObject_CharacterThumbnail _swipeUnitCell;

	/// <summary>
	/// Filled in UIInit with nine generated panels, so a cell's index in this list is the grid
	/// position code (0 to 8) sent to the server.
	/// </summary>
	private List<UIWidget> _electedUnitCellRootWidgetList = new List<UIWidget>();

	private List<UICommonObject_CharacterThumbnail> _electedUnitCellList;

	/// <summary>
	/// Used both as the grid side length (3 * 3 = 9 panels) and as the denominator of the
	/// elected-count label.
	/// </summary>
	private static readonly int ELECTION_NUM = 3;

	[SerializeField]
	private UILabel _electedUnitNumLabel;

	[SerializeField]
	private UILabel _timerLabel;

	[SerializeField]
	private List<UIWidget> _substituteUnitCellRootWidgetList = new List<UIWidget>();

	private List<UICommonObject_CharacterThumbnail> _substituteUnitCellList;

	private static readonly int SUBSTITUTE_NUM = 6;

	[SerializeField]
	private UILabel _enemyUserNameLabel;

	/// <summary>
	/// Paired by index with the substitute cells; a background whose cell is empty is greyed out in
	/// InitBehavior.
	/// </summary>
	[SerializeField]
	private List<UISprite> _substituteBackgroundList = new List<UISprite>();

	[SerializeField]
	private List<UIWidget> _enemyUnitCellRootWidgetList = new List<UIWidget>();

	private List<UICommonObject_CharacterThumbnail> _enemyUnitCellList = new List<UICommonObject_CharacterThumbnail>();

	[SerializeField]
	private GameObject _waitPanel;

	[SerializeField]
	private UICommonObject_RecInfo _recInfo;

	[SerializeField]
	private GameObject _panelObjectPrefab;

	[SerializeField]
	private Transform _panelObjectRoot;

	/// <summary>
	/// Default grid indexes when no earlier formation exists. In the row-major 3x3 grid, 3 is the
	/// middle-left cell, 5 the middle-right cell and 7 the bottom-centre cell.
	/// </summary>
	private static readonly int[] START_POSITION_CODE = new int[3] { 3, 5, 7 };

	/// <summary>
	/// One floor sprite per grid panel, in the same order as the elected cells; during a drag they
	/// mark which grid cells are empty.
	/// </summary>
	private List<GameObject> _electFloorHideObjectList = new List<GameObject>();

	private string _enemyName;

	private int _enemyRate;

	private Competition_Data _battleData;

	/// <summary>
	/// Position codes from the previous formation: a value of zero or more is a grid index, and a
	/// negative value n maps to substitute slot -n - 1.
	/// </summary>
	private List<API_battle_getBattleInfo.position> _lastDeckPosition;

	private List<CharacterThumbnailInfo> _playerCharacterInfoList = new List<CharacterThumbnailInfo>();

	private List<CharacterThumbnailInfo> _enemyCharacterInfoList = new List<CharacterThumbnailInfo>();

	/// <summary>
	/// Player and enemy deck entries joined together; it is only assigned in the web result
	/// callback, and the detail-dialog wiring that reads it is skipped in tutorial mode.
	/// </summary>
	private List<API_battle_getBattleInfo.deckInfo> _composedDeckInfoList;

	/// <summary>
	/// Fired by the countdown or the complete button; the handler subscribes with Take(1), so only
	/// the first emission submits a formation.
	/// </summary>
	private Subject<Unit> _onFinishElectionSubject = new Subject<Unit>();

	/// <summary>
	/// Set when the tutorial swap succeeds; TutorialInputSequence polls it every frame.
	/// </summary>
	private bool _isTutorialCompleteFlag;

	protected override IEnumerator UIInit()
	{
		Loader.Request("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
		// Waits each frame until the loader reports completion, so the prefab fetched next is
		// available.
		yield return new WaitWhile(() => !Loader.IsLoadEnd);
		GameObject thumbnailPrefab = Loader.Get<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
		// Thumbnails of characters with HP at or below zero get a red tint; all others stay white.
		Func<CharacterThumbnailInfo, Color> ChangeCharacterColorFunction = delegate(CharacterThumbnailInfo info)
		{
			if (info.HP <= 0)
			{
				return new Color(0.8f, 0.3f, 0.3f);
			}
			return new Color(1f, 1f, 1f);
		};
		for (int i = 0; i < ELECTION_NUM * ELECTION_NUM; i++)
		{
			// Lays out a 3x3 grid with a spacing of 140 around the root. For example, i = 0 gives
			// (-140, 140), i = 4 gives (0, 0) and i = 8 gives (140, -140), so row 0 is at the top.
			GameObject panelObject = SACustomBehaviour.CreateWork(_panelObjectPrefab, _panelObjectRoot, new Vector3((float)((i % 3 - 1) * 140), (float)((i / 3 - 1) * -140), 0f));
			_electedUnitCellRootWidgetList.Add(panelObject.GetComponent<UIWidget>());
			// The first UISprite under each panel serves as its highlight floor, kept in step with
			// the elected cell list.
			_electFloorHideObjectList.Add(panelObject.GetComponentInChildren<UISprite>().gameObject);
		}
		_electFloorHideObjectList.ForEach(delegate(GameObject obj)
		{
			obj.SetActive(false);
		});
		// The template itself is hidden after cloning so it does not show as an extra panel.
		_panelObjectPrefab.SetActive(false);
		// This is the only cell created with its button enabled; the grid, substitute and enemy
		// cells are created without it.
		_swipeUnitCell = UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, _swipeUnitCellRootWidget, buttonEnabled: true, isShowData: true);
		_electedUnitCellList = (from rootWidget in _electedUnitCellRootWidgetList
			select UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, rootWidget, buttonEnabled: false, isShowData: true)).ToList();
		_substituteUnitCellList = (from rootWidget in _substituteUnitCellRootWidgetList
			select UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, rootWidget, buttonEnabled: false, isShowData: true)).ToList();
		_enemyUnitCellList = (from rootWidget in _enemyUnitCellRootWidgetList
			select UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, rootWidget, buttonEnabled: false, isShowData: true)).ToList();
		_swipeUnitCell.ChangeCharacterColorFunction = ChangeCharacterColorFunction;
		_electedUnitCellList.ForEach(delegate(UICommonObject_CharacterThumbnail thumbnail)
		{
			thumbnail.ChangeCharacterColorFunction = ChangeCharacterColorFunction;
		});
		_substituteUnitCellList.ForEach(delegate(UICommonObject_CharacterThumbnail thumbnail)
		{
			thumbnail.ChangeCharacterColorFunction = ChangeCharacterColorFunction;
		});
		_enemyUnitCellList.ForEach(delegate(UICommonObject_CharacterThumbnail thumbnail)
		{
			thumbnail.ChangeCharacterColorFunction = ChangeCharacterColorFunction;
		});
		// The same "BATTLEINFO" key is used by Save in GoToMainGame, so changes made here persist
		// across the screen change.
		_battleData = Competition_Data.GetData("BATTLEINFO");
		// Tutorial mode reuses the BattleInfo already held on the data object and runs
		// InitBehavior right away; _composedDeckInfoList stays unset on this path.
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
		{
			_playerCharacterInfoList = (from deckInfo in _battleData.BattleInfo.deckInfo
				select CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(deckInfo, Loader)).ToList();
			_enemyCharacterInfoList = (from deckInfo in _battleData.BattleInfo.enemyDeckInfo
				select CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(deckInfo, Loader)).ToList();
			_enemyName = _battleData.BattleInfo.enemyPlayerInfo.USER_NAME;
			_enemyRate = _battleData.BattleInfo.enemyPlayerInfo.GAMBLER_RATE;
			_lastDeckPosition = _battleData.BattleInfo.lastDeckInfo;
			InitBehavior();
		}
		else
		{
			// InitBehavior is handed to the sequence rather than called directly, because it reads
			// the lists that the result callback below fills in.
			LoadSequenceHandler loadSeq = new LoadSequenceHandler(base.ContentRoot, InitBehavior, new WebAPICallHandler<API_battle_getBattleInfo.result>(new Dictionary<string, string> { 
			{
				"battle_div",
				((int)_battleData.BTType).ToString()
			} }.chain(delegate(Dictionary<string, string> dic)
			{
				// PvP, StageMaker and retried quests identify the fetch by battle id. The retry
				// flag is cleared so that a later fetch falls back to stage_id.
				if (_battleData.BTType == Competition_Data.BattleType.PvP || _battleData.BTType == Competition_Data.BattleType.StageMaker || _battleData.IsQuestRetry)
				{
					dic.Add("battle_id", _battleData.BTID.ToString());
					_battleData.IsQuestRetry = false;
				}
				else
				{
					dic.Add("stage_id", _battleData.AreaID.ToString());
				}
			}), delegate(API_battle_getBattleInfo.result result)
			{
				_enemyUserNameLabel.text = result.enemyPlayerInfo.USER_NAME;
				_battleData.BattleInfo = result;
				_battleData.SetBattleID(result.battleId);
				_playerCharacterInfoList = (from deckInfo in result.deckInfo
					select CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(deckInfo, Loader)).ToList();
				_enemyCharacterInfoList = (from deckInfo in result.enemyDeckInfo
					select CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(deckInfo, Loader)).ToList();
				_enemyName = result.enemyPlayerInfo.USER_NAME;
				_enemyRate = result.enemyPlayerInfo.GAMBLER_RATE;
				_battleData.SetBattleID(result.battleId);
				_lastDeckPosition = result.lastDeckInfo;
				_battleData.MapCode = result.openQuestMapCode;
				_composedDeckInfoList = result.deckInfo.Concat(result.enemyDeckInfo).ToList();
			}, base.ContentRoot));
			loadSeq.StartSequence();
		}
		if (SAManagerBase<LobiRecManager>.Instance.IsMovieRec)
		{
			SAManagerBase<LobiRecManager>.Instance.StartRecording();
		}
		_recInfo.setRecInfo(SAManagerBase<LobiRecManager>.Instance.IsMovieRec, SAManagerBase<LobiRecManager>.Instance.IsEnableMic, SAManagerBase<LobiRecManager>.Instance.IsEnableWipe);
		yield return null;
	}

	private void InitBehavior()
	{
		// With no saved formation, a default layout is built; otherwise each saved position is
		// restored.
		if (_lastDeckPosition == null || _lastDeckPosition.Count == 0)
		{
			// Pairs each start code with a living character in list order and puts that character
			// into the matching grid cell.
			START_POSITION_CODE.Take(ELECTION_NUM).WrapedZip(_playerCharacterInfoList.Where((CharacterThumbnailInfo charaInfo) => charaInfo.HP > 0)).ForEach(delegate(IEnumerableExtensions.WrapedZipItem<int, CharacterThumbnailInfo> zipedValue)
			{
				_electedUnitCellList[zipedValue.First].CharacterInfo = zipedValue.Second;
			});
			// Remaining characters not already on the grid (compared by reference) go to the
			// substitute cells, living ones first and then by DeckOrder.
			_substituteUnitCellList.Take(SUBSTITUTE_NUM).WrapedZip(from charaInfo in _playerCharacterInfoList
				where _electedUnitCellList.Select((UICommonObject_CharacterThumbnail electedCell) => electedCell.CharacterInfo).FirstOrDefault((CharacterThumbnailInfo electedCharaInfo) => electedCharaInfo == charaInfo) == null
				orderby (charaInfo.HP > 0) ? 0 : 1, charaInfo.DeckOrder
				select charaInfo).ForEach(delegate(IEnumerableExtensions.WrapedZipItem<UICommonObject_CharacterThumbnail, CharacterThumbnailInfo> zipedValue)
			{
				zipedValue.First.CharacterInfo = zipedValue.Second;
			});
		}
		else
		{
			// Each saved entry is matched by DeckOrder among living characters only, so dead or
			// missing characters are skipped. For example, POSITION_CODE -1 restores into
			// substitute slot 0 and -6 into slot 5.
			_lastDeckPosition.ForEach(delegate(API_battle_getBattleInfo.position position)
			{
				CharacterThumbnailInfo characterThumbnailInfo = _playerCharacterInfoList.Where((CharacterThumbnailInfo charaInfo) => charaInfo.HP > 0 && position.DECK_ORDER == charaInfo.DeckOrder).FirstOrDefault();
				if (characterThumbnailInfo != null)
				{
					if (position.POSITION_CODE >= 0)
					{
						_electedUnitCellList[position.POSITION_CODE].CharacterInfo = characterThumbnailInfo;
					}
					else
					{
						_substituteUnitCellList[-position.POSITION_CODE - 1].CharacterInfo = characterThumbnailInfo;
					}
				}
			});
		}
		// Each empty substitute slot is greyed and given an overlay icon. Its BoxCollider is
		// disabled so that NGUI no longer sends it press or drop events.
		_substituteUnitCellList.WrapedZip(_substituteBackgroundList).Where((IEnumerableExtensions.WrapedZipItem<UICommonObject_CharacterThumbnail, UISprite> zipedValue) => zipedValue.First.CharacterInfo == null).ForEach(delegate(IEnumerableExtensions.WrapedZipItem<UICommonObject_CharacterThumbnail, UISprite> zipedValue)
		{
			zipedValue.Second.color = new Color(0.5f, 0.5f, 0.5f);
			GameObject impossibleObject = new GameObject("impossible");
			impossibleObject.transform.parent = zipedValue.Second.transform;
			UISprite imposibleSprite = impossibleObject.AddComponent<UISprite>();
			impossibleObject.transform.localPosition = new Vector3(-9f, 9f, 0f);
			impossibleObject.transform.localScale = Vector3.one;
			impossibleObject.layer = zipedValue.Second.cachedGameObject.layer;
			imposibleSprite.width = 106;
			imposibleSprite.height = 106;
			imposibleSprite.depth = zipedValue.Second.depth + 1;
			SAResourceManager.LoadSpritePairAsObservable("RES_ID_QUESTSCREEN_ICO_05", false).Subscribe(delegate(SAResourceManager.SpritePair spritePair)
			{
				spritePair.SetSprite(imposibleSprite);
			}).AddTo(imposibleSprite);
			zipedValue.First.GetComponent<BoxCollider>().enabled = false;
		});
		// Counts the filled grid cells, for example "3/3".
		_electedUnitNumLabel.text = _electedUnitCellList.Where((UICommonObject_CharacterThumbnail cell) => cell.CharacterInfo != null).Count() + "/" + ELECTION_NUM;
		// Maps each cell's drop event to the cell itself, so the race below yields the cell that
		// received the drop.
		List<IObservable<UICommonObject_CharacterThumbnail>> cellDropListenerList = _electedUnitCellList.Concat(_substituteUnitCellList).Select((UICommonObject_CharacterThumbnail cell) => from obj in cell.NGUIEventListener().OnDropAsObservable()
			select cell).ToList();
		IObservable<Vector2> observable = null;
		// Emits the pointer position every frame while it is held: the mouse position on desktop,
		// or the first touch on iPhone and Android.
		observable = ((Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) ? from _ in Observable.EveryUpdate()
			where Input.GetMouseButton(0)
			select new Vector2(Input.mousePosition.x, Input.mousePosition.y) : from _ in Observable.EveryUpdate()
			where Input.touchCount > 0
			select Input.touches[0].position);
		// Converts the position through the current UI camera so the ghost cell tracks the finger
		// or cursor in world space.
		observable.Select((Vector2 pos) => UICamera.currentCamera.ScreenToWorldPoint(pos)).Subscribe(delegate(Vector3 pos)
		{
			_swipeUnitCell.CacheTransform.position = pos;
		}).AddTo(this);
		// Shared by every cell's pipeline, so a new drag cannot start while another is in
		// progress.
		bool isPressd = false;
		_electedUnitCellList.Concat(_substituteUnitCellList).ForEach(delegate(UICommonObject_CharacterThumbnail unitCell)
		{
			// Per-cell pipeline: a press on a filled, living cell plays a sound and waits for the
			// first drag, then shows the ghost and waits for release. It then races any cell's
			// drop against a one-frame timer that yields null, resets the state, and re-arms
			// through Take(1).Repeat; a null result from a missed drop is filtered out.
			SAUtil_NGUIEventListener eventListener = unitCell.NGUIEventListener();
			(from isPress in eventListener.OnPressAsObservable()
				where isPress && !isPressd && unitCell.CharacterInfo != null && unitCell.CharacterInfo.HP > 0
				select isPress).Do(delegate
			{
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
			}).SelectMany(eventListener.OnDragAsObservable()
				.Take(1))
				.Do(delegate
				{
					AppSound.PlaySE(AppSound.SEID.DIALOG_OPEN);
					isPressd = true;
					_swipeUnitCell.CharacterInfo = unitCell.CharacterInfo;
					(from zipedValue in _electFloorHideObjectList.WrapedZip(_electedUnitCellList)
						where zipedValue.Second.CharacterInfo == null
						select zipedValue.First).ForEach(delegate(GameObject obj)
					{
						// Empty-grid floors are shown only when the drag started from a substitute
						// cell.
						obj.SetActive(_substituteUnitCellList.Contains(unitCell));
					});
				})
				.SelectMany((Vector2 _) => from isPress in eventListener.OnPressAsObservable()
					where !isPress
					select isPress)
				.SelectMany((bool _) => Observable.Amb(cellDropListenerList.Amb(), Observable.TimerFrame(1).SelectMany(Observable.Return<UICommonObject_CharacterThumbnail>(null))))
				.Do(delegate
				{
					// This reset runs after every release, whether a drop landed or the one-frame
					// timeout won.
					isPressd = false;
					_swipeUnitCell.CharacterInfo = null;
					_electFloorHideObjectList.ForEach(delegate(GameObject obj)
					{
						obj.SetActive(value: false);
					});
				})
				.Take(1)
				.Repeat()
				.Where((UICommonObject_CharacterThumbnail dropCell) => dropCell != null)
				.Subscribe(delegate(UICommonObject_CharacterThumbnail dropCell)
				{
					// A substitute cannot move onto an empty grid cell, and a grid character
					// cannot move onto an empty substitute slot, so the grid count never changes.
					// For example, moving from a grid cell to an empty grid cell is allowed and
					// simply relocates the character.
					bool isDragFromElected = _electedUnitCellList.Contains(unitCell);
					bool isDropToElected = _electedUnitCellList.Contains(dropCell);
					CharacterThumbnailInfo dragInfo = unitCell.CharacterInfo;
					CharacterThumbnailInfo dropInfo = dropCell.CharacterInfo;
					bool canSwap = false;
					// Rejected cases only log a message and play no sound; the count label is
					// still refreshed below.
					if (isDropToElected && !isDragFromElected && dropInfo == null)
					{
						SADebug.Log("これ以上置けません");
					}
					else if (!isDropToElected && isDragFromElected && dropInfo == null)
					{
						SADebug.Log(string.Format("キャラ数が{0}体以下になってしまいます", ELECTION_NUM));
					}
					else if (dragInfo != null && dragInfo.HP <= 0)
					{
						SADebug.Log("ドラッグしたキャラクターが死亡しています");
					}
					else if (dropInfo != null && dropInfo.HP <= 0)
					{
						SADebug.Log("ドロップ対象のキャラクターが死亡しています");
					}
					else
					{
						// During the election tutorial step, only a swap between the characters
						// with DeckOrder 1 and 2 is accepted, and it raises the completion flag.
						if (SAManagerBase<AppTutorialManager>.Instance.IsSameStep(AppTutorialManager.STEP.S0100_ELECTION))
						{
							if (dragInfo != null && dropInfo != null && ((dragInfo.DeckOrder == 1 && dropInfo.DeckOrder == 2) || (dragInfo.DeckOrder == 2 && dropInfo.DeckOrder == 1)))
							{
								_isTutorialCompleteFlag = true;
								canSwap = true;
							}
						}
						else
						{
							canSwap = true;
						}
						if (canSwap)
						{
							unitCell.CharacterInfo = dropInfo;
							dropCell.CharacterInfo = dragInfo;
							AppSound.PlaySE(AppSound.SEID.SELECT);
						}
						else
						{
							AppSound.PlaySE(AppSound.SEID.BUTTON_NO);
						}
					}
					_electedUnitNumLabel.text = _electedUnitCellList.Where((UICommonObject_CharacterThumbnail cell) => cell.CharacterInfo != null).Count() + "/" + ELECTION_NUM;
				});
		});
		// Click-to-detail is wired only outside the tutorial, because it needs the composed deck
		// list from the web result.
		if (!SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
		{
			List<API_common.charaInfo> composedCharaInfoList = _composedDeckInfoList.Select((API_battle_getBattleInfo.deckInfo info) => info.charaInfo).ToList();
			GameObject thumbnailPrefab = Loader.Get<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
			_electedUnitCellList.Concat(_substituteUnitCellList).Concat(_enemyUnitCellList).ForEach(delegate(UICommonObject_CharacterThumbnail unitCell)
			{
				unitCell.NGUIEventListener().OnClickAsObservable().Where((Unit _) => unitCell.CharacterInfo != null)
					.Subscribe(delegate
					{
						UIPageCommon_CharacterMiniDetailDialog.OpenDialog(base.ContentRoot, CharacterMiniDetailInfoMapper.CreateCharacterMiniDetailInfo(unitCell.CharacterInfo, composedCharaInfoList), thumbnailPrefab);
					});
			});
		}
		IDisposable timerDisposable = null;
		if (_battleData.BTType == Competition_Data.BattleType.PvP)
		{
			// The label shows timeCount + 1, so it reads 00:30 at the start (for example, 29.5
			// left shows 30.5, i.e. "00:30"), and 0.2 left shows "00:01".
			double timeCount = 30.0;
			timerDisposable = (from a in (from _ in Observable.EveryUpdate()
					select _).TimeInterval().Do(delegate(TimeInterval<long> a)
				{
					timeCount -= a.Interval.TotalSeconds;
					TimeSpan timeSpan = TimeSpan.FromSeconds(timeCount + 1.0);
					_timerLabel.text = timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
				})
				where timeCount <= 0.0
				select a).Subscribe(delegate
			{
				_onFinishElectionSubject.OnNext(Unit.Default);
				// Completing the subject after the first value means any later button press or
				// tick adds no further submissions.
				_onFinishElectionSubject.OnCompleted();
			}).AddTo(this);
		}
		else
		{
			_timerLabel.text = "∞";
		}
		_onFinishElectionSubject.Take(1).Subscribe(delegate
		{
			// Stops the countdown so that a button-triggered submit does not leave it running.
			if (timerDisposable != null)
			{
				timerDisposable.Dispose();
			}
			// Maps DeckOrder to position code. Grid cells keep their index from 0 to 8, and filled
			// substitutes are renumbered -1, -2 and so on in slot order with gaps removed; for
			// example, substitutes in slots 0 and 2 become -1 and -2. A repeated DeckOrder would
			// make Add throw.
			Dictionary<int, int> electionData = new Dictionary<int, int>();
			(from indexedCell in _electedUnitCellList.Indexed()
				where indexedCell.Value.CharacterInfo != null
				select indexedCell).ForEach(delegate(IEnumerableExtensions.IndexedItem<UICommonObject_CharacterThumbnail> indexedCell)
			{
				electionData.Add(indexedCell.Value.CharacterInfo.DeckOrder, indexedCell.Index);
			});
			(from cell in _substituteUnitCellList
				where cell.CharacterInfo != null
				select cell).Indexed().ForEach(delegate(IEnumerableExtensions.IndexedItem<UICommonObject_CharacterThumbnail> indexedCell)
			{
				electionData.Add(indexedCell.Value.CharacterInfo.DeckOrder, -indexedCell.Index - 1);
			});
			_battleData.SetCharacter(electionData, -1);
			Dictionary<string, string> param = new Dictionary<string, string>();
			int count = 0;
			// Builds parameters numbered from 1 in the dictionary's enumeration order, looking up
			// each chara_id in the player list by DeckOrder.
			electionData.ForEach(delegate(KeyValuePair<int, int> kv)
			{
				count++;
				param.Add("d_order" + count, kv.Key.ToString());
				param.Add("position_code" + count, kv.Value.ToString());
				param.Add("chara_id" + count, _playerCharacterInfoList.FirstOrDefault((CharacterThumbnailInfo info) => info.DeckOrder == kv.Key).CharaID.ToString());
			});
			param.Add("chara_count", electionData.Count.ToString());
			// Every battle type other than PvP is reported as Quest.
			param.Add("battle_div", ((_battleData.BTType != Competition_Data.BattleType.PvP) ? (int)Competition_Data.BattleType.Quest : (int)Competition_Data.BattleType.PvP).ToString());
			param.Add("battle_id", _battleData.BTID.ToString());
			if (_battleData.BTType == Competition_Data.BattleType.Quest)
			{
				param.Add("stage_id", _battleData.StageInfo.StageID.ToString());
			}
			// Only Quest and PvP post the formation before starting; other types save and switch
			// screens right away.
			if (_battleData.BTType == Competition_Data.BattleType.Quest || _battleData.BTType == Competition_Data.BattleType.PvP)
			{
				LoadSequenceHandler formationSeq = new LoadSequenceHandler(base.ContentRoot, new WebAPICallHandler<API_battle_setFormation.result>(param, delegate
				{
					GoToMainGame();
				}, base.ContentRoot));
				_battleData.IsFirstStage = false;
				formationSeq.StartSequence();
			}
			else
			{
				GoToMainGame();
			}
		});
		// The enemy leader is keyed at 1000 so it sorts ahead of lower rarities; the rest follow
		// in descending FrameRarity.
		_enemyUnitCellList.WrapedZip(from enemyCharaInfo in _enemyCharacterInfoList
			orderby (!enemyCharaInfo.IsLeader) ? enemyCharaInfo.FrameRarity : 1000 descending
			select enemyCharaInfo).ForEach(delegate(IEnumerableExtensions.WrapedZipItem<UICommonObject_CharacterThumbnail, CharacterThumbnailInfo> zipedValue)
		{
			zipedValue.First.CharacterInfo = zipedValue.Second;
		});
	}

	private void GoToMainGame()
	{
		AppSound.PlaySE(AppSound.SEID.GAME_START);
		if (_battleData.BTType == Competition_Data.BattleType.PvP)
		{
			_waitPanel.SetActive(value: true);
			// For PvP, polls the formation-wait API with a one-second retry governed by whether
			// dInfo is empty. Communication errors offer a retry dialog, and the wait panel blocks
			// input meanwhile.
			SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_pvp_formationWait.result>(AppWWWManager.API.PVP_FORMATION_WAIT, new Dictionary<string, string> { 
			{
				"b_id",
				_battleData.BTID.ToString()
			} }).ConditionalRetry((API_pvp_formationWait.result result) => result.dInfo.Count != 0, TimeSpan.FromSeconds(1.0))
				.DoOnErrorRetryDialog<API_pvp_formationWait.result, SAWWWManagerBase<AppWWWManager>.CallAPIException>(base.ContentRoot, "通信エラーが発生しました。リトライしますか？")
				.Subscribe(delegate(API_pvp_formationWait.result result)
				{
					// If the opponent has left, an OK dialog appears and then returns the player
					// to the my-page screen.
					if (result.is_Enemy_Escape == 1)
					{
						Action nextAction = delegate
						{
							SAUISystemManager.setScreenChange("RES_ID_UIScreenMypage");
						};
						UIPageCommon_OkDialog.openDialog(base.ContentRoot, "対戦相手不在", "マッチング相手が退室した為、対戦を開始できませんでした", false, nextAction, string.Empty);
					}
					else
					{
						// Stores the opponent's formation before saving, so the main game reads
						// both sides from the same saved data.
						_battleData.EnemyFormationInfo = result;
						_battleData.Save("BATTLEINFO");
						SAUISystemManager.setScreenChange("RES_ID_UISCREENMAINGAME");
					}
				});
		}
		else
		{
			_battleData.Save("BATTLEINFO");
			SAUISystemManager.setScreenChange("RES_ID_UISCREENMAINGAME");
		}
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "CompleatButton":
			// Only pushes a value; the Take(1) subscriber makes repeated presses harmless.
			_onFinishElectionSubject.OnNext(Unit.Default);
			break;
		case "bt_cancel":
			break;
		}
	}

	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		switch (btn.name)
		{
		default:
			base.PlaySE_ButtonPressed(btn);
			break;
		// The default press sound is skipped here because GoToMainGame plays the game-start sound.
		case "CompleatButton":
			break;
		}
	}

	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		// Lets a pending tutorial take over the idle state before the base check runs.
		if (SAManagerBase<AppTutorialManager>.Instance.isOnStateIdle_PlayTutorial(base.ContentRoot))
		{
			return true;
		}
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	protected override void GNaviSetting()
	{
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
	}

	public IEnumerator TutorialInputSequence()
	{
		// Hides the complete button and disables the touch protection collider so that only cell
		// drags are possible. It then waits each frame until the required swap sets the flag, and
		// restores both.
		setButtonActive("CompleatButton", flag: false);
		GameObject go = CacheTransform.FindChild("UITouchProtectionPanel").gameObject;
		Collider collider = go.GetComponentInChildren<Collider>();
		collider.enabled = false;
		while (!_isTutorialCompleteFlag)
		{
			yield return 0;
		}
		collider.enabled = true;
		setButtonActive("CompleatButton", flag: true);
	}
}
