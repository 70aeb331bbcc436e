/*
 * Holds one battle stage's 3D field and background and the two 3×3 panel grids, one per team. Most
 * of its methods pass through to the MG3dStageWork component made in CreateStage, so CreateStage
 * must run before them. The panel-to-character maps must be refreshed with UpdateFieldDic whenever
 * characters move or die. Move checks, item pickup and character lookup all read these maps. The
 * class also handles weighted field item drops using the network random source, and it starts and
 * stops the guardian effects that appear when a side fills its grid.
 */
using UnityEngine;
using System.Collections.Generic;
using WeldaNex;

public class MGStageInfo
{
	/// <summary>
	/// A panel index paired with the side it belongs to. It is the element type of the lists
	/// returned by BattleInfo.GetRangePanelList.
	/// </summary>
	public struct RangePanel
	{
		private bool _isEnemy;
		private int _index;

		public RangePanel(int index,bool isEnemy)
		{
			_isEnemy = isEnemy;
			_index = index;
		}

		public bool IsEnemy{ get{ return _isEnemy;}}
		public int Index{ get{ return _index;}}
	}
	

	/// <summary>
	/// These three are set in CreateStage. DestroyStage destroys the two GameObjects.
	/// </summary>
	[SerializeField]
	private GameObject field3d;				//フィールド配置
	[SerializeField]
	private GameObject background;			//W.O.P.風背景
	[SerializeField]
	private MG3dStageWork field3dWork;		//3d操作用SACustomBehaviour
	
	//わずかな違いだけど、ガーディアンIN前とIN後は違うエフェクトで実装する
	private GameObject PlayerGuardianBeforeEffect;
	/// <summary>
	/// Set by the PlayEffect callbacks and cleared by removeGuardianBeforeEffect. Null means no
	/// before-effect is showing for that side.
	/// </summary>
	private GameObject EnemyGuardianBeforeEffect;

	/// <summary>
	/// The drop list is used for lottery draws. The item list is used to look up items by code.
	/// </summary>
	private API_battle_getBattleInfo.fieldInfo _fieldInfo;
	private List<API_battle_getBattleInfo.FIELD_DROP_INFO> _dropInfoList;
	private List<API_battle_getBattleInfo.FIELD_DROP_INFO> _dropItemList;

	public GameObject camera3D;
	public GameObject cameraBg;

	/// <summary>
	/// These record that a side's grid was already full on the last check. They make the effect and
	/// sound in UpdateFieldRideFlg fire only when the grid becomes full, not on every call.
	/// </summary>
	private bool isPlayerFieldRideFill;
	private bool isEnemyFieldRideFill;

	public MG3dStageWork Field3DWork
	{
		get { return field3dWork; }
	}

	//FieldIDの数だけのチーム陣を保存しておく場所
	//フィールド上のパーティが変わったかどうかをチェックして、
	//変化が発生した場合に、それに合わせて関連する処理を行ったりするために使う
	private Dictionary<int,int> ridePlayerIdDic = new Dictionary<int, int>();
	/// <summary>
	/// Both maps go from panel index (FieldNumber) to DeckID for living characters only. They are
	/// rebuilt by UpdateFieldDic.
	/// </summary>
	private Dictionary<int,int> rideEnemyIdDic = new Dictionary<int, int>();

	public MGStageInfo(API_battle_getBattleInfo.fieldInfo info)
	{
		_fieldInfo = info;

		//フィールドドロップ情報を取ってくる
		_dropInfoList = _fieldInfo.FIELD_DROP_INFO;
		_dropItemList = _fieldInfo.FIELD_ITEM_LIST;

		// Drop rates are weighted out of 10000. Any remainder is added as one extra entry whose
		// only set field is DROP_RATE. For example, rates of 3000 and 2000 leave 5000, so the
		// extra entry has half the total weight. If the rates sum to 10000 or more, nothing is
		// added.
		int rate = 10000;
		foreach(API_battle_getBattleInfo.FIELD_DROP_INFO dropInfo in _dropInfoList)
		{
			rate -= dropInfo.DROP_RATE;
		}
		if(rate > 0)
		{
			API_battle_getBattleInfo.FIELD_DROP_INFO item = new API_battle_getBattleInfo.FIELD_DROP_INFO();
			item.DROP_RATE = rate;
			_dropInfoList.Add(item);
		}
	}
		
	public void loadFloorModel(MGPrefabManager prefabManager,string prefabBaseName)
	{
		MG3dStageWork.loadFloorModel(prefabManager,prefabBaseName);
	}

