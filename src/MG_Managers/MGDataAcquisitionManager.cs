/*
 * Holds one battle's setup data (battle ID, seed, area, enemy) and fetches the opponent's deck
 * from the server. Callers create the single instance with CreateInstance, then set the four
 * reactive-backed properties. Deck requests are only allowed once IsInit has turned true; before
 * that, both deck getters throw. Each deck getter polls its API every five seconds until the
 * response carries deck entries, then caches the built DeckInfo so later calls return it directly.
 * The selected deck ID and the order/position pairs are plain storage that other code sets and
 * reads.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;

public class MGDataAcquisitionManager  {
	
	#region インスタンス初期化.
	/// <summary>
	/// The single shared instance; it is null until CreateInstance runs and again after
	/// RemoveInstance, so Instance can return null.
	/// </summary>
	private static MGDataAcquisitionManager instance = null;
	public static MGDataAcquisitionManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Replaces any existing instance with a new one, which drops every cached deck and stored
	/// value from before.
	/// </summary>
	public static void CreateInstance() {
		instance = new MGDataAcquisitionManager();
	}

	public void RemoveInstance() {
		instance = null;
	}
	#endregion
	
	private MGDataAcquisitionManager() {
		init ();
	}

	private void init() {
		EnemyDeck = null;
		FormationedEnemyDeck = null;

		// -1 is the starting value of the selected deck ID and of each order/position pair below.
		SelectDeckID = -1;
		DeckCharaOrder1 = -1;
		CharaPosition1 = -1;
		DeckCharaOrder2 = -1;
		CharaPosition2 = -1;
		DeckCharaOrder3 = -1;
		CharaPosition3 = -1;

		//初期化処理
		Observable.CombineLatest(
			Observable.CombineLatest(
				Observable.CombineLatest(
					battleId,
					seed,
					(x, y) => Unit.Default
				),
				area,
				(x, y) => Unit.Default
			),
			enemy,
			(x, y) => Unit.Default
		).Subscribe(
			_ => IsInit = true
		);
	}

	/// <summary>
	/// Set to true the first time the nested CombineLatest in init emits, which needs battleId,
	/// seed, area and enemy each to have produced a value. Nothing here sets it back to false.
	/// </summary>
	public bool IsInit { get; private set; }

	// 戦闘ID
	IntReactiveProperty battleId = new IntReactiveProperty(-1);
	public int BattleId {
		get { return battleId.Value; }
		set { battleId.Value = value; }
	}

	// シード
	IntReactiveProperty seed = new IntReactiveProperty (-1);
	public int Seed {
		get { return seed.Value; }
		set { seed.Value = value; }
	}

	// エリア
	ReactiveProperty<AreaInfo> area = new ReactiveProperty<AreaInfo> ();
	public AreaInfo Area {
		get { return area.Value; }
		set { area.Value = value; }
	}

	// 敵情報
	ReactiveProperty<EnemyInfo> enemy = new ReactiveProperty<EnemyInfo> ();
	public EnemyInfo Enemy {
		get { return enemy.Value; }
		set { enemy.Value = value; }
	}

	public class EnemyInfo {
		public EnemyInfo (int id, string name, string iconResource) {
			ID = id;
			Name = name;
			IconResource = iconResource;
		}

		public int ID { get; private set; }
		public string Name { get; private set; }
		public string IconResource { get; private set; }
	}

	public class AreaInfo {
		public AreaInfo (int code, string name, string areaResource) {
			Code = code;
			Name = name;
			AreaResource = areaResource;
		}

		public int Code { get; private set; }
		public string Name { get; private set; }
		public string AreaResource { get; private set; }
	}

	//enemyのデッキ
	private DeckInfo EnemyDeck { get; set; }
	//自分が射敵したときの相手のデッキ情報
	private DeckInfo FormationedEnemyDeck { get; set; }

	/// <summary>
	/// Returns the cached enemy deck if there is one. Otherwise it returns a cold observable that
	/// sends API_pvp_partyWait.Request for BattleId on every subscription. The cache is checked
	/// when this method is called, not when the result is subscribed.
	/// </summary>
	public IObservable<DeckInfo> GetEnemyDeckAsObservable() {
		if (IsInit == false) {
			throw new Exception ("初期化が終了していません");
		}

		if (EnemyDeck == null) {
			// OnErrorRetry with only a handler and a delay swallows each error and re-subscribes
			// after five seconds, with no retry limit. So this keeps requesting until a response
			// has deck entries, and a null result is retried the same way.
			return Observable.Create<DeckInfo> (
				observer =>
				{
				API_pvp_partyWait.Request(
					BattleId,
					result => {
						if (result == null) {
							observer.OnError (new Exception ("resultが空です。レスポンスが間違っている可能性があります"));
						}
						else if (result.dInfo.Count > 0) {
							// A DeckInfo is only built when dInfo has entries, because its
							// constructor takes the deck ID from the first entry with First().
							EnemyDeck = new DeckInfo (result);
							observer.OnNext (EnemyDeck);
							observer.OnCompleted ();
						}
						else {
							// An empty dInfo is raised as an error so the retry below sends the
							// request again.
							observer.OnError (new Exception ("デッキ情報が空です。相手がまだ選択していない可能性があります。時間を置いて再リクエストしてください。"));
						}
					}
					);
					return Disposable.Create (() => { });
				}
			).OnErrorRetry (
				(Exception ex) => { },
				TimeSpan.FromSeconds(5)
			);
		}
		else {
			// Observable.Return emits the cached deck and completes immediately, without a
			// request.
			return Observable.Return<DeckInfo> (EnemyDeck);
		}
	}

	/// <summary>
	/// Same flow as GetEnemyDeckAsObservable, but it polls API_pvp_formationWait and caches into
	/// FormationedEnemyDeck.
	/// </summary>
	public IObservable<DeckInfo> GetFormationedEnemyDeckAsObservable() {
		if (IsInit == false) {
			throw new Exception ("初期化が終了していません");
		}

		if (FormationedEnemyDeck == null) {
			return Observable.Create<DeckInfo> (
				observer =>
				{
					API_pvp_formationWait.Request(
						BattleId,
						result => {
							if (result == null) {
								observer.OnError (new Exception ("resultが空です。レスポンスが間違っている可能性があります"));
							}
							else if (result.dInfo.Count > 0) {
								FormationedEnemyDeck = new DeckInfo (result);
								observer.OnNext (FormationedEnemyDeck);
								observer.OnCompleted ();
							}
							else {
								observer.OnError (new Exception ("デッキ情報が空です。相手がまだ選択していない可能性があります。時間を置いて再リクエストしてください。"));
							}
						}
					);
					return Disposable.Create (() => { });
				}
			).OnErrorRetry (
				(Exception ex) => { },
				TimeSpan.FromSeconds(5)
			);
		}
		else {
			return Observable.Return<DeckInfo> (FormationedEnemyDeck);
		}
	}

	//対戦中に選択した自分のデッキのデッキキャラ情報
	public int SelectDeckID { get; set; }
	public int DeckCharaOrder1 { get; set; }
	public int CharaPosition1 { get; set; }
	public int DeckCharaOrder2 { get; set; }
	public int CharaPosition2 { get; set; }
	public int DeckCharaOrder3 { get; set; }
	public int CharaPosition3 { get; set; }


	/// <summary>
	/// Both constructors copy the same fields. DeckID comes from the first entry, and there is one
	/// DeckCharaInfo per entry, in response order.
	/// </summary>
	public class DeckInfo {
		public DeckInfo (API_pvp_partyWait.result apiResult) {
			// First() throws on an empty dInfo; the deck getters construct a DeckInfo only after
			// checking that Count is above 0.
			DeckID = apiResult.dInfo.Select(info => info.dID).First();

			DeckCharaInfoList = new List<DeckCharaInfo> ();
			apiResult.dInfo.ForEach(
				info => {
					DeckCharaInfoList.Add(
						new DeckCharaInfo(info)
					);
				}
			);
		}

		public DeckInfo (API_pvp_formationWait.result apiResult) {
			DeckID = apiResult.dInfo.Select(info => info.dID).First();
			
			DeckCharaInfoList = new List<DeckCharaInfo> ();
			apiResult.dInfo.ForEach(
				info => {
					DeckCharaInfoList.Add(
						new DeckCharaInfo(info)
					);
				}
			);
		}

		public int DeckID { get; private set; }
		public List<DeckCharaInfo> DeckCharaInfoList { get; private set; }

		public class DeckCharaInfo {
			public DeckCharaInfo (API_pvp_partyWait.dInfo deckCharaInfo) {
				ID = deckCharaInfo.cID;
				DeckOrder = deckCharaInfo.dOrder;
				Name = deckCharaInfo.cName;
				IconResource = deckCharaInfo.cIcon;
				PositionCode = deckCharaInfo.setNum;
				// Only a mainFlg of exactly 1 makes IsUseBattle true; every other value gives
				// false.
				IsUseBattle = deckCharaInfo.mainFlg == 1;
			}
			
			public DeckCharaInfo (API_pvp_formationWait.dInfo deckCharaInfo) {
				ID = deckCharaInfo.cID;
				DeckOrder = deckCharaInfo.dOrder;
				Name = deckCharaInfo.cName;
				IconResource = deckCharaInfo.cIcon;
				PositionCode = deckCharaInfo.setNum;
				IsUseBattle = deckCharaInfo.mainFlg == 1;
			}
			
			public int ID { get; private set; }
			public int DeckOrder { get; private set; }
			public string Name { get; private set; }
			public string IconResource { get; private set; }
			public int PositionCode { get; private set; }
			public bool IsUseBattle { get; private set; }
		}
	}
}
