/*
 * Shows the detail screen for one arena and starts its PvP battle flow. UIInit reads the sender,
 * fetches premium status and hides the page's own children. It then fades a panel in, hides the
 * other contents under ContentRoot while recording their active state, restores its own children,
 * and fades out before setting the global navigation. After the thumbnail resource loads,
 * Updateview fills every label, texture, hero thumbnail and ticket field from an ArenaInfo and
 * stores that info back into the sender. ResumeUI refetches the arena list after a shop visit and
 * redirects the back button when ticket data changed, and CloseUI runs the fade in reverse to
 * restore the hidden contents.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// アリーナ詳細画面
/// </summary>
public class UIPageArenaDetail : UIPageAppBase {
	/// <summary>
	/// Input for the page: the arena to show and the arena list from the previous screen, which
	/// ResumeUI compares against fresh server data. Updateview overwrites ArenaInfo with whatever
	/// it last displayed.
	/// </summary>
	public new class Sender : SAUIContentBase.SenderBase {
		public ArenaInfo				ArenaInfo {
			get;
			set;
		}
		public List<ArenaInfo>			ArenaInfoList {
			get;
			set;
		}
	}

	/// <summary>
	/// Requested in UIInit and read by Updateview through Loader.Get, so Updateview must not run
	/// before that load ends.
	/// </summary>
	private const string				RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL			= "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

	// Inspector 参照用変数
	[SerializeField]
	private UITexture					_backgroundTexture						= null;
	[SerializeField]
	private UILabel						_titleLabel								= null;
	[SerializeField]
	private UILabel						_ratingLabel							= null;
	[SerializeField]
	private UILabel						_dateLabel								= null;
	[SerializeField]
	private GameObject					_ticketViewObject						= null;
	[SerializeField]
	private UILabel						_ticketNameLabel						= null;
	[SerializeField]
	private UISprite					_ticketSprite							= null;
	[SerializeField]
	private UILabel						_ticketNumLabel							= null;

	/// <summary>
	/// Assigned at the start of UIInit and read by nearly every other method, so none of them may
	/// run before UIInit.
	/// </summary>
	private Sender						_sender;
	/// <summary>
	/// Covers the screen while contents are swapped; UIInit skips it when caching children so it
	/// stays active through both fades.
	/// </summary>
	[SerializeField]
	private UITexture					_fadePanel								= null;

	/// <summary>
	/// Created in UIInit as an arena PvP battle and saved when the challenge starts.
	/// </summary>
	private Competition_Data			_battleData								= null;
	[SerializeField]
	private GameObject					_availableHeroListRootObject			= null;
	[SerializeField]
	private GameObject					_allHeroAvailableMarkObject				= null;
	[SerializeField]
	private List<UIWidget>				_availableHeroList						= new List<UIWidget>();
	[SerializeField]
	private GameObject					_periodRoot								= null;
	
	[SerializeField]
	private UIButton					_challengeButton						= null;
	[SerializeField]
	private GameObject					_challengeButtonLabel_hasTicket			= null;
	[SerializeField]
	private GameObject					_challengeButtonLabel_hasNotTicket		= null;

	// Rec用のInspector参照変数
	[SerializeField]
	private UIButton					_recButton								= null;
	[SerializeField]
	private UICommonObject_RecSettingInfo _recSettingInfo						= null;

	[SerializeField]
	private UILabel						_freeTextLabel							= null;
	[SerializeField]
	private UILabel						_bonusFreeTextLabel						= null;
	[SerializeField]
	private UILabel						_expLabel								= null;

	[SerializeField]
	private BoolReactiveProperty		_isPremiumProperty						= new BoolReactiveProperty(false);
	[SerializeField]
	private UIButton					_premiumButton							= null;
	[SerializeField]
	private UILabel						_premiumButtonLabel						= null;
	[SerializeField]
	private GameObject					_premiumMarkRoot						= null;
	[SerializeField]
	private GameObject					_rewardViewRoot							= null;

	// 内部使用する変数
	private bool						_isMovedShopPage						= false;

	/// <summary>
	/// Objects under ContentRoot that belong to other contents, with their active state before this
	/// page hid them; CloseUI restores exactly these states.
	/// </summary>
	private Dictionary<GameObject, bool>
										_cacheContentActive						= new Dictionary<GameObject, bool>();
	/// <summary>
	/// Direct children of this page with their initial active state; they are hidden before the
	/// opening fade, restored at its midpoint and hidden again on close.
	/// </summary>
	private Dictionary<GameObject, bool>
										_cacheViewObjectsActive					= new Dictionary<GameObject, bool>();
	// 戦闘する情報更新したかのフラグ
	private bool						_isUpdateInfo							= false;

	#region UI初期化系
	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override IEnumerator UIInit() {
		// Must come before the subscription below, because a ReactiveProperty pushes its current
		// value on subscribe and UpdatePremiumView reads ArenaInfo.BaseExp right away.
		this._sender = this.GetSenderObject<Sender>();

		// The first call runs at once with false, so the non-premium view shows until
		// UpdateIsPremium finishes.
		this._isPremiumProperty.Subscribe(UpdatePremiumView);
		yield return UpdateIsPremium();

		// ContentRoot直下のオブジェクトをすべて保持する。
		foreach (Transform child in this.CacheTransform) {
			// The touch protection panel and the fade panel are left out so they are never
			// switched off with the rest of the page.
			if (child.name == "UITouchProtectionPanel") {
				continue;
			}
			if (child == this._fadePanel.cachedTransform) {
				continue;
			}
			// Dictionary.Add throws on a key already present, so this caching relies on UIInit
			// running once per instance.
			this._cacheViewObjectsActive.Add(child.gameObject, child.gameObject.activeSelf);
		}
		
		//　キャッシュしたviewObjectをダイアログ含めすべてを非表示にする。
		this._cacheViewObjectsActive.Where(kv => kv.Key != null).ForEach(kv => {
			kv.Key.SetActive(false);
		});

		// ContentRoot直下の3D表示を行うオブジェクトをすべて保持する。
		Observable.Concat(
			ObservableTweener.FloatTweener(0f, 1f, 0.5f, SATweenCalculator.EaseType.linear, false).ForEachAsync(tweenValue => {
				// The first tween raises alpha from 0 to 1 over 0.5 s; only when the screen is
				// covered does the callback swap contents, then the second tween lowers it again.
				// The chain is not awaited, so UIInit keeps loading during the fade.
				this._fadePanel.alpha = tweenValue;
			}).DoOnCompleted(
				() => {
					foreach (Transform child in this.ContentRoot.CacheTransform) {
						// This page and the global navigation object stay visible. A plain object
						// is hidden directly; for another content page only its children are
						// hidden, keeping its touch protection panel active.
						if (child != this.CacheTransform && child.GetComponent<UIOverPageGNavi_Main>() == null) {
							if (child.GetComponent<SAUIContentBase>() == null) {
								this._cacheContentActive.Add(child.gameObject, child.gameObject.activeSelf);
								child.gameObject.SetActive(false);
							} else {
								foreach (Transform child2 in child) {
									if (child2.name == "UITouchProtectionPanel") {
										continue;
									}
									this._cacheContentActive.Add(child2.gameObject, child2.gameObject.activeSelf);
									child2.gameObject.SetActive(false);
								}
							}
						}
					}

					//　キャッシュしたviewObjectをダイアログ含めすべてを戻す
					this._cacheViewObjectsActive.Where(kv => kv.Key != null).ForEach(kv => {
						kv.Key.SetActive(kv.Value);
					});
				}
			)
			,new [] {ObservableTweener.FloatTweener(1f, 0f, 0.5f, SATweenCalculator.EaseType.linear, false).ForEachAsync(tweenValue => {
				this._fadePanel.alpha = tweenValue;
			})}
		).DoOnCompleted(() => {
			// Runs after the fade-out, so the back button target reflects _isUpdateInfo at that
			// moment.
			GNaviSetting();
		}).Subscribe();

		// battleDataを生成する
		this._battleData = new Competition_Data();
		//戦闘種別：PVPバトル/リアルタイム対戦
		this._battleData.SetBattleType(Competition_Data.BattleType.PvP);
		//アリーナ戦かのフラグ
		this._battleData.IsArenaBattle = true;


		// 背景画像等を表示するので、ロードしておく
		this.Loader.Request(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
		// Updateview takes the thumbnail prefab from the loader, so it must wait for the load to
		// end.
		yield return new WaitWhile(() => this.Loader.IsLoadEnd == false);

		this.Updateview(this._sender.ArenaInfo);

		var lobiRecMng = LobiRecManager.Instance;
		// The rec button and settings readout are shown only while recording is active, and the
		// readout is filled from the manager's current flags.
		var isLobiRecActive = lobiRecMng.isLobiRecActive();
		_recButton.gameObject.SetActive(isLobiRecActive);
		_recSettingInfo.gameObject.SetActive(isLobiRecActive);
		if (isLobiRecActive) {
			_recSettingInfo.setRecInfo(lobiRecMng.IsMovieRec, lobiRecMng.IsEnableMic, lobiRecMng.IsEnableWipe);
		}

		yield return null;
	}

	protected override IEnumerator ResumeUI() {
		// ショップ画面から戻ってきたら、アリーナ情報をもう一度センドして更新
		if (this._isMovedShopPage) {
			this._isMovedShopPage = false;
			// Collects whether any arena in the fresh list differs from the sender's list.
			var isCurrentUpdate = false;
			yield return
				SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_pvp_getArenaList.result>(new Dictionary<string, string> {})
				.DoOnErrorRetryDialog(ContentRoot, "エラーが発生しました。リトライしますか？")
				.Take(1)
				.ForEachAsync(result => {
					var infoList = result.arenaList.Select(arenaInfo => {
						return ArenaInfoMapper.ToArenaInfo(arenaInfo, this.Loader);
					}).ToList();

					// Each fresh arena is paired with the first old entry of the same ArenaCode,
					// or null when none exists; old arenas absent from the fresh list are never
					// visited.
					infoList.GroupJoin(this._sender.ArenaInfoList,
						x => x.ArenaCode,
						y => y.ArenaCode,
						(x, yl) => { return new {newInfo = x, oldInfo = yl.FirstOrDefault()}; }
					).ForEach(joinInfo => {
						// An arena missing from the old list counts as a change.
						if (joinInfo.newInfo == null ||
						    joinInfo.oldInfo == null) {
							if (isCurrentUpdate == false) {
								isCurrentUpdate = true;
							}
							return;
						}
						// A change is also flagged when one side has ticket info and the other
						// does not, or both have it with different OwnerCount; for example owning
						// 0 tickets before the shop and 3 after.
						var isNewTicketInfoNull = joinInfo.newInfo.RequireTicketInfo == null;
						var isOldTicketInfoNull = joinInfo.oldInfo.RequireTicketInfo == null;
						if (isNewTicketInfoNull != isOldTicketInfoNull) {
							if (isCurrentUpdate == false) {
								isCurrentUpdate = true;
							}
							return;
						}
						if (!isNewTicketInfoNull &&
						    !isOldTicketInfoNull &&
						    (joinInfo.newInfo.RequireTicketInfo.OwnerCount != joinInfo.oldInfo.RequireTicketInfo.OwnerCount)) {
							if (isCurrentUpdate == false) {
								isCurrentUpdate = true;
							}
							return;
						}
						return;
					});

					// Redraws with the fresh entry for the current arena; if the code is gone,
					// Updateview returns early and the old view stays.
					this.Updateview(infoList.FirstOrDefault(i => i.ArenaCode == this._sender.ArenaInfo.ArenaCode));
				}).ToAwaitableEnumerator();

			// Once true, _isUpdateInfo is never reset, so a later resume without changes keeps the
			// redirect.
			if (!_isUpdateInfo) {
				_isUpdateInfo = isCurrentUpdate;
			}
			if (_isUpdateInfo) {
				// アリーナの更新かかったので、戻るとアリーナに飛びます
				SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENARENA");
			}
		}

		// Premium status is reread on every resume, not only after a shop visit.
		yield return UpdateIsPremium();

		yield return base.ResumeUI();
	}

	private IEnumerator UpdateIsPremium() {
		// Calls the premium check API with a retry dialog on error, takes the first result and
		// treats the value 1 as premium.
		yield return SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_user_checkPremium.result>(new Dictionary<string, string> {})
			.DoOnErrorRetryDialog(ContentRoot, "エラーが発生しました。リトライしますか？")
			.Take(1)
			.ForEachAsync(result => {
				_isPremiumProperty.Value = result.isPremium == 1;
			}).ToAwaitableEnumerator();
	}

	private void UpdatePremiumView(bool isPremium) {
		_premiumButton.isEnabled = !isPremium;
		_premiumButtonLabel.text = isPremium ? "契約中" : "契約する";
		// Premium doubles the shown exp, so a BaseExp of 50 shows 100.
		_expLabel.text = string.Format("勝利時獲得Exp {0}", isPremium ? this._sender.ArenaInfo.BaseExp * 2 : this._sender.ArenaInfo.BaseExp);

		_premiumMarkRoot.GetComponentsInChildren<UIWidget>().ForEach(widget => {
			// White when premium, half-grey otherwise, applied to every widget under the mark
			// root.
			widget.color = isPremium ? new Color(1f, 1f, 1f) : new Color(0.5f, 0.5f, 0.5f);
		});
	}

	#endregion

	/// <summary>
	/// アリーナ情報の変更
	/// </summary>
	/// <param name="arenaInfo"></param>
	private void Updateview(ArenaInfo arenaInfo) {
		// A null info leaves the view and the sender's ArenaInfo unchanged.
		if (arenaInfo == null) {
			return;
		}

		// Grey when a lock text exists; the click handler uses the same text to refuse the
		// challenge.
		this._challengeButton.defaultColor = arenaInfo.LockDialogText.IsNullOrEmpty() ? Color.white : Color.gray;
		if (arenaInfo.RequireTicketInfo != null) {
			// The has-ticket wording shows when the item is owned or the shop is disabled; without
			// ticket info both labels keep their previous state.
			var isHasTicket = arenaInfo.RequireTicketInfo.HasRequireItem || (arenaInfo.IsShopEnable == false);
			this._challengeButtonLabel_hasTicket.SetActive(isHasTicket);
			this._challengeButtonLabel_hasNotTicket.SetActive(!isHasTicket);
		}
		arenaInfo.GetCacheBackgroundTextureObservable().Subscribe(texture => {
			this._backgroundTexture.mainTexture = texture;
		});
		// Turns literal backslash-n sequences in the name into real line breaks.
		this._titleLabel.text = arenaInfo.ArenaName.Replace(@"\n", "\n");

		// アリーナのレーティング値
		this._ratingLabel.text = arenaInfo.RatingText;

		//　経験値報酬を表示するかどうか
		this._rewardViewRoot.SetActive(arenaInfo.IsRewardExpEnable);

		// 開催期間等を表示するかどうか
		this._periodRoot.SetActive(arenaInfo.StartDate.IsNullOrEmpty() == false || arenaInfo.EndDate.IsNullOrEmpty() == false || !string.IsNullOrEmpty(arenaInfo.InformationText));

		// 開催期間やお知らせ欄表記をクライアント側で作成する。
		if (!string.IsNullOrEmpty(arenaInfo.InformationText)) {
			// Information text takes precedence over the dates.
			this._dateLabel.text = arenaInfo.InformationText;
		} else {
			// Overwritten by the branches below: only an end X gives "Xまで", only a start S gives
			// "S～", otherwise both. With both empty and no information text the period root is
			// hidden.
			this._dateLabel.text = arenaInfo.StartDate + "～" + arenaInfo.EndDate + "まで";
			if (arenaInfo.StartDate.IsNullOrEmpty() && (!arenaInfo.EndDate.IsNullOrEmpty())) {
				this._dateLabel.text = arenaInfo.EndDate + "まで";
			} else if ((!arenaInfo.StartDate.IsNullOrEmpty()) && arenaInfo.EndDate.IsNullOrEmpty()) {
				this._dateLabel.text = arenaInfo.StartDate + "～";
			} else {
				this._dateLabel.text = arenaInfo.StartDate + "～" + arenaInfo.EndDate + "まで";
			}
		}

		// 使用可能ヒーローのサムネイルを作成する
		var thumbnailPrefab = Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);

		// An empty hero list means no restriction, so the all-heroes mark shows instead.
		this._availableHeroListRootObject.SetActive(arenaInfo.AvailableHeroList.Count > 0);
		this._allHeroAvailableMarkObject.SetActive(arenaInfo.AvailableHeroList.Count <= 0);

		// Pairs each thumbnail slot widget with a hero and creates a thumbnail there carrying that
		// hero's info.
		this._availableHeroList.WrapedZip(arenaInfo.AvailableHeroList).ForEach(zipedValue => {
			UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab,
															  zipedValue.First
															, false
															, false
															, false
															, false
															, false
															, false)
				.chain<UICommonObject_CharacterThumbnail>(thumbnail => {
					thumbnail.CharacterInfo = zipedValue.Second;
				});
		});

		// 挑戦に必要なアイテムの情報
		this._ticketViewObject.SetActive(arenaInfo.RequireTicketInfo != null);
		// activeSelf reflects the SetActive just above, so the ticket fields are only read when
		// RequireTicketInfo is non-null.
		if (this._ticketViewObject.activeSelf) {
			this._ticketNameLabel.text = arenaInfo.RequireTicketInfo.ItemName;
			arenaInfo.RequireTicketInfo.GetCacheTicketSpritePairObservable().Subscribe(spritePair => {
				spritePair.SetSprite(this._ticketSprite);
			});
			// For example RequireCount 1 and OwnerCount 3 give "1枚(所持数3枚)".
			this._ticketNumLabel.text = string.Format("{0}枚(所持数{1}枚)", arenaInfo.RequireTicketInfo.RequireCount, arenaInfo.RequireTicketInfo.OwnerCount);
		}

		this._freeTextLabel.text = arenaInfo.FreeText;
		this._bonusFreeTextLabel.text = arenaInfo.BonusFreeText;

		// Viewの変更がすべて完了したら、情報を入れる
		this._sender.ArenaInfo = arenaInfo;
	}

	/// <summary>
	/// ページ表示開始時に実行されます。
	/// </summary>
	protected override void OnShowStart() {
		base.OnShowStart();

		// The back button stays disabled until GNaviSetting runs after the opening fade.
		AppGNaviStaticParam.Instance.SetBackButton_Disable();
	}

	protected override void UIInitEnd () {
		base.UIInitEnd();
	}

	protected override void UIUpdate () {
		base.UIUpdate();
	}
	#region UI操作関係メソッド
	/// <summary>
	/// ボタンが押された際に実行されます
	/// </summary>
	/// <param name="btn">ボタンゲームオブジェクト</param>
	protected override void UIButtonClicked(UIButton btn) {
		// Holds the web view URL built by the three information buttons.
		var parameter = string.Empty;
		switch (btn.name) {
			case "ChallengeButton": {
					SAAudioManager.Play("RES_ID_SE_UI_Button_Start", false, 2f);
					// A locked arena never starts a battle; a missing ticket with the shop enabled
					// offers a purchase, any other lock shows its text.
					if (this._sender.ArenaInfo.LockDialogText.IsNullOrEmpty() == false) {
						if (this._sender.ArenaInfo.RequireTicketInfo != null &&
							this._sender.ArenaInfo.RequireTicketInfo.HasRequireItem == false &&
							this._sender.ArenaInfo.IsShopEnable) {
							UIPageCommon_YesNoDialog.openDialog(ContentRoot,
							                                    "参加不可",
							                                    "{0}が足りません。".Replace(
								                                    "{0}", this._sender.ArenaInfo.RequireTicketInfo.ItemName),
							                                    string.Empty, isYes => {
								if (isYes == false) {
									// A false answer waits until ContentRoot is idle with this
									// page current before opening the gem page, then sets the flag
									// that makes ResumeUI refresh.
									SAUtility.waitConditionsComplete(()=>ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this), () => {
										(ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGEGEM", new UIPageGem.Sender() {
											CurrentTabDiv = UIPageGem.TAB_LIST.GOLD,
											LinkFilterDiv = UIPageCommon_ItemList.FilterDiv.PvPOnly
										});
										_isMovedShopPage = true;
									});
								}
							}, "OK", "チケット購入", null);
						} else {
							UIPageCommon_OkDialog.openDialog(ContentRoot, "参加不可",
							                                 this._sender.ArenaInfo.LockDialogText, false, null);
						}
					} else {
						// 通信バトル情報を保存
						this._battleData.Save("BATTLEINFO");

						// The battle data is saved first; the sequence then calls the endGame API
						// with these parameters and opens character select, passing the background
						// ID with "_BATTLE" removed, so "BG_A_BATTLE" becomes "BG_A".
						new LoadSequenceHandler(
							ContentRoot, () => {
								// 侵入に必要な情報
								var send = new UIPageCharacterSelect.Sender {
									MapCode = this._sender.ArenaInfo.MapCode,
									EventCode = this._sender.ArenaInfo.EventCode,
									ArenaCode = this._sender.ArenaInfo.ArenaCode,
									ArenaBGName = this._sender.ArenaInfo.BackgroundResID.Replace("_BATTLE", string.Empty),
									IsFrendBattle = false,		// falseに初期化
									IsUseProvisionDeck = false,	// falseに初期化
								};
								// 通信バトル選択画面(ヒーロー選択画面)コンテンツに遷移
								ContentRoot.PageOpen("RES_ID_UIPAGECHARACTERSELECT", send, true);
							},
							new WebAPICallHandler<API_pvp_endGame.result>(
								// 侵入:IDを送信
								new Dictionary<string, string> {
									{"v_div", "1"},
									{"s_div", "1"},
									{"force", "1"},
								}, ContentRoot
							)
						).StartSequence();
					}
				} break;
			case "RecButton":
				SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
				// The dialog starts from the manager's current flags; on confirm they are written
				// back and the readout on this page is refreshed.
				UIPageCommon_LobiRecSettingDialog.openDialog(ContentRoot,
					LobiRecManager.Instance.IsMovieRec, LobiRecManager.Instance.IsEnableMic, LobiRecManager.Instance.IsEnableWipe
					, (isMovieRec, isEnableMic, isEnableWipe) => {
					LobiRecManager.Instance.IsMovieRec = isMovieRec;
					LobiRecManager.Instance.IsEnableMic = isEnableMic;
					LobiRecManager.Instance.IsEnableWipe = isEnableWipe;
					_recSettingInfo.setRecInfo(isMovieRec, isEnableMic, isEnableWipe);
				});
				break;
			case "CancelButton":{
					// Leaves through the content root's page history.
					ContentRoot.BackPage();
				} break;
			case "RankingButton":
					SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
					// The three information buttons share one URL and differ only in pdiv 1, 2 or
					// 3, with the arena and event codes appended.
					parameter = URL_LIST.GetURL(URL_DEF.ARENA_DETAIL) + "?pdiv=" + "1" + "&acd=" + _sender.ArenaInfo.ArenaCode.ToString() + "&e_cd=" + _sender.ArenaInfo.EventCode.ToString();
					UIPageCommon_WebViewDialog.openDialog(ContentRoot, parameter, null);
				break;
			case "InformationButton":
					SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
					parameter = URL_LIST.GetURL(URL_DEF.ARENA_DETAIL) + "?pdiv=" + "2" + "&acd=" + _sender.ArenaInfo.ArenaCode.ToString() + "&e_cd=" + _sender.ArenaInfo.EventCode.ToString();
					UIPageCommon_WebViewDialog.openDialog(ContentRoot, parameter, null);
				break;
			case "AwardInformationButton":
					SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
					parameter = URL_LIST.GetURL(URL_DEF.ARENA_DETAIL) + "?pdiv=" + "3" + "&acd=" + _sender.ArenaInfo.ArenaCode.ToString() + "&e_cd=" + _sender.ArenaInfo.EventCode.ToString();
					UIPageCommon_WebViewDialog.openDialog(ContentRoot, parameter, null);
				break;
			case "PremiumButton":
				// Opens the premium dialog; premium status is next reread when ResumeUI runs.
				UIPageGem_Premium.OpenDialog(ContentRoot, 0, false);
				break;
		}
	}
	#endregion

	/// <summary>
	/// Mirrors the opening fade: at full cover this page's children are hidden and the other
	/// contents regain their cached states, and the loop waits on isFinish so closing ends only
	/// after the fade-out.
	/// </summary>
	protected override IEnumerator CloseUI() {
		var isFinish = false;

		// フェード中に保持していたオブジェクトの表示状態を戻す。
		Observable.Concat(
			ObservableTweener.FloatTweener(0f, 1f, 0.5f, SATweenCalculator.EaseType.linear, false).ForEachAsync(tweenValue => {
				this._fadePanel.alpha = tweenValue;
			}).DoOnCompleted(
				() => {
					//　キャッシュしたviewObjectをダイアログ含めすべてを非表示にする。
					this._cacheViewObjectsActive.Where(kv => kv.Key != null).ForEach(kv => {
						kv.Key.SetActive(false);
					});
						
					//　キャッシュしたContentRoot直下のオブジェクトをすべて戻す
					this._cacheContentActive.Where(kv => kv.Key != null).ForEach(kv => {
						kv.Key.SetActive(kv.Value);
					});
				}
			)
			,new [] {ObservableTweener.FloatTweener(1f, 0f, 0.5f, SATweenCalculator.EaseType.linear, false).ForEachAsync(tweenValue => {
				this._fadePanel.alpha = tweenValue;
			})}
		).DoOnCompleted(() => {
			isFinish = true;
		}).Subscribe();
		yield return new WaitWhile(() => isFinish == false);
	}

	/// <summary>
	/// The back button returns to the arena screen once an arena update was detected, otherwise to
	/// the previous page.
	/// </summary>
	protected override void GNaviSetting() {
		AppGNaviStaticParam.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HERO);
		if (this._isUpdateInfo) {
			//　アリーナ一覧へ戻る
			AppGNaviStaticParam.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENARENA");
		}
		else {
			//　アリーナ選択へ戻る
			AppGNaviStaticParam.Instance.SetBackButton_BackPage();
		}
	}
}