	public void CreateStage(Transform rootTrs,Vector3 pos)
	{
		// The floor root is parented under the shared 3D root, and its stage-work component and
		// world camera are cached here for the later pass-through calls.
		field3d = SACustomBehaviour.CreateWork(MGManager.PrefabManager.get<GameObject>("RES_ID_MGOBJECT_FLOORROOT"),null);
		field3d.transform.parent = MGManager.Obj3dRoot.transform;
		field3dWork = field3d.GetComponent<MG3dStageWork>();
		camera3D = field3dWork.World3dCamera.gameObject;

		// The background is placed at z = 5, and its camera is found through a child named
		// "Background_Camera".
		background = SACustomBehaviour.CreateWork(MGManager.PrefabManager.get<GameObject>("RES_ID_MGOBJECT_BACKGROUNDROOT"),null,new Vector3(0f,0f,5f));
		cameraBg = background.transform.FindChild("Background_Camera").gameObject;
	}

	public void DestroyStage()
	{
		GameObject.Destroy(background);
		GameObject.Destroy(field3d);
	}
		
	public void UpdateFieldDic()
	{
		// The component's ride IDs and both maps are cleared before refilling, so dead or moved
		// characters drop out.
		field3dWork.ClearFieldRideCharaID();

		ridePlayerIdDic.Clear();
		rideEnemyIdDic.Clear();

		foreach(MGChrParam param in MGManager.BattleInfo.FieldPlayers)
		{
			if(param.IsDead)
				continue;
			// Dictionary.Add throws if two living characters on one side share a FieldNumber.
			ridePlayerIdDic.Add(param.FieldNumber,param.DeckID);
		}
		foreach(MGChrParam param in MGManager.BattleInfo.FieldEnemies)
		{
			if(param.IsDead)
				continue;
			rideEnemyIdDic.Add(param.FieldNumber,param.DeckID);
		}

		Field3DWork.setFieldRideCharaID(ridePlayerIdDic,rideEnemyIdDic);
	}

	/// <summary>
	/// フィールド上にチャラが乗ったかどうかのチェックと、乗ったタイミングでの処理を実施
	/// </summary>
	public void UpdateFieldRideFlg()
	{
		// The lists hold the panel indices with a living character on them. They feed both the
		// once-ridden flags and, in PvP, the mastery points.
		List<int> ridePlayerFieldIndexList = new List<int>();
		List<int> rideEnemyFieldIndexList = new List<int>();
		
		foreach(MGChrParam param in MGManager.BattleInfo.FieldEnemies)
		{
			if(param.IsDead)
				continue;
			rideEnemyFieldIndexList.Add(param.FieldNumber);
		}
		foreach(MGChrParam param in MGManager.BattleInfo.FieldPlayers)
		{
			if(param.IsDead)
				continue;
			ridePlayerFieldIndexList.Add(param.FieldNumber);
		}

		//乗ったかどうか
		updateFieldRideEvenOnceFlg(
				ridePlayerFieldIndexList,
				rideEnemyFieldIndexList
		);

		//プレイヤーサイド
		if(GetAllRideFlg(MGDef.TEAM.PLAYER))
		{
			// The effect object reaches PlayerGuardianBeforeEffect only later, through the
			// callback. The fill flag is set right away so the next call does not play it again.
			if(!isPlayerFieldRideFill)
			{
				// Panel 4 is the center of the 0 to 8 grid used in getRangePanelList.
				Vector3  pos = GetFieldPos3D(4,false);
				MGManager.EffectManager.PlayEffect(
					pos,
					"RES_ID_EF6999_BEFORE",
					MGManager.Obj3dRoot,
					callbackPlayerGuardianEffect
				);
				MGManager.PlaySound("RES_ID_SE_GUARDIAN_MAGICSQUARE_COMPLETE");
				isPlayerFieldRideFill = true;
			}
		}
		else
		{
			//消せ
			removeGuardianBeforeEffect(false);
			// Clearing the flag lets the effect and sound play again once the grid is filled
			// again.
			isPlayerFieldRideFill = false;
		}
		//エネミーサイド
		if(GetAllRideFlg(MGDef.TEAM.ENEMY))
		{
			if(!isEnemyFieldRideFill)
			{
				Vector3  pos = GetFieldPos3D(4,true);
				MGManager.EffectManager.PlayEffect(
					pos,
					"RES_ID_EF6998_BEFORE",
					MGManager.Obj3dRoot,
					callbackEnemyGuardianEffect
				);
				MGManager.PlaySound("RES_ID_SE_GUARDIAN_MAGICSQUARE_COMPLETE");
				isEnemyFieldRideFill = true;
			}
		}
		else
		{
			//消せ
			removeGuardianBeforeEffect(true);
			isEnemyFieldRideFill = false;
		}
	}

