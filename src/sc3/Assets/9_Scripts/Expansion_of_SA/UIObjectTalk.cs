/*
 * Provides the app-side pieces of a talk (dialogue) system built on the SATalk base classes. These
 * are a background that cross-fades texture changes, a character that turns command strings into
 * named tween animations, and a text field that types text out piece by piece while showing or
 * hiding its window. A page interprets page-specific step commands and picks the next screen when
 * the talk ends. The components report progress through CurrentState: PLAYING while animating,
 * WAIT when idle. Page coroutines set _stepComplete once a step that turned off touch advancing
 * has finished, and the page's Sender carries the talk source, the LWF layout name and the
 * next-scene ID that Finish switches on.
 */
using LitJson;
using WeldaNex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

//-----------------UIObjectTalk.cs--------------------

//==============================================================================
/// <summary>
/// UIObjectTalk
/// オブジェクト　トークシステム
/// </summary>
//==============================================================================

//-----------------------------------
//▽アプリ側コンポーネント
//-----------------------------------
//----------------------------------
/// <summary>
/// UIObject_TalkBackground
/// </summary>
//----------------------------------
public class UIObjectTalk_TalkBackground : SATalkBackgroundBase {

	/// <summary>
	/// Skip(1) drops the first texture emission, so only later changes are cross-faded.
	/// </summary>
	protected override void DelivedSetupOnStart() {
		base.DelivedSetupOnStart();
		// 背景テクスチャ切り替え
		OnChangeTextureObservable.Skip(1).Subscribe(texture => {
			// ホールドしておいたテクスチャのフェード処理を開始
			_fadeTexture.cachedGameObject.SetActive(true);
			CurrentState = STATE.PLAYING;
			// Concat runs the three parts in order: the overlay fades to alpha 1 over 0.5 s, the
			// displayed texture is swapped while it fully covers the background, then the overlay
			// fades back to 0. This hides the swap, and the completion handler returns the state
			// to WAIT.
			CompositeDisposable.Add(Observable.Concat(
				ObservableTweener.FloatTweener(0f, 1f, 0.5f, SATweenCalculator.EaseType.spring, false)	// フェードイン
				,Observable.Return(1f).Do(val => { DisplayBackgroundTexture = texture; })
				,ObservableTweener.FloatTweener(1f, 0f, 0.5f, SATweenCalculator.EaseType.spring, false)	// フェードアウト
			).Subscribe(
				tweenValue => { _fadeTexture.alpha = tweenValue; }	// 透過値をフェードテクスチャに適用
				,() => { CurrentState = STATE.WAIT; }	// 完了処理
			));
		});
		// Starts in WAIT so the background counts as idle until a change arrives.
		CurrentState = STATE.WAIT;
	}

	/// <summary>
	/// Ends any fade at once by hiding the overlay and putting the held Texture straight onto the
	/// background.
	/// </summary>
	protected override void ExecuteDispose() {
		// 予約していた背景テクスチャを即時設定
		_fadeTexture.alpha = 0f;
		_fadeTexture.cachedGameObject.SetActive(false);
		_backgoundTexture.mainTexture = Texture;
	}
}

//----------------------------------
/// <summary>
/// UIObject_TalkCharacter
/// </summary>
//----------------------------------
public class UIObjectTalk_TalkCharacter : SATalkCharacterBase {

	// ◆シリアライズフィールド
	// 感情表現表示用UISprite
	[SerializeField, Tooltip("感情表現表示用UISprite")]
	private UISprite _moodSprite;
	// Tweener
	[SerializeField]
	private Tweener _tweener;