	/// <summary>
	/// 呼び出し前エフェクトを消して、ガーディアン呼び出し後のエフェクトを表示する
	/// </summary>
	public void setGuardianStartEffect(bool isEnemy)
	{
		// The fading before-effect is replaced by the after-effect at the center panel of that
		// side.
		removeGuardianBeforeEffect(isEnemy);
		if(!isEnemy)
		{
			Vector3  pos = GetFieldPos3D(4,false);
			MGManager.EffectManager.PlayEffect(pos, "RES_ID_EF6999_AFTER", MGManager.Obj3dRoot);
		}
		else
		{
			Vector3  pos = GetFieldPos3D(4,true);
			MGManager.EffectManager.PlayEffect(pos, "RES_ID_EF6998_AFTER", MGManager.Obj3dRoot);
		}
	}

	/// <summary>
	/// In PvP, mastery points are added for the player ride count that the stage work reports, and
	/// only when that count is above zero. The flag update itself runs in every battle type.
	/// </summary>
	public void updateFieldRideEvenOnceFlg(
			List<int> ridePlayerFieldIndexList = null,
			List<int> rideEnemyFieldIndexList = null
			,bool isDelete = false
	)
	{
		//乗っている回数ポイント考慮
		if(MGManager.BattleData.BTType == Competition_Data.BattleType.PvP)
		{
			int rideCount = field3dWork.getPlayerRideCount(ridePlayerFieldIndexList);
			if (rideCount > 0)
			{
				MGManager.MasteryManager.AddMasteryPoint(MGDef.MASTERY_DIV.FILLED_PAINT, Competition_Data.BattleType.PvP, rideCount);
			}
		}
		//乗っているかどうか
		field3dWork.updateFieldRideEvenOnceFlg(ridePlayerFieldIndexList,rideEnemyFieldIndexList,isDelete);
	}

	/// <summary>
	/// Moving a panel onto itself is rejected. Otherwise the target must be in the list that
	/// getMovableFieldIndexList returns for the start panel.
	/// </summary>
	public bool onMovePanelCheck(int startPanel,int endPanel, bool isEnemy)
	{
		if(startPanel == endPanel)
			return false;

		List<int> list = getMovableFieldIndexList(startPanel,isEnemy);
		if(!list.Contains(endPanel))
		{
			return false;
		}
		return true;
	}
		
	public bool GetAllRideFlg(MGDef.TEAM team = MGDef.TEAM.ALL)
	{
		return field3dWork.GetAllRideFlg(team);
	}

	public void DeletePanelItem(int range,bool isEnemy)
	{
		// Every panel that BattleInfo returns for this range is cleared of its item on the given
		// side.
		List<RangePanel> panelList = MGManager.BattleInfo.GetRangePanelList(range,2,isEnemy);
		foreach(RangePanel panel in panelList)
		{
			field3dWork.deleteItem(panel.Index, isEnemy);
		}
	}

	/// <summary>
	/// One weighted draw picks a drop entry for this turn, and that same entry is then dropped on
	/// both sides. The draw uses NetworkRandom, not UnityEngine.Random.
	/// </summary>
	public void LotteryFieldItem()
	{
		List<int> dropRateList = new List<int>();
		foreach(API_battle_getBattleInfo.FIELD_DROP_INFO item in _dropInfoList)
		{
			dropRateList.Add(item.DROP_RATE);
		}

		if(dropRateList.Count <= 0)
		{
			return;
		}

		// LotteryIndex is given the weights in list order, so the index it returns lines up with
		// _dropInfoList.
		API_battle_getBattleInfo.FIELD_DROP_INFO info = _dropInfoList[MGManager.NetworkRandom.LotteryIndex(dropRateList)];

		// ITEM_CODE 0 means nothing drops. No panel draw is made, so the random source advances
		// only once.
		if(info.ITEM_CODE == 0)
		{
			return;
		}

		// Each DropFieldItem call makes one GetRangeNumber draw when a panel is free. The owner
		// serves its player side first, while the other client serves the enemy side first, which
		// changes which side receives the first draw.
		if(MGManager.BattleData.IsOwner)
		{
			DropFieldItem(info,false);
			DropFieldItem(info,true);
		}
		else
		{
			DropFieldItem(info,true);
			DropFieldItem(info,false);
		}
	}

	public void DropFieldItem(API_battle_getBattleInfo.FIELD_DROP_INFO item,bool isEnemy)
	{
		List<int> dropPanelList = field3dWork.getEnableItemDropFieldPanelList(isEnemy);
		if(dropPanelList.Count <= 0){
			return;
		}

		// GetRangeNumber(0, Count) is used directly as an index into dropPanelList. A side with no
		// free panel is skipped before any draw.
		int rand = MGManager.NetworkRandom.GetRangeNumber(0,dropPanelList.Count);
		
		field3dWork.DropItem(dropPanelList[rand],isEnemy,item);
	}
		
	//ネットワーク対戦時のアクセス専用。アイテムリスト、パネルID指定。
	public void DropFieldItem(int itemCode,int paneIndex,bool isEnemy)
	{
		// If several entries share the code, the last one wins. An unknown code drops nothing.
		API_battle_getBattleInfo.FIELD_DROP_INFO setItem = null;

		foreach(API_battle_getBattleInfo.FIELD_DROP_INFO item in _dropItemList)
		{
			if(item.ITEM_CODE == itemCode){
				setItem = item;
			}
		}

		if(setItem == null){
			return;
		}

		field3dWork.DropItem(paneIndex,isEnemy,setItem);
	}

	/// <summary>
	/// Pass 0 uses the player map and pass 1 the enemy map. Each living character standing on a
	/// panel with an item takes the item, and the item is removed from the panel. Neither map is
	/// changed during the loop.
	/// </summary>
	public void ReflectionFieldItem()
	{
		for(int loop = 0; loop < 2; loop++)
		{
			bool isEnemy = false;

			Dictionary<int,int> dic;
			if(loop == 0)
			{
				dic = ridePlayerIdDic;
			}
			else
			{
				isEnemy = true;
				dic = rideEnemyIdDic;
			}

			foreach(KeyValuePair<int,int> pair in dic)
			{
				int panelIndex = pair.Key;
				int deckId = pair.Value;

				// The map can be out of date, so a DeckID that is no longer alive is skipped here.
				if(!MGManager.BattleInfo.isAlive(deckId,isEnemy))
					continue;

				API_battle_getBattleInfo.FIELD_DROP_INFO info = field3dWork.getItem(panelIndex,isEnemy);
				if(info == null)
					continue;

				MGManager.BattleInfo.addItem(deckId,isEnemy,info);
				field3dWork.deleteItem(panelIndex,isEnemy);
			}
		}
	}

	public void ReflectionFieldItem(MGChrParam prm)
	{
		if(!MGManager.BattleInfo.isAlive(prm.DeckID,prm.IsEnemy))
			return;

		// Unlike the loop version, this reads the item on the character's FieldNumber and hands it
		// over with no null check of its own.
		API_battle_getBattleInfo.FIELD_DROP_INFO info = field3dWork.getItem(prm.FieldNumber,prm.IsEnemy);

		MGManager.BattleInfo.addItem(prm.DeckID,prm.IsEnemy,info);
		field3dWork.deleteItem(prm.FieldNumber,prm.IsEnemy);
	}

	public Vector3 GetFieldPos3D(int panelId,bool isEnemy)
	{
		return field3dWork.GetFieldPos3D(panelId,isEnemy);
	}

	/// <summary>3Dワールド座標向けに調整したNGUIワールド座標を作成</summary>
	public Vector3 getFieldPosNgui(int panelId,bool isEnemy)
	{
		// The panel's screen position is changed into coordinates centered on the UI root and
		// scaled to its virtual size.
		Vector3 screenPos = field3dWork.getFieldPosScreen(panelId,isEnemy);
		UIRoot uiRoot = MGManager.WeldaNexUIRootObject.GetComponent<UIRoot>();
		int width;
		int height;
		// When manualHeight is 1136, width follows the screen aspect using integer division. For
		// example, a 750×1334 screen gives 1136×750/1334 = 638. Otherwise the root's manual width
		// and height are used as they are.
		if(uiRoot.manualHeight == 1136){
			height = uiRoot.manualHeight;
			width = height*Screen.width/Screen.height;
		}
		else{
			width = uiRoot.manualWidth;
			height = uiRoot.manualHeight;
		}

		// The position is normalized to 0..1 and then shifted so the screen center is 0. For
		// example, on a 640×1136 screen with width 640 and height 1136, screen point (320, 852)
		// becomes (0.5, 0.75) and then (0, 284).
		Vector3 orgPos = new Vector3(screenPos.x/Screen.width,screenPos.y/Screen.height,0);
		Vector3 resultPos = new Vector3((orgPos.x-0.5f)*width,(orgPos.y-0.5f)*height,0f);
		return resultPos;
	}