	//◆キャラのコマンド反映
	protected override IObservable<Unit> ExecuteCharacterCommandObservable(string command) {
		// Without a Tweener every command is ignored, but a completed observable is still
		// returned.
		if (null != _tweener) {
			// Position, running animation and alpha are reset before each command, so the offset
			// or fade of one animation does not carry into the next.
			_tweener.transform.localPosition = Vector3.zero;
			_tweener.Stop();
			UIWidget widget = _tweener.GetComponent<UIWidget>();
			widget.alpha = 1f;
			// Matching ignores case, so "SlideIn_L" plays the "slidein_l" animation; "fadein"
			// first sets alpha to 0 so the fade starts from invisible.
			switch (command.ToLower()) {
			case "jump":
			case "fadeout":
			case "slidein_l":
			case "slidein_r":
			case "slideout_l":
			case "slideout_r":
			case "vibrate":
				_tweener.Play(command.ToLower());
				break;
			case "fadein":
				widget.alpha = 0f;
				_tweener.Play("fadein");
				break;
			default:
				// An empty command does nothing; only a non-empty unknown command is logged.
				if (!string.IsNullOrEmpty(command)) {	// がらでない場合エラー
					AppDebug.LogError("[ERROR]実行できないコマンドが設定されています キャラID:" + CharaID + "　コマンド:" + command);
				}
				break;
			}
		}
		// Completes at once; the caller does not wait for the animation to end.
		return Observable.Return(Unit.Default);
	}

	protected override void ExecuteDispose() {
		;
	}
}

//----------------------------------
/// <summary>
/// UIObject_TalkTextField
/// </summary>
//----------------------------------
public class UIObjectTalk_TalkTextField : SATalkTextFieldBase {
	//トークウィンドウ表示演出
	private Tweener _tweener;
	// トークウィンドウ表示状態
	private bool _isWindowShow;
	// テキスト表示完了フラグ
	private bool _completeTextDisp;
	/// <summary>
	///  表示中のテキスト
	/// </summary>
	private ReactiveProperty<string> _displayTalkTextProperty = new ReactiveProperty<string>();

	protected override void DelivedSetupOnStart() {
		base.DelivedSetupOnStart();
		// The window starts hidden via "HideWait", which is why WaitComplete treats _isWindowShow
		// false as the starting state.
		_tweener = GetComponentInChildren<Tweener>();
		if (null != _tweener) {
			_tweener.Play("HideWait");
		}
		_displayTalkTextProperty.Subscribe(displayText => {
			_talkTextLabel.text = displayText;
		});
		// Null texts are ignored. Each new text clears the label, marks the field PLAYING and
		// starts WaitComplete, showing the window only for non-empty text. An empty text is marked
		// complete at once. Otherwise ForEachAsync appends each element through ReplaceBBCode, and
		// its completion sets the flag. The flag is set after StartCoroutine, so the coroutine
		// sees it on a later frame.
		OnChangeTalkTextObservable.Where(talkText => talkText != null).Subscribe(talkText => {
			CurrentState = STATE.PLAYING;
			_displayTalkTextProperty.Value = string.Empty;
			_completeTextDisp = false;
			StartCoroutine(WaitComplete(talkText.Length > 0));
			if (talkText.Length == 0) {
				_completeTextDisp = true;
			} else {
				CompositeDisposable.Add(talkText.ForEachAsync(
					str => { _displayTalkTextProperty.Value += StringManager.ReplaceBBCode(str.ToString()); }
					,() => { _completeTextDisp = true; }	// 文字送り終了
				));
			}
		});
	}

	protected override void ExecuteDispose() {
		// Shows the whole text at once, replacing whatever part has been typed so far.
		_displayTalkTextProperty.Value = StringManager.ReplaceBBCode(TalkText);
	}

	/// <summary>
	/// Plays ShowIn or HideOut only when visibility changes, so two non-empty texts in a row show
	/// the window once. It then polls each frame until typing ends before returning to WAIT.
	/// </summary>
	private IEnumerator WaitComplete(bool isShow) {
		if (_isWindowShow != isShow) {
			_isWindowShow = isShow;
			string playName = isShow ? "ShowIn" : "HideOut";
			if (null != _tweener) {
				yield return StartCoroutine(_tweener.PlayAndEndWait(playName));
			}
		}
		while (!_completeTextDisp) {
			yield return 0;
		}
		CurrentState = STATE.WAIT;
	}
}