	public Transform getFieldTransform(int panelId,bool isEnemy)
	{
		return field3dWork.GetFieldTransform(panelId,isEnemy);
	}

	/// <summary>
	/// 移動可能パネルのみを色付きに
	/// </summary>
	public void updateMovableFiledPanel(int panelIndex)
	{
		field3dWork.updateMovableFiledPanel(panelIndex);
	}

	/// <summary>
	/// パネルの表示を色付きに
	/// </summary>
	public void InitPanelColor()
	{
		field3dWork.InitPanelColor();
	}

	/// <summary>
	/// パネルに乗ったフラグをクリアする
	/// </summary>
	public void ClearPanelRideFlg(MGDef.TEAM team = MGDef.TEAM.ALL)
	{
		field3dWork.ClearPanelRideEvenOnceFlg(team);
	}

	/// <summary>
	/// 踏まれているパネル番号リスト返す
	/// </summary>
	public List<int> getRaidPanelList(bool isRaid,bool isEnemy)
	{
		return field3dWork.getRaidPanelList(isRaid,isEnemy);
	}

	/// <summary>
	/// 指定したパネルの移動できるパネルのIndexリストを返す
	/// </summary>
	public List<int> getMovableFieldIndexList(int checkPanelIndex, bool isEnemy)
	{
		// The result comes from the cross of the start panel's row and column, which shrinks to
		// adjacent panels if the character is slowed. Panels are then removed if they hold a
		// character that cannot be pushed aside or if the stage work marks them not movable. The
		// start panel itself can be in the result.
		List<int> movableIndexList = new List<int>();
		
		Dictionary<int,int> rideDic;
		if(!isEnemy)
		{
			rideDic = ridePlayerIdDic;
		}
		else
		{
			rideDic = rideEnemyIdDic;
		}

		// Only panels 0 to 8 exist, so any other index returns an empty list.
		if(checkPanelIndex < 0 || 9 <= checkPanelIndex)
		{
			return movableIndexList;
		}

		//変更後のスワップ可能リストの確定
		List<int> swapableList = getRangePanelList(MGDef.TARGET_RANGE.SAME_PANEL,checkPanelIndex);
		
		//移動先に動けないキャラがいない＝移動可能parnel
		//移動可能parnelには、slowActionがあるので、それを足した十字にする
		int id = getCharaID(checkPanelIndex,isEnemy);
		// getCharaID returns -1 for an empty panel, and this test also treats DeckID 0 as no
		// character.
		if(id > 0)
		{
			//timingはなくても大丈夫、状態異常しか見ないから
			MGChrParam chrParam = MGManager.BattleInfo.getFieldChrParam(id,isEnemy);
			if(chrParam != null)
			{
				// Any active SLOW status changes the range to SAME_PANEL_SLOW, which drops panels
				// two steps away.
				if(chrParam.getHaveStatusError(MGDef.SKILL.STATUSERROR_CODE.SLOW).Count > 0)
				{
					swapableList = getRangePanelList(MGDef.TARGET_RANGE.SAME_PANEL_SLOW,checkPanelIndex);
				}
			}
		}

		foreach(int swapableIndex in swapableList)
		{
			// An occupied target stays allowed only when BattleInfo says its occupant can be
			// pushed out, which is what allows swaps.
			if(rideDic.ContainsKey(swapableIndex) && !MGManager.BattleInfo.isExtrudableChar(rideDic[swapableIndex],isEnemy))
				continue;

			if(! field3dWork.isMovableField(swapableIndex,isEnemy))
				continue;

			movableIndexList.Add(swapableIndex);
		}
		return movableIndexList;
	}

	/// <summary>踏んでいる（乗っかってる）チャラの最小値を取得する</summary>
	public int getLeastOnceFieldNum(bool isEnemy)
	{
		return field3dWork.getLeastOnceFieldNum(isEnemy);
	}

	/// <summary>
	/// 特定のチャラが3Dフィールドに乗っているかどうかのチェック
	/// </summary>
	public bool isRidePanel(int panelId,bool isEnemy)
	{
		return field3dWork.isRidePanel(panelId,isEnemy);
	}

	/// <summary>指定したパネルの現在の状態を返す</summary>
	public MGDef.ITEM_TYPE getItemEffectType(int panelId,bool isEnemy)
	{
		return field3dWork.getItemEffectType(panelId,isEnemy);
	}

	/// <summary>
	/// The answer is read from the maps built by UpdateFieldDic. It returns -1 when no living
	/// character was on that panel at the last refresh.
	/// </summary>
	public int getCharaID(int fieldIndex,bool isEnemy)
	{
		Dictionary<int,int> rideDic;
		if(!isEnemy)
		{
			rideDic = ridePlayerIdDic;
		}
		else
		{
			rideDic = rideEnemyIdDic;
		}
		if(!rideDic.ContainsKey(fieldIndex))
		{
			return -1;
		}
		int deckId = rideDic[fieldIndex];
		return deckId;
	}

	/// <summary>
	/// 指定したチームの、ドラッグを開始したパネル番号を返す
	/// 指定したチーム以外や、ドラッグしていない時には-1を返す
	/// </summary>
	public int getTouchStartPanelIndex(bool isEnemy)
	{
		// Field3DWork is null-checked before the start side is compared. A drag that started on
		// the other side gives -1.
		if (Field3DWork != null && Field3DWork.dragStartFieldIsEnemy == isEnemy)
		{
			return field3dWork.dragStartFieldIndex;
		}
		else
		{
			return -1;
		}
	}
	
	public int getTouchEndPanelIndex()
	{
		return field3dWork.dragEndFieldIndex;
	}
	public bool isTouchEndTiming()
	{
		return field3dWork.isDragEndNow;
	}
	
	/// <summary>
	/// 指定したチームの、ドラッグ終了時点でのパネル番号を返す
	/// 指定したチーム以外や、ドラッグしていない時には-1を返す
	/// </summary>
	public int getTouchFieldIndex(bool isEnemy)
	{
		//チームが一致しない場合は絶対に-1
		if (Field3DWork.dragEndFieldIsEnemy == isEnemy)
		{
			// The side is read from dragEndFieldIsEnemy, while the index comes from
			// touchFieldIndex.
			return Field3DWork.touchFieldIndex;
		}
		return -1;
	}

	/// <summary>
	/// ドラッグを開始したパネルと終了地点のパネルが敵の陣地かプレイヤーの陣地かを判断する (true なら同じ陣地)
	/// </summary>
	public bool dragIsSameTeam()
	{
		// This is true when the drag started and ended on the same side's grid.
		if (field3dWork.dragStartFieldIsEnemy == field3dWork.dragEndFieldIsEnemy)
		{
			return true;
		}
		return false;
	}