//----------------------------------
/// <summary>
/// UIPageTalk_AppTalk
/// </summary>
//----------------------------------
public class UIPageTalk_AppTalk : SATalkPageBase {

	//----------------
	/// <summary>
	/// Sender
	/// </summary>
	//----------------
	public class Sender : SenderLibBase {
		// Result情報
		private UIScreenResult.Sender _resultSender;
		// ステージ情報
		private SelectStageInfo _stageInfo;
		// マップコード
		private int _mapCode;
		// トーク情報
		private API_common.talkInfo _talkInfo;
		// Lwfのレイアウト名
		private string _playLWFName = "lwf_StoryBack";
		// 次のシーン
		private string _nextSceneName = string.Empty;
		// トークシナリオ情報
		private string _jsonText = string.Empty;

		/// <summary>
		/// This constructor takes the scenario body from info.talk_data; the others name a JSON
		/// resource instead. _playLWFName stays "lwf_StoryBack" unless a layout name is passed.
		/// </summary>
		public Sender(API_common.talkInfo info, string nextSceneID) {
			_talkInfo = info;
			_jsonBody = info.talk_data;
			_nextSceneName = nextSceneID;
		}
		public Sender(string lwfName, string jsonName, string nextSceneID) {
			_playLWFName = lwfName;
			_jsonName = jsonName;
			_nextSceneName = nextSceneID;
		}
		public Sender(string jsonName, string nextSceneID) {
			_jsonName = jsonName;
			_nextSceneName = nextSceneID;
		}
		public Sender(string jsonName, string nextSceneID, SelectStageInfo stageInfo, int mapCode = 0) {
			_jsonName = jsonName;
			_nextSceneName = nextSceneID;
			_stageInfo = stageInfo;
			_mapCode = mapCode;
		}
		public Sender(string jsonName, string nextSceneID, UIScreenResult.Sender resultInfo) {
			_jsonName = jsonName;
			_nextSceneName = nextSceneID;
			_resultSender = resultInfo;
		}

		//-------------------
		// プロパティ
		//-------------------
		/// <summary>トークの情報文を返します</summary>
		public API_common.talkInfo TalkInfo { get { return _talkInfo; } }
		/// <summary>マップコード</summary>
		public int MapCode { get { return _mapCode; } }
		/// <summary>次シーンのリソースIDを返します</summary>
		public string NextSceneResID { get { return _nextSceneName; } }
		/// <summary>リザルト画面Senderを返します</summary>
		public UIScreenResult.Sender ResultSender { get { return _resultSender; } }
		/// <summary>ステージ情報を返します</summary>
		public SelectStageInfo StageInfo { get { return _stageInfo; } }
		/// <summary>Lwfのレイアウト名を返します</summary>
		public string PlayLWFName { get { return _playLWFName; } }
	}