	/// <summary>チーム指定か、行列指定か、で返す</summary>
	public List<int> getRangePanelList(MGDef.TARGET_RANGE targetRange,int targetPanelIndex = -1,bool isRivalTeam = false)
	{
		//intと比較できるように2次元配列に展開
		int[,] panelIndexArray = new int[3,3]{
			{0,1,2},
			{3,4,5},
			{6,7,8}
		};

		// Panels are numbered in rows, 0-1-2, 3-4-5, 6-7-8. isRivalTeam mirrors the column so that
		// one side's left is the other side's right.
		List<int> retList = new List<int>();

		// Line is the column (index % 3) and Filed is the row (index / 3). For example, panel 5 is
		// row 1, column 2.
		int targetLine = targetPanelIndex%3;
		int targetFiled = targetPanelIndex/3;

		// The returned list is always sorted. Any range value not handled here gives an empty
		// list.
		switch(targetRange)
		{
		case MGDef.TARGET_RANGE.NONE:
		case MGDef.TARGET_RANGE.NORMAL_ATTACK:
		case MGDef.TARGET_RANGE.BACK_ATTACK:
			//指定無しそもそもパネル指定ではない
			break;
		//全体攻撃は9パネル全て対象
		case MGDef.TARGET_RANGE.PANEL_ALL:
			retList.Add(0);
			retList.Add(1);
			retList.Add(2);
			retList.Add(3);
			retList.Add(4);
			retList.Add(5);
			retList.Add(6);
			retList.Add(7);
			retList.Add(8);
			break;

		//その列全部
		case MGDef.TARGET_RANGE.SAME_COLUMN:
			// For the rival side the column is mirrored as 2 − column, so column 0 becomes column
			// 2.
			if(!isRivalTeam)
			{
				retList.Add(panelIndexArray[0,targetLine]);
				retList.Add(panelIndexArray[1,targetLine]);
				retList.Add(panelIndexArray[2,targetLine]);
			}
			else
			{
				int input_targetLine_column = 2 - targetLine;
				retList.Add(panelIndexArray[0,input_targetLine_column]);
				retList.Add(panelIndexArray[1,input_targetLine_column]);
				retList.Add(panelIndexArray[2,input_targetLine_column]);
			}
			break;

		//その行
		case MGDef.TARGET_RANGE.SAME_LINE:
			// The whole row is returned, and isRivalTeam has no effect, because mirroring keeps a
			// panel in the same row.
			retList.Add(panelIndexArray[targetFiled,0]);
			retList.Add(panelIndexArray[targetFiled,1]);
			retList.Add(panelIndexArray[targetFiled,2]);
			break;

		//その場所含む十字
		case MGDef.TARGET_RANGE.SAME_PANEL:

			// The five panels of the target's full row and full column are chosen. For example,
			// panel 5 gives 5, 3, 4, then 8 and 2, sorted to 2, 3, 4, 5, 8. With isRivalTeam the
			// column is mirrored to 0, which gives 0, 3, 4, 5, 6.
			int input_targetLine;
			//ターゲットライン修正
			if(!isRivalTeam)
			{
				input_targetLine = targetLine;
			}
			else
			{
				input_targetLine = 2 - targetLine;
			}

			// The wrap-around (+1)%3 and (+2)%3 reach the other two cells of the row and column,
			// whatever the starting position.
			retList.Add(panelIndexArray[targetFiled,input_targetLine]);
			retList.Add(panelIndexArray[targetFiled,(input_targetLine+1)%3]);
			retList.Add(panelIndexArray[targetFiled,(input_targetLine+2)%3]);
			retList.Add(panelIndexArray[(targetFiled+1)%3,input_targetLine]);
			retList.Add(panelIndexArray[(targetFiled+2)%3,input_targetLine]);
			break;

		//列指定
		case MGDef.TARGET_RANGE.LINE_FRONT:
			retList.Add(0);
			retList.Add(1);
			retList.Add(2);
			break;
		case MGDef.TARGET_RANGE.LINE_MIDDLE:
			retList.Add(3);
			retList.Add(4);
			retList.Add(5);
			break;
		case MGDef.TARGET_RANGE.LINE_BACK:
			retList.Add(6);
			retList.Add(7);
			retList.Add(8);
			break;

		//X字
		case MGDef.TARGET_RANGE.PANEL_X:
			// The four corners and the center.
			retList.Add(0);
			retList.Add(2);
			retList.Add(4);
			retList.Add(6);
			retList.Add(8);
			break;

		//十字
		case MGDef.TARGET_RANGE.PANEL_CROSS:
			// The center and its four direct neighbours.
			retList.Add(1);
			retList.Add(3);
			retList.Add(4);
			retList.Add(5);
			retList.Add(7);
			break;


		//スロウ用
		case MGDef.TARGET_RANGE.SAME_PANEL_SLOW:
			// Only the target and its direct row and column neighbours are chosen. The target is
			// added once here and again by both the column and the row steps, so it appears three
			// times. For example, panel 0 gives 0, 0, 0, 1, 3.
			int input_targetLine_slow;
			//ターゲットライン修正
			if(!isRivalTeam)
			{
				input_targetLine_slow = targetLine;
			}
			else
			{
				input_targetLine_slow = 2 - targetLine;
			}

			retList.Add(panelIndexArray[targetFiled,input_targetLine_slow]);


			// A row at an edge keeps only itself and the next row inward, while the middle row
			// keeps all three rows of that column.
			if(targetFiled < 1)
			{
				retList.Add(panelIndexArray[0,targetLine]);
				retList.Add(panelIndexArray[1,targetLine]);
			}
			else if(targetFiled > 1)
			{
				retList.Add(panelIndexArray[1,targetLine]);
				retList.Add(panelIndexArray[2,targetLine]);
			}
			else
			{
				retList.Add(panelIndexArray[0,targetLine]);
				retList.Add(panelIndexArray[1,targetLine]);
				retList.Add(panelIndexArray[2,targetLine]);
			}

			if(targetLine < 1)
			{
				retList.Add(panelIndexArray[targetFiled,0]);
				retList.Add(panelIndexArray[targetFiled,1]);
			}
			else if(targetLine > 1)
			{
				retList.Add(panelIndexArray[targetFiled,1]);
				retList.Add(panelIndexArray[targetFiled,2]);
			}
			else
			{
				retList.Add(panelIndexArray[targetFiled,0]);
				retList.Add(panelIndexArray[targetFiled,1]);
				retList.Add(panelIndexArray[targetFiled,2]);
			}
			break;
		}

		// Sorting makes the order the same no matter which branch built the list, duplicates
		// included.
		retList.Sort();

		return retList;
	}

	/// <summary>
	/// The call is ignored before CreateStage has made the stage work.
	/// </summary>
	public void setMotion(MGDef.FIELD_MOTION motionIndex)
	{
		if(field3dWork == null)
		{
			return;
		}

		// On a win or lose motion, both sides' before-effects are destroyed at once instead of
		// faded.
		if(motionIndex == MGDef.FIELD_MOTION.PLAYER_WIN || motionIndex == MGDef.FIELD_MOTION.PLAYER_LOSE)
		{
			removeGuardianBeforeEffect(false,true);
			removeGuardianBeforeEffect(true,true);
		}

		field3dWork.setMotion(motionIndex);
	}

	public bool isEndMotion()
	{
		return field3dWork.isEndMotion();
	}

	public void setDamage(int fieldIndex,bool isEnemy,bool isOverall = false)
	{
		field3dWork.setDamage(fieldIndex,isEnemy,isOverall);
	}

	public bool isDamageMax(int fieldIndex,bool isEnemy)
	{
		return field3dWork.isDamageMax(fieldIndex,isEnemy);
	}

	public MGDef.FIELD_MOTION getFieldCurrentMotion()
	{
		return field3dWork.getCurrentMotion();
	}

	public void set3dCameraMotion(int FieldNo,bool isEnemy,float fieldOfView)
	{
		field3dWork.set3dCameraMotion(FieldNo,isEnemy,fieldOfView);
	}

	public void set3dCameraMotion(GameObject gm,float fieldOfView)
	{
		field3dWork.set3dCameraMotion(gm,fieldOfView);
	}

	public void reset3dCameraMotion()
	{
		field3dWork.reset3dCameraMotion();
	}

	/// <summary>ガーディアン呼び出し前エフェクトを消す</summary>
	void removeGuardianBeforeEffect(bool isEnemy,bool isKill = false)
	{
		// If no before-effect is stored, the call does nothing. Clearing the reference afterwards
		// keeps a second call from touching the same object.
		if(!isEnemy)
		{
			if(PlayerGuardianBeforeEffect != null)
			{
				// Without isKill, the effect is only told to stop: setting start lifetime to 0
				// with looping off makes particles that spawn from then on die at once.
				if(!isKill)
				{
					ParticleSystem[] particleSystems = PlayerGuardianBeforeEffect.GetComponentsInChildren<ParticleSystem>();
					foreach(var particle in particleSystems)
					{
						if(particle != null)
						{
							particle.startLifetime = 0;
							particle.loop = false;
						}
					}
				}
				else
				{
					GameObject.Destroy(PlayerGuardianBeforeEffect);
				}
				PlayerGuardianBeforeEffect = null;
			}
		}
		else
		{
			if(EnemyGuardianBeforeEffect != null)
			{
				if(!isKill)
				{
					ParticleSystem[] particleSystems = EnemyGuardianBeforeEffect.GetComponentsInChildren<ParticleSystem>();
					foreach(var particle in particleSystems)
					{
						if(particle != null)
						{
							particle.startLifetime = 0;
							particle.loop = false;
						}
					}
				}
				else
				{
					GameObject.Destroy(EnemyGuardianBeforeEffect);
				}
				EnemyGuardianBeforeEffect = null;
			}
		}
	}
	/// <summary>
	/// Passed to PlayEffect in UpdateFieldRideFlg. It receives the spawned effect object so it can
	/// later be faded or destroyed.
	/// </summary>
	void callbackPlayerGuardianEffect(GameObject obj)
	{
		PlayerGuardianBeforeEffect = obj;
	}
	void callbackEnemyGuardianEffect(GameObject obj)
	{
		EnemyGuardianBeforeEffect = obj;
	}

	/// <summary>
	/// Looks up an item by code in the item list, not the lottery list. The last match wins, and
	/// null is returned when none matches.
	/// </summary>
	public API_battle_getBattleInfo.FIELD_DROP_INFO GetDropItemInfo(int itemCode)
	{
		API_battle_getBattleInfo.FIELD_DROP_INFO ret = null;

		foreach(API_battle_getBattleInfo.FIELD_DROP_INFO item in _dropItemList)
		{
			if(item.ITEM_CODE == itemCode){
				ret = item;
			}
		}

		return ret;
	}
}