	//----------------------------------
	/// <summary>アプリゲーム画面遷移呼び出し関数</summary>
	/// <param name="info">トークInfo</param>
	/// <param name="ctMng">遷移を行うマネージャー</param>
	//----------------------------------
	public static void PlayAppTalk(API_common.talkInfo info,SAUIContentManager ctMng) {
		// The next scene is always "BACK_PAGE", so Finish returns to the previous page; an
		// SAUIOverFrameManager opens the page over its frame, and any other manager uses PageOpen.
		Sender commonSender = new Sender(info,"BACK_PAGE");
		if (null == ctMng as SAUIOverFrameManager) {
			ctMng.PageOpen("RES_ID_UIPAGETALK_TIPSTALK", commonSender, true);
		}
		else {
			(ctMng as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGETALK_TIPSTALK", commonSender);
		}
	}

	// ◆シリアライズフィールド
	// 専用キャラクタプレハブリソースID
	[SerializeField]
	private string _chrPrefabName = "RES_ID_UIOBJECTTALK_TALKCHARACTER";
	/// <summary>
	/// Receives an LwfObject_StoryBack component on the first LWF_PLAY step.
	/// </summary>
	[SerializeField]
	private GameObject _lwfRootObject;
	[SerializeField]
	private Camera _lwfCamera;
	// サブテキストTweener
	[SerializeField]
	private Tweener _subTextTweener;
	// サブテキストラベル
	[SerializeField]
	private UILabel _subTextLabel;
	// サブテキストフレームスプライト
	[SerializeField]
	private UISprite _subTextFrame;
	// サブテキストのタッチ処理
	private bool _isSubTextTouch;
	// LWFオブジェクト
	private LwfObject_StoryBack _lwfObject;
	// 背景描画ONOFF
	private bool _bgShow = true;
	/// <summary>
	/// Turned off during election_wait and back on afterwards.
	/// </summary>
	[SerializeField]
	private UnityEngine.Collider[] _protectionCollider;
	// 背景Tweener
	[SerializeField]
	private Tweener _bgTweener;
	//エフェクト焦点表示
	private bool _focusUse;
	/// <summary>
	/// Holds the boards made by focus_allow; StepComplete destroys them, and while any exist
	/// StepStart keeps the background hidden.
	/// </summary>
	private List<UIObjectTutorial_focusBoard> _focusList = new List<UIObjectTutorial_focusBoard>();

	// -------------------
	// プロパティ
	// -------------------
	// 専用キャラクタプレハブ
	protected override GameObject TalkCharacterPrefab { get { return Loader.Get<GameObject>(_chrPrefabName); } }
	// ロード必要リソース
	protected override string[] LoadResourceID { get {
		return new string[] {
			"RES_ID_UIMASKOBJECT_WIDGETPICKUPFRAME",
			"RES_ID_UIOBJECTTUTORIAL_FOCUSBOARD",
			_chrPrefabName,
		}; } }

	// -------------------
	// 内部処理
	// -------------------
	// トークステップコマンド　固有コマンドの解釈実行
	protected override IObservable<Unit> ExecuteStepCommandObservable(string command) {
		// The command is split on commas and the first token picks the action; for example
		// "text_field_offset,0,-120" moves the text field by (0,-120,0). Commands that call
		// setTouchStepEnable(false) end when their coroutine sets _stepComplete. focus_button,
		// focus_area and focus_allow leave touch advancing on, and unknown commands are ignored.
		string[] commands = command.Split(',');
		switch (commands[0]) {
		case "LWF_PLAY":	// lwf再生
			setTouchStepEnable(false);
			StartCoroutine(lwfMoviePlay(commands));
			break;
		case "LWF_ENDWAIT":	// lwf再生終了待ち
			setTouchStepEnable(false);
			StartCoroutine(lwfMovieEndWait());
			break;
		case "SUB_TEXT":	// lwf上にテキスト表示
			setTouchStepEnable(false);
			StartCoroutine(subTextDraw());
			break;
		case "SUB_TEXT_FRAME":	// lwf上にテキスト表示
			setTouchStepEnable(false);
			StartCoroutine(subTextDraw(true));
			break;
		case "focus_button_input":
			setTouchStepEnable(false);
			StartCoroutine(forcusedUpdate(commands, true));
			// Marks the step as using focus, so StepStart keeps the focus and leaves the
			// background alone.
			_focusUse = true;
			break;
		case "focus_button":
			StartCoroutine(forcusedUpdate(commands, false));
			_focusUse = true;
			break;
		case "focus_area":		// UI処理に対するフォーカス
			StartCoroutine(forcusedUpdate(commands, false));
			_focusUse = true;
			break;
		case "election_wait":
			setTouchStepEnable(false);
			StartCoroutine(electionWait());
			break;
		case "focus_allow":
			showPickFrame(commands);
			break;
		case "text_field_offset":	// トークフィールドオフセット変更
			SetTalkTextFieldOffset(new Vector3(int.Parse(commands[1]), int.Parse(commands[2]), 0));
			break;
		}
		return Observable.Return(Unit.Default);
	}

	protected override void Finish() {
		// Clears every tutorial focus before leaving the talk.
		AppTutorialManager.Instance.Focus.Remove(string.Empty);
		Sender sender = GetSenderObject<Sender>();
		switch (sender.NextSceneResID) {
		case "RES_ID_UISCREENRESULT":	// リザルト画面に移動
			SAUISystemManager.setScreenChange(sender.NextSceneResID, sender.ResultSender);
			break;
		case "RES_ID_UISCREENSTAGEPROGRESS":	// キャラ選択へ移行
			if (null != sender.StageInfo) {
				// With stage info, character select waits until the content root is idle; without
				// it, the screen simply changes.
				SAUtility.waitConditionsCompleteObservable(() => ContentRoot.IsStateIdle).Subscribe(_ => {
					UIPageStageConfirmation.StartCharaSelect(sender.MapCode, sender.StageInfo, ContentRoot);
				});
			}
			else {
				SAUISystemManager.setScreenChange(sender.NextSceneResID);
			}
			break;
		case "TUTORIAL_STEP_NEXT":	// チュートリアル進行へ移行
			AppTutorialManager.Instance.CallNextStep(ContentRoot);
			break;
		case "RES_ID_UISCREENDEBUG":	// Debug:CheckStoryへ
			SAUISystemManager.setScreenChange("RES_ID_UISCREENDEBUG", "RES_ID_UIPageDebug_CheckStory");
			break;
		// C# allows default anywhere in the switch; it is taken only when no case below it matches
		// either.
		default:
			SAUISystemManager.setScreenChange(sender.NextSceneResID);
			break;
		case "BACK_PAGE":
			ContentRoot.BackPage();
			break;
		case "NO_ACTON": //何もしない、アプリを落とさないように
			break;
		}
	}

	protected override void UIButtonClicked(UIButton btn) {
		base.UIButtonClicked(btn);
		switch (btn.name) {
		case "btSubText":	// サブテキスト用透明ボタン
			_isSubTextTouch = true;
			break;
		case "SkipButton":	// スキップ
			// Skip jumps straight to Finish, whatever step is running.
			Finish();
			break;
		}
	}

	/// <summary>
	/// Resets the sub-text touch flag and clears focus unless the last step set it. The background
	/// shows only when no focus is in use and no boards remain; _focusUse is then cleared for the
	/// next step.
	/// </summary>
	protected override void StepStart() {
		_isSubTextTouch = false;
		if(false == _focusUse) {
			AppTutorialManager.Instance.Focus.Remove(string.Empty);
		}
		bgTweener(_focusUse == false && _focusList.Count == 0);
		_focusUse = false;
	}

	protected override void StepComplete() {
		if (IsTouchStepEnable) {
			// カーソルSEを前倒しで再生
			SAAudioManager.Play("RES_ID_SE_UI_TextCursor", false, 2f);
		}
		// The predicate destroys each board and returns true, so the list ends up empty.
		_focusList.RemoveAll(focus =>{
			Destroy(focus.gameObject);
			return true;
		});
	}



	//各ステップ
	//LWF演出再生
	private IEnumerator lwfMoviePlay(string[] commands) {
		// commands[1] names the replacement texture. "LWF_PLAY,BG_01" puts "RES_ID_BG_01" on
		// "<PlayLWFName>/lwf_Story_Back_01_Rep" once the LWF has initialised, and the step
		// completes when the LWF first waits for input.
		Sender commonSender = GetSenderObject<Sender>();
		if (null == _lwfObject) {
			_lwfObject = _lwfRootObject.AddComponent<LwfObject_StoryBack>();
		}
		_lwfObject.SetLWFName(commonSender.PlayLWFName);
		_lwfObject.SetCamera(_lwfCamera);
		//初期化完了したらインプットディーレイと入れ替え
		_lwfObject.OnInitLWFAsObservable().Subscribe(_ => {
			_lwfObject.switchTexture(commonSender.PlayLWFName + "/lwf_Story_Back_01_Rep", "RES_ID_" + commands[1],typeof(Texture2D));
		});
		// 表示非表示の演出一回目入力を待つ
		while (true != _lwfObject.IsInputWait) {
			yield return 0;
		}
		_stepComplete = true;
	}

	private IEnumerator lwfMovieEndWait() {
		// 次のフレームに移動して演出を再開
		_lwfObject.PlayNextFrame();
		// 再生終了待ち
		while (true != _lwfObject.isSwfPlayEnd) {
			yield return 0;
		}
		_stepComplete = true;
	}

	// サブテキスト表示/フレームオン
	private IEnumerator subTextDraw(bool onFrame = false) {
		// Shows the current step text over the LWF: white on a frame, or brown without one. It
		// then waits for the btSubText click before hiding.
		_subTextLabel.text = CurrentText;
		_subTextFrame.enabled = onFrame;
		if (onFrame) _subTextLabel.color = Color.white;
		else _subTextLabel.color = new Color(0.35f, 0.23f, 0.08f);
		yield return StartCoroutine(_subTextTweener.PlayAndEndWait("ShowIn"));
		while (true != _isSubTextTouch) {
			yield return 0;
		}
		yield return StartCoroutine(_subTextTweener.PlayAndEndWait("HideOut"));
		_stepComplete = true;
	}

	private IEnumerator forcusedUpdate(string[] commands, bool inputWait) {
		if (commands.Length < 1) yield break;
		// "focus_button..." commands focus the object named in commands[1]. focus_area reads
		// position and size from commands[1..4], so "focus_area,0,100,200,50" gives position
		// (0,100) and size (200,50).
		if (commands[0].IndexOf("focus_button") == 0) {
			AppTutorialManager.Instance.Focus.Set(CacheTransform, commands[1], ContentRoot.CacheTransform, inputWait, false);
		}
		else {
			Vector2 pos = new Vector2(float.Parse(commands[1]), float.Parse(commands[2]));
			Vector2 size = new Vector2(float.Parse(commands[3]), float.Parse(commands[4]));
			AppTutorialManager.Instance.Focus.Set(CacheTransform, pos, size, inputWait);
		}

		// Only focus_button_input waits for the focus to get input before ending the step.
		if (inputWait) {
			while (AppTutorialManager.Instance.Focus.isInput == false) {
				yield return 0;
			}
			_stepComplete = true;
		}
	}

	private void showPickFrame(string[] commands) {
		bgTweener(false);
		//フォーカスプレハブの出力
		GameObject target = CreateWork(Loader.Get<GameObject>("RES_ID_UIOBJECTTUTORIAL_FOCUSBOARD"), CacheTransform);
		UIObjectTutorial_focusBoard focusBoard = target.GetComponent<UIObjectTutorial_focusBoard>();
		//座標設定
		int x = int.Parse(commands[2]);
		int y = int.Parse(commands[3]);
		//訓練所のボードの場所取得
		if (commands.Length >= 6) {
			int width = int.Parse(commands[4]);
			int height = int.Parse(commands[5]);
			focusBoard.Setup(commands[1] == "E", new Vector3(x, y, 0), new Vector3(width, height, 0));
		}
		else {
			focusBoard.Setup(true, new Vector3(x, y, 0));
		}
		_focusList.Add(focusBoard);
	}

	private IEnumerator electionWait() {
		// The colliders are turned off while the election page runs its tutorial input, and turned
		// back on when it ends.
		UIPageElection election = transform.parent.gameObject.GetComponentInChildren<UIPageElection>();
		foreach (var col in _protectionCollider) {
			col.enabled = false;
		}
		yield return StartCoroutine(election.TutorialInputSequence());
		foreach (var col in _protectionCollider) {
			col.enabled = true;
		}
		_stepComplete = true;
	}

	// 手前の背景
	private void bgTweener(bool show) {
		// Does nothing without a Tweener or when already in the asked state; the opposite
		// animation is stopped before the new one plays.
		if (null == _bgTweener) return;
		if (_bgShow == show) return;
		_bgShow = show;
		_bgTweener.Stop(show ? "Hide" : "Show");
		_bgTweener.Play(show ? "Show" : "Hide");
	}
}
