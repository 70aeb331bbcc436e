/*
 * Holds the battle-time state of one unit (hit points, charge points, entry, death and merge
 * status, skill and item effects), built from a server deck entry, and drives its 3D view, sounds
 * and UI text from that state. Base stats are kept in EncriptInt wrappers. Skill entities feed
 * _afParam and held items feed _itemAfParam, and HpMax, ATK and SPD add both sets of bonuses to
 * the base values. Status changes go through reserve-then-confirm steps: damage or a skill only
 * reserves death or merging, and the CleanUp methods called later turn those reservations into
 * final states. Many view calls assume CreateCharacterWork has already built the 3D object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGChrParam {

	/// <summary>
	/// Copies stats, deck position, capture and boss flags from the server entry. Every EncriptInt
	/// and list is created before the data is read, because InitSkill and later property calls use
	/// them. For non-hero units the constructor reads MGManager.BattleData.BattleInfo, so battle
	/// info must be loaded before any such unit is built.
	/// </summary>
	public MGChrParam( API_battle_getBattleInfo.deckInfo data ) {
		this._fieldNumber = -1;
		this._level = 1;
		this._effectFilePath = string.Empty;
		// Stat values live in EncriptInt wrappers and are only read and written through get, set
		// and add.
		this._hpNow = new EncriptInt("hpNow",0);
		this._hpMax = new EncriptInt("hpMax",0);
		this._chargePoint = new EncriptInt("chargePoint",0);
		this._totalAttack = new EncriptInt("totalAttack", 0);
		this._totalHP = new EncriptInt("totalHP",0);
		this._totalSpeed = new EncriptInt("totalSpeed", 0);
		this._skillMasterList = new List<Skill.ParsedSkillMasterBase>();
		this._afParam = new MGSkillAffectedParam();
		this._skillEntityList = new List<Skill.EntityBase>();
		this._haveItemList = new List<MGChrItemEffect>();
		this._itemAfParam = new MGSkillAffectedParam();
		
		// _unitData is kept as given, and the identity, attribute and file-path properties read
		// from it on every call.
		this._unitData = data.charaInfo;
		this._hpNow.set(data.NOW_HP);
		// _hpMax starts at the base TOTAL_HP only; skill HP bonuses are folded into it later by
		// UpdateHPMax.
		this._hpMax.set(data.charaInfo.TOTAL_HP);
		this._totalAttack.set(this._unitData.TOTAL_ATTACK);
		this._totalSpeed.set(this._unitData.TOTAL_SPEED);
		this._totalHP.set(this._unitData.TOTAL_HP);
		this._deckOrder = data.DECK_ORDER;
		this._positionCode = data.POSITION_CODE;
		
		// InitSkill appends a built-in normal attack to the given skill list and parses every
		// entry into _skillMasterList.
		this.InitSkill(this._unitData.SKILL_INFO);
		this._huntDifficulty= data.CAPTURE_DIFFICULTY;
		this._canHuntFlg = data.CAPTURE_FLG > 0;
		this._isBoss = (data.BOSS_FLG > 0);

		this._charaID = data.charaInfo.CHARA_ID;
		this._isSkin = (data.charaInfo.SKIN_ITEM_CODE > 0);
		this._level = data.charaInfo.LEVEL;
		this._isNotHave = (data.OWNER_GET_FLG == 0);
		// _isSPColor becomes true when the equipped skin code matches an entry in SKIN_LIST whose
		// ICON_DIV is not SkinDiv.Original.
		foreach(API_common.skinInfo dat in data.charaInfo.SKIN_LIST)
		{
			if ( data.charaInfo.SKIN_ITEM_CODE == dat.ITEM_CODE && dat.ICON_DIV != (int)SkinDiv.Original) 
			{
				this._isSPColor = true;
			}
		}

		if (IsHero){
			this._effectFilePath = "EFATK_I" + this._unitData.FILE_PATH;
		} else {
			// Non-heroes take the effect path of the battle unit type that matches UNIT_TYPE_1.
			// The loop does not stop early, so the last match wins; with no match the path stays
			// empty.
			foreach(API_battle_getBattleInfo.unitTypeInfo data2 in MGManager.BattleData.BattleInfo.unitTypeList)
			{
				if ( this._unitData.UNIT_TYPE_1 == data2.UNIT_TYPE ) this._effectFilePath = data2.UNIT_TYPE_FILE_PATH;
			}
		}
	}


	//--------------------------------------------------
	// アイテム取得
	//
	private List<MGChrItemEffect> _haveItemList;
	/// <summary>
	/// Holds the most recent pickup until ExecuteItemEffect hands it to the phase manager. It is
	/// set even for items that are not kept in _haveItemList.
	/// </summary>
	private MGChrItemEffect _currentGetItem;
	public MGChrItemEffect CurrentGetItem{
		get{return _currentGetItem;}
	}

	// スキルなどで変化したパラメータの集計
	private MGSkillAffectedParam _itemAfParam;
	/// <summary>
	/// Shared by every unit: a small upward offset added to field positions and clone positions
	/// before the view is moved.
	/// </summary>
	public static UnityEngine.Vector3 charOffsetPos = new UnityEngine.Vector3(0.0f,0.08f,0.0f);

	// 新しくスキルの影響が変わったかどうか判定して変更されてたら集計しなおし
	public void UpDateAffectedParam() {
		// Only held items are re-aggregated here; skill entities go through updateChrParam
		// instead. The view is then refreshed so the shown HP and ATK include the new item
		// bonuses.
		this._itemAfParam.Update(this._haveItemList);
		this.updateRenderObjectParamater();
	}

	/// <summary>
	/// A null drop is ignored. EFFECT_TYPE 0 creates no item, but the aggregate is still rebuilt.
	/// An item whose IsContinuation is false becomes the current pickup without joining
	/// _haveItemList, so it never contributes to the _itemAfParam totals.
	/// </summary>
	public void AddChrItem(API_battle_getBattleInfo.FIELD_DROP_INFO effect)
	{
		if (effect == null)	return;
		if (effect.EFFECT_TYPE != 0) {
			this._currentGetItem = new MGChrItemEffect(effect);
			if (this._currentGetItem.IsContinuation) {
				this._haveItemList.Add(this._currentGetItem);
			}

		}
		UpDateAffectedParam();
    }

	/// <summary>
	/// Dead units skip the pickup and keep _currentGetItem. Otherwise the item request is queued
	/// before the pickup-timing skill request. The item may then flag itself for deletion, and the
	/// held list is pruned.
	/// </summary>
	public void ExecuteItemEffect() {
		if (IsDead) return;
		if(this._currentGetItem != null) {
			MGManager.PhaseManager.SetItemRequest(this,this._currentGetItem);
			MGManager.PhaseManager.SetSkillRequest (MGDef.SKILL.TIMING_CODE.STEP_ITEM_PICKUP, this, -1);
			this._currentGetItem.CheckDelete();
			this._currentGetItem = null;
			this.CheckDeleteItem();
		}
	}

	/// <summary>
	/// Collects first and removes afterwards, because removing from a List while a foreach walks it
	/// throws. The aggregate is only rebuilt when something was actually removed.
	/// </summary>
	public void CheckDeleteItem() {
		if (_haveItemList.Count <= 0 ) return;

		List<MGChrItemEffect> deleteItemList = new List<MGChrItemEffect>();
		foreach(MGChrItemEffect data in _haveItemList) if (data.IsDelete) deleteItemList.Add(data);
		foreach(MGChrItemEffect data in deleteItemList) _haveItemList.Remove(data);
		if (deleteItemList.Count > 0) UpDateAffectedParam();
	}

	public void ClearChrItem() {
		_haveItemList.Clear();
		UpDateAffectedParam();
	}

	/// <summary>
	/// Flags every held item whose EFFECT_TYPE equals any code in typeList, then prunes through
	/// CheckDeleteItem. An empty typeList flags nothing new.
	/// </summary>
	public void DeleteItem(List<MGDef.ITEM_TYPE> typeList)
	{
		if (_haveItemList.Count <= 0 ) return;
		foreach(MGChrItemEffect effect in _haveItemList)
		{
			foreach(MGDef.ITEM_TYPE type in typeList)
			{
				if ((int)type == effect.ItemData.EFFECT_TYPE)
				{
					effect.SetDeleteFlg();
				}
			}
		}
		CheckDeleteItem();
	}

	//--------------------------------------------------
	// ダメージ計算式
	// 属性除外によるお先倍率
	private static readonly Dictionary<int, int[]> elemConvData = new Dictionary<int, int[]>
	{
		{ 1, new int[]{ 2, 3 } },	//赤は青・黄に強い
		{ 3, new int[]{ 1, 2 } },	//青は赤・緑に強い
		{ 2, new int[]{ 3, 1 } },	//緑は赤・青に強い
	};
	
	// 相性補正値
	private static readonly Dictionary< MGDef.ATTRIBUTE_IMPACT, int > elemImpactData = new Dictionary<MGDef.ATTRIBUTE_IMPACT, int>
	{
		{ MGDef.ATTRIBUTE_IMPACT.STRONG, 1},	//強	ダメージ+1
		{ MGDef.ATTRIBUTE_IMPACT.NORMAL, 0},	//等	ダメージ変化なし
		{ MGDef.ATTRIBUTE_IMPACT.WEAK, -1},	//弱	ダメージ-1
	};
	/// <summary>
	/// Damage is attacker ATK plus the attribute correction plus plus, capped by the defender's
	/// damage-reduce limit and floored at 1. Example: attacker Type 1 against defender Type 2 is
	/// STRONG, giving +1. On an ATTRIBUTE_UP field with FIELD_TYPE_VALUE 2 that becomes +2; an
	/// attacker with CODE0045 makes it +4, and a defender with CODE0046 makes it +8. With ATK 10
	/// the result is 18, or 5 if the defender's DamageLimit is 5.
	/// </summary>
	public static int CalcuDamage(MGChrParam attacker, MGChrParam defender, int plus = 0 , bool isAICalcu = false)
	{
		// 自分はその属性を不利通し
		int ValueCorrection = elemImpactData[ CheckCompatibility(attacker, defender) ];

		// 属性上書きが働いてたら属性での倍率が倍増
		if (MGManager.BattleInfo.FieldEffect == MGDef.FIELD_EFFECT.ATTRIBUTE_UP) {
			ValueCorrection *= MGManager.BattleData.BattleInfo.fieldInfo.FIELD_TYPE_VALUE;
		}

		//自分は属性が不利スキル持ちか
		List<Skill.EntityBase> eff = attacker.GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0045_WEAK_ATTACK_UP);
		// Both doublings apply only to a positive correction, so a WEAK −1 (or its
		// field-multiplied value) is never doubled, and NORMAL 0 stays 0.
		if (eff.Count > 0 && ValueCorrection > 0) ValueCorrection *= 2;
		//相手は弱点属性持ちか
		eff = defender.GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0046_WEAK_DAMAGE_UP);
		if (eff.Count > 0 && ValueCorrection > 0) ValueCorrection *= 2;
			

		// 物理ダメージ計算
		int baseDamage = attacker.ATK + ValueCorrection + plus;
		
		// Only the first matching entity's limit is used, and the cap applies after the correction
		// and plus have been added.
		List<Skill.EntityBase> defendDmgEntity = defender.GetSelectEntity( MGDef.SKILL.SKILL_EFFECT_DIV.CODE0042_DAMAGE_REDUCE );
		if (defendDmgEntity.Count > 0) {
			int damageLimit = ((SkillCode0042.Entity)defendDmgEntity[0]).DamageLimit;
			if (baseDamage > damageLimit) 		baseDamage = damageLimit;
		}
		
		// Any result of zero or less still deals 1; for example, ATK 1 with a WEAK −1 correction
		// gives 1.
		if (baseDamage <= 0) {
			return 1;
		} else {
			return baseDamage;
		}
	}
	
	/// <summary>
	/// 属性相性判定
	/// </summary>
	public static MGDef.ATTRIBUTE_IMPACT CheckCompatibility( MGChrParam attacker, MGChrParam defender)
	{
		// The table maps the attacker's attribute to a pair: a defender with the first code gives
		// STRONG, one with the second gives WEAK, and any other gives NORMAL. By the table, Type 3
		// against Type 1 is STRONG and against Type 2 is WEAK. An attacker Type that is not a key
		// (only 1, 2 and 3 are) makes the indexer throw KeyNotFoundException.
		int[] elems = elemConvData[attacker.Type];	// 相手が弱い属性
		if (defender.Type == elems[0]) return MGDef.ATTRIBUTE_IMPACT.STRONG;
		if (defender.Type == elems[1]) return MGDef.ATTRIBUTE_IMPACT.WEAK;
		return MGDef.ATTRIBUTE_IMPACT.NORMAL;
	}

	//--------------------------------------------------
	// 基本情報
	//
	public int DeckID { get{return _deckOrder;} }
	public int PositionCode { get{return _positionCode;} }

	// バトル中に管理する現在のHP
	public int HpNow { get{ return _hpNow.get(); } }

	// 最大HP＝基本ステータス＋スキルなどで影響を受けたステータス
	public int HpMax { get{ return Mathf.Max( _totalHP.get()+_afParam.HPPlus.get()+_itemAfParam.HPPlus.get(), 1 ); } }
	/// <summary>
	/// Base attack plus skill and item bonuses, floored at 1; for example, base 10 with a −15
	/// debuff reports 1. HpMax and SPD combine their values the same way. These sums are what the
	/// view shows and what CalcuDamage uses.
	/// </summary>
	public int ATK { get{ return Mathf.Max( _totalAttack.get()+_afParam.AtkPlus.get()+_itemAfParam.AtkPlus.get(), 1 ); } }
	public int SPD { get{ int r = _totalSpeed.get(); if (_afParam != null) r += _afParam.SpdPlus.get()+_itemAfParam.SpdPlus.get(); return Mathf.Max( r, 1); } }
	/// <summary>
	/// These three give direct access to the stored base values without any bonus; writing here
	/// changes what the derived stat properties start from.
	/// </summary>
	public int TOTAL_ATTACK { get { return _totalAttack.get(); } set { _totalAttack.set(value); } }
	public int TOTAL_HP { get { return _totalHP.get(); } set { _totalHP.set(value); } }
	public int TOTAL_SPEED { get { return _totalSpeed.get(); } set { _totalSpeed.set(value); } }
	public int ChangePoint	{ get{ return _chargePoint.get(); } }

	private API_common.charaInfo _unitData = null;

	// 属性
	public int Type { get{return _unitData.ATTRIBUTE_CODE;} }

	// 主人公か
	public bool IsHero{ get{ return (_unitData.ITEM_DIV_CODE == (int)API_item_div.HERO) ? true : false; } }
	// 敵か
	private bool _isEnemy = false;
	public bool IsEnemy{ get{ return _isEnemy; } }
	/// <summary>
	/// The enemy flag is only ever set, never cleared. IsEnemy picks the side used for field
	/// positions, stage damage and mini-character status.
	/// </summary>
	public void SetEnemyFlg() {
		this._isEnemy = true;
	}

	// 合体状態
	public bool IsAwake { get { return (this._awakeStatus != MGDef.UNIT_AWAKE_STATE.NONE); } }
	// 死亡
	public bool IsDead{ get{ return (this._deadStatus != MGDef.UNIT_DEAD_STATE.NONE); } }
	// 死亡予約
	public bool IsDeadReservation{ get{ return (this._deadStatus != MGDef.UNIT_DEAD_STATE.NONE) && (this._deadStatus != MGDef.UNIT_DEAD_STATE.DEAD_COFIRM); } }

	// 乱数受けて討伐（捕獲）がサーバー演出上成功にするか否か
	private bool _canHuntFlg = false;
	public bool CanHuntFlg { get{ return _canHuntFlg; } }
	// 配置状態
	public MGDef.UNIT_ENTRY_STATE EntryState { get{ return this._entryStatus; } }
	// 合体状態
	public MGDef.UNIT_AWAKE_STATE AwakeState { get{ return this._awakeStatus; } }
	// 死亡状態
	public MGDef.UNIT_DEAD_STATE DeadState { get{ return this._deadStatus; } }
	// キャラアイコン取得用パス
	public string ChrImgPath { get{ return ( "I" + this._unitData.FILE_PATH + "_ICON"); } }

	//--------------------------------------------------
	// コンストラクタ
	private int _fieldNumber = -1;
	private int _deckOrder = 0;
	private int _positionCode = 0;
	private int _huntDifficulty	= 0;
	private int _level = 1;
	private bool _isBoss = false;
	private bool _isSkin = false;
	private bool _isSPColor = false;
	public bool _isNotHave	= false;
	public int FieldNumber{ get{ return this._fieldNumber; } }
	public bool IsBoss { get{ return _isBoss; } }
	private int _charaID = 0;
	public int CharaID { get{ return this._charaID; } }
	private bool _isCaptured = false;
	public bool isCaptured { get{ return _isCaptured; } }
	private string _effectFilePath = string.Empty;
	public string EffectFilePath { get{ return _effectFilePath; } }
	public bool IsSkin { get{ return this._isSkin; } }
	public bool IsSPColor { get{ return this._isSPColor; } }
	public int Level { get{ return this._level; } }
	public bool IsNotHave { get{ return this._isNotHave; } }
	// API_common.charaInfo データ
	public string ITEM_NAME { get{ return this._unitData.ITEM_NAME; } }
	public int ITEM_CODE { get{ return this._unitData.ITEM_CODE; } }
	public string FILE_PATH { get{ return this._unitData.FILE_PATH; } }
	public API_common.guardianInfo GUARDIAN_INFO { get{ return this._unitData.GUARDIAN_INFO; } }
	public int RARE_RANK { get{ return this._unitData.RARE_RANK; } }
	public string COST { get{ return this._unitData.COST.ToString(); } }
	public int UNIT_TYPE_1 { get{ return this._unitData.UNIT_TYPE_1; } }
	public int UNIT_TYPE_2 { get{ return this._unitData.UNIT_TYPE_2; } }
	public int UNIT_TYPE_3 { get{ return this._unitData.UNIT_TYPE_3; } }
	public string UNIT_TYPE_NAME_1 { get{ return this._unitData.UNIT_TYPE_NAME_1; } }
	public string UNIT_TYPE_NAME_2 { get{ return this._unitData.UNIT_TYPE_NAME_2; } }
	public string UNIT_TYPE_NAME_3 { get{ return this._unitData.UNIT_TYPE_NAME_3; } }
	public int AFFINITY_COST_1 { get{ return this._unitData.FINE_AFFINITY_COST_1; } }
	public int AFFINITY_COST_2 { get{ return this._unitData.AFFINITY_COST_1; } }

	public void SetEntryState(MGDef.UNIT_ENTRY_STATE entryState) {
		this._entryStatus = entryState;
	}

	public void SetEntryComplete() {
		this._entryStatus = MGDef.UNIT_ENTRY_STATE.ENTRIED;
	}

	public void SetFieldNumber(int num) {
		this._fieldNumber = num;
	}

	public void SetIsCapture() {
		this._isCaptured = true;
	}

	
	// バトル中に使用する現在HP
	private EncriptInt _hpNow = null;
	// バトル中に使用する最大HP
	private EncriptInt _hpMax = null;
	// スキル発動可能ポイントの数
	private EncriptInt _chargePoint = null;
	private EncriptInt _totalAttack = null;
	private EncriptInt _totalHP = null;
	private EncriptInt _totalSpeed = null;

	// 歴代の配置状態・死亡状態・HP・合体状態
	private MGDef.UNIT_ENTRY_STATE _entryStatus = MGDef.UNIT_ENTRY_STATE.NONE;
	private MGDef.UNIT_DEAD_STATE _deadStatus = MGDef.UNIT_DEAD_STATE.NONE;		// 真死亡状態
	private int _deadSkillRefCount = 0;		// 死亡予約後のスキルを処理できる参照数（0以下になると死亡 0でそういうスキル発動した後ではない）
	private MGDef.UNIT_AWAKE_STATE _awakeStatus = MGDef.UNIT_AWAKE_STATE.NONE;	// 合体状態

	//--------------------------------------------------
	// 能力修正
	//
	// スキルなどで変化したパラメータの集計
	private MGSkillAffectedParam _afParam;
	// スキルなどによって加わった効果
	private List<Skill.EntityBase> _skillEntityList;

	// 新しくスキルの影響が変わったかどうか判定して変更されてたら集計しなおし
	public void updateChrParam()
	{
		// Rebuilds the skill aggregate from every entity and recreates the view's skill effects.
		// It then adjusts HP for a changed maximum before refreshing buff icons and numbers. Every
		// entity add or remove method ends here, and scrChara3dView is used without a check, so
		// the 3D object must exist.
		this._afParam.Update(this._skillEntityList);
		this.scrChara3dView.CreateSkillEffect (this._afParam);

		this.UpdateHPMax();

		this.scrChara3dView.updateBuffDebuffEffect(this);
		this.updateRenderObjectParamater();
	}

	//--------------------------------------------------------------------------------
	// Chara.ダメージ処理
	// [in]prm :
	// [in]damage :
	// [in]weak :
	// [in]isOverall :
	// [in]isGuardianOrCrossFile :
	public static void ReceiveDamage(MGChrParam prm, int damage, MGDef.ATTRIBUTE_IMPACT weak = MGDef.ATTRIBUTE_IMPACT.NORMAL, bool isOverall = false, bool isGuardianOrCrossFile = false)
	{
		// Clearing the status errors that end on damage, and the damage voice (heroes only, see
		// PlayVoice), happen only for positive damage; a miss (−1) or 0 skips both.
		if (damage > 0) {
			prm.deleteTriggerStatusError(MGDef.SKILL.STATUSERROR_EFFECT.ERASE_DAMAGE);
			prm.PlayVoice(MGDef.CHARA_VOICE.DAMAGE);
		}
		// With the battle's no-damage flag set, DamageHp is not called, so neither HP nor the hit
		// motion changes. Field motion and mini-character status still play.
		if (!MGManager.BattleInfo.IsNoDamage) prm.DamageHp(damage, weak);
		MGDef.FIELD_MOTION fieldMotionMove = MGDef.FIELD_MOTION.IDLE;	// フィールド全体が動く挙動
		// Guardian or crossfire hits always set the large field motion. Otherwise only player-side
		// units move the field: STRONG gives DAMAGE, NORMAL gives DAMAGE_S, and WEAK leaves it
		// IDLE, which skips setMotion.
		if (isGuardianOrCrossFile) {
			fieldMotionMove = MGDef.FIELD_MOTION.DAMAGE_L;
		} else if (!prm.IsEnemy) {
			if (weak == MGDef.ATTRIBUTE_IMPACT.STRONG) {
				fieldMotionMove = MGDef.FIELD_MOTION.DAMAGE;
			} else if (weak == MGDef.ATTRIBUTE_IMPACT.NORMAL) {
				fieldMotionMove = MGDef.FIELD_MOTION.DAMAGE_S;
			}
		}
		if (fieldMotionMove != MGDef.FIELD_MOTION.IDLE) {
			MGManager.StageInfo.setMotion(fieldMotionMove);
		}

		// The stage damage counter advances only for guardian or crossfire hits, and only while
		// isDamageMax reports room left for this field slot and side.
		if ( isGuardianOrCrossFile ) {
			if (!MGManager.StageInfo.isDamageMax(prm.FieldNumber, prm.IsEnemy)) {
				MGManager.StageInfo.setDamage(prm.FieldNumber, prm.IsEnemy, isOverall);
			}
		}

		MGManager.MiniChara.setStatus(prm.IsEnemy,MGMiniCharaManager.STATUS.DAMAGE);
	}
	
	/// <summary>
	/// The hit motion plays before the damage check, so −1 still shows the miss effect and 0 shows
	/// nothing. HP is clamped at 0; for example, 5 HP taking 8 becomes 0. Reaching 0 from NONE only
	/// reserves death, and CleanUpDeadStatus confirms it later.
	/// </summary>
	public void DamageHp(int damage, MGDef.ATTRIBUTE_IMPACT weak = MGDef.ATTRIBUTE_IMPACT.NORMAL)
	{
		this.setReceiveMotion(damage,weak);
		if (damage <= 0) return;

		this._hpNow.set( Mathf.Max(this._hpNow.get() - damage, 0) );
		if (_hpNow.get() == 0 && (this._deadStatus == MGDef.UNIT_DEAD_STATE.NONE)) {
			this._deadStatus = MGDef.UNIT_DEAD_STATE.DEAD_RESERVE;
		}

		this.updateRenderObjectParamater();
	}

	//--------------------------------------------------------------------------------
	// Chara.回復処理
	// [in]value :
	public void RecoveryHp(int value)
	{
		// The recovery popup is placed at the unit's UI position before HP changes. It therefore
		// shows the requested value even when the clamp to _hpMax heals less.
		GameObject _recoveryObj = WeldaNex.SACustomBehaviour.CreateWork(MGManager.PrefabManager.get<GameObject > ("RES_ID_UIOBJECTMAINGAME_RECOVERYDISP"), null, this.getNguiScreenPosition());
		MGObject_RecoveryDisp _recoveryDispObj = _recoveryObj.gameObject.GetComponent<MGObject_RecoveryDisp> ();
		_recoveryDispObj.SetParam (value);
		this._hpNow.set( Mathf.Min(this._hpNow.get() + value, this._hpMax.get()) );
		this.updateRenderObjectParamater();
	}

	//--------------------------------------------------------------------------------
	// Chara.最大HPに合わせてHPを調節
	//
	private void UpdateHPMax()
	{
		// def is the change in maximum. A rise heals by the rise; for example, max 100 to 120 with
		// 50 HP gives 70. A fall or no change only clamps current HP to HpMax. _hpMax is written
		// before RecoveryHp runs, so that method's clamp uses the new maximum.
		int def = (this._unitData.TOTAL_HP + this._afParam.HPPlus.get() - this._hpMax.get());
		this._hpMax.set(this._unitData.TOTAL_HP + this._afParam.HPPlus.get());

		if ( def > 0 )	{
			this.RecoveryHp(def);
		} else  {
			this._hpNow.set( Mathf.Min(this._hpNow.get()  , this.HpMax) );
			this.updateRenderObjectParamater();
		}
	}

	//--------------------------------------------------------------------------------
	// Chara.スキル充足ポイント増加
	// [in]value :
	public void AddChagePoint(int value)
	{
		// Returns without adding or playing effects once the count has reached GetMaxChargeCount.
		// A unit without a charge skill has a maximum of 0, so it never gains points.
		if (this._chargePoint.get() >= this.GetMaxChargeCount()) return;

		this._chargePoint.add(value);
		
		this.scrChara3dView.setSkillEnableCount(this._chargePoint.get());
		
		this.playEffect("RES_ID_EF2006", null);
		MGManager.PlaySound("RES_ID_SE_UI_VALUEADD");
	}

	//--------------------------------------------------------------------------------
	// Chara.スキル充足ポイント現象
	//
	public void DecrementChagePoint(int value)
	{
		// Merged units and units at zero charge lose nothing and show no effect.
		if (this.IsAwake) return;
		if (this._chargePoint.get() == 0) return;

		this._chargePoint.add(-value);
		
		this.scrChara3dView.setSkillEnableCount(this._chargePoint.get());
		
		this.playEffect("RES_ID_EF2002", null);
		MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_ABILITYDOWN");
	}

	//--------------------------------------------------------------------------------
	// Chara.スキルで倒された
	//
	public void SetDirectDead()
	{
		// Only a unit that is not already dying switches to DEAD_DIRECT. Its skill effects are
		// removed at once, and CleanUpDeadStatus later confirms the death without the death
		// motion, voice or log.
		if (this._deadStatus == MGDef.UNIT_DEAD_STATE.NONE) {
			this._deadStatus = MGDef.UNIT_DEAD_STATE.DEAD_DIRECT;
			this.deleteSkillEffect();
		}
	}

	//--------------------------------------------------------------------------------
	// Chara.死亡確定処理
	public void CleanUpDeadStatus()
	{
		// 死亡予約済みで反撃も修復も保留できなくなった時
		if ( ((this._deadStatus == MGDef.UNIT_DEAD_STATE.DEAD_SKILL_ENTRIED) && (this._deadSkillRefCount == 0))
		  || (this._deadStatus == MGDef.UNIT_DEAD_STATE.DEAD_RESERVE) ) 
		{
			// Confirms death for a plain reservation, or for a skill-entered one once every
			// DeadSkillRefCountUp has been matched by a Down. This block runs once per death,
			// since DEAD_COFIRM meets neither condition again.
			this._deadStatus = MGDef.UNIT_DEAD_STATE.DEAD_COFIRM;
			this.deleteSkillEffect();
			if (this.IsHero) {
				this.setMotionStatus(MGDef.CHARA3D_MOTION.HERO_DEAD);
			} else {
				this.setMotionStatus(MGDef.CHARA3D_MOTION.DEAD);
			}
			MGManager.BattleInfo.AddCurrentTurnList(this);
			this.PlayVoice(MGDef.CHARA_VOICE.DEATH);
			MGManager.LogManager.AddBattleLog(this, null, "離脱", MGBattleLogManager.LOG_TYPE.DEAD);
			// In PvP an enemy death grants a kill mastery point. A second point is granted when
			// the alive-only speed list, reduced to non-enemy heroes, still holds at least one
			// unit.
			if (this.IsEnemy && MGManager.BattleData.BTType == Competition_Data.BattleType.PvP) {
				MGManager.MasteryManager.AddMasteryPoint(MGDef.MASTERY_DIV.KILL, Competition_Data.BattleType.PvP, 0);
				List<MGChrParam> curList = MGManager.BattleInfo.GetBattleSpeedListCloneAliveOnly;
				curList.RemoveAll(a=>!a.IsHero || a.IsEnemy);
				if (curList.Count > 0) {
					MGManager.MasteryManager.AddMasteryPoint(MGDef.MASTERY_DIV.FIELD_HERO_KILL, Competition_Data.BattleType.PvP, 0);
				}
			}
		}
		
		// 死亡直接処理
		if (this._deadStatus == MGDef.UNIT_DEAD_STATE.DEAD_DIRECT) {
			// A direct death is confirmed silently. The check sees the state left by the block
			// above, so a reserved death already confirmed there is not touched again.
			this._deadStatus = MGDef.UNIT_DEAD_STATE.DEAD_COFIRM;
			this.deleteSkillEffect();
		}
	}

	//--------------------------------------------------------------------------------
	// Chara.死亡予約後のスキルを処理中予約
	public void DeadSkillRefCountUp()
	{
		// Each skill that must still run after the reservation increments this count, and the
		// matching Down decrements it. CleanUpDeadStatus confirms a skill-entered death only when
		// the count is back at 0.
		this._deadSkillRefCount++;
	}
	
	//--------------------------------------------------------------------------------
	// Chara.死亡予約後のスキルを処理済み宣言
	public void DeadSkillRefCountDown()
	{
		this._deadSkillRefCount--;
	}

	//--------------------------------------------------------------------------------
	// Chara.スキルによるデッド予約済みをチェックして、記録する
	public void DeadReservedEntryedCheck()
	{
		// Moves a plain reservation to DEAD_SKILL_ENTRIED so that death waits for the reference
		// count; any other state is left as is.
		if (this._deadStatus == MGDef.UNIT_DEAD_STATE.DEAD_RESERVE) {
			this._deadStatus = MGDef.UNIT_DEAD_STATE.DEAD_SKILL_ENTRIED;
		}
	}

	//--------------------------------------------------------------------------------
	// Chara.フィールド配置の確定処理
	public void CleanUpEntryStatus()
	{
		// Units never placed (NONE) are skipped, including their death cleanup. Any other entry
		// state becomes ENTRIED, and then death states are settled.
		if ( this._entryStatus != MGDef.UNIT_ENTRY_STATE.NONE ) {
			this._entryStatus = MGDef.UNIT_ENTRY_STATE.ENTRIED;
			this.CleanUpDeadStatus();
		}
	}

	//--------------------------------------------------------------------------------
	// Chara.合体を確定させる(フィールドに配置されているキャラではないので実行直後の合体は出来ない)
	public void CleanUpAwakeStatus()
	{
		// Advances RESERVED to SKILL_ENTRIED; NONE or an already entered state is left unchanged.
		if ( this._awakeStatus == MGDef.UNIT_AWAKE_STATE.RESERVED ) {
			this._awakeStatus = MGDef.UNIT_AWAKE_STATE.SKILL_ENTRIED;
		}
	}

	//--------------------------------------------------------------------------------
	// Chara.合体状態へ移行
	//
	public void ChangeAwakeUnit()
	{
		// Merging is only reserved here, and only from NONE. The icon frame is redrawn in its
		// awake form on every call, even when the unit is already merged.
		if ( this._awakeStatus == MGDef.UNIT_AWAKE_STATE.NONE ) {
			this._awakeStatus = MGDef.UNIT_AWAKE_STATE.RESERVED;
		}
		this.scrChara3dView.setIconFrameType( this.IsHero , _unitData.RARE_RANK , true , _level);	// 星で討伐位置とキャラクターアイコンを分ける為の星数情報をインジケータ表示の段階から変更
	}

	//--------------------------------------------------------------------------------
	// Chara.合体チェック
	//
	public bool GetCheckAwake()
	{
		// A merge is possible only for an unmerged unit that has a charge skill and holds at least
		// its maximum charge; for example, a max of 3 needs 3 or more points.
		if ( this._awakeStatus != MGDef.UNIT_AWAKE_STATE.NONE ) return false;
		if ( this.GetMaxChargeCount() <= 0 ) return false;
		if ( this._chargePoint.get() < this.GetMaxChargeCount() ) return false;

		return true;
	}

	//==================================================
	// ここから下は3Dデータ関係

	// 3D ObjectのGameObject(ckysChara3dObj)
	private GameObject chara3dObj;
	// 3D ObjectのスクリプトComponent(ckysChara3dScr)
	private MGObject_Char3dView scrChara3dView;

	/// <summary>
	/// Builds the 3D object, routes animator triggers to MotionCallback, hides the object and
	/// pushes current stats to the view. Call it before any method that uses scrChara3dView without
	/// a null check.
	/// </summary>
	public static GameObject CreateCharacterWork(MGChrParam prm, Vector3 pos, Transform rootTrs)
	{
		prm.create3dObj();
		prm.scrChara3dView.AnimatorHelper.setTriggerCallback(new MGAction_AnimationHelper.MotionCallback(prm.MotionCallback));
		prm.setActive(false);
		prm.updateRenderObjectParamater();
		return null;
	}

	public static void DestroyCharacterWork(MGChrParam prm)
	{
		prm.destroy3dObj();
	}

	/// <summary>
	/// The object is parented under Obj3dRoot, and its view receives this unit through dataSetup.
	/// If creation returns null, scrChara3dView stays null.
	/// </summary>
	private void create3dObj()
	{
		// charaView
		chara3dObj = WeldaNex.SACustomBehaviour.CreateWork(MGManager.PrefabManager.get<GameObject>("RES_ID_MGOBJECT_3DUNIT"), null, new Vector3(0,0,0));
		if (chara3dObj != null)
		{
			chara3dObj.transform.parent = MGManager.Obj3dRoot.transform;
			this.scrChara3dView = chara3dObj.GetComponent<MGObject_Char3dView>();
			this.scrChara3dView.dataSetup(this);
		}
	}

	private void destroy3dObj () {
		if ( chara3dObj != null ) {
			UnityEngine.Object.Destroy(chara3dObj);
			chara3dObj = null;
		}
	}

	/// <summary>
	/// Places the view at this unit's field slot on its own side, raised by charOffsetPos.
	/// </summary>
	public void updateRenderObjectPosition () {
		Vector3 pos = MGManager.StageInfo.GetFieldPos3D( FieldNumber, IsEnemy);
		pos += charOffsetPos;
		this.scrChara3dView.MovePosition(pos, IsEnemy);
	}

	public void setCloneStart(bool isMain = true)
	{
		scrChara3dView.setCloneStart(isMain);
	}
	
	public void setCloneClose()
	{
		scrChara3dView.setCloneClose();
	}
	
	public bool isCloneAlive()
	{
		return scrChara3dView.isCloneAlive();
	}
	
	public void setClonePosition(Vector3 pos, bool isAnimation = false)
	{
		pos += charOffsetPos;
		scrChara3dView.setClonePos(pos, isAnimation);
	}

	public void setActive(bool isActive)
	{
		chara3dObj.SetActive(isActive);
	}

	/// <summary>
	/// With no view created yet, the unit counts as standby.
	/// </summary>
	public bool IsStandby() {
		if (scrChara3dView != null) {
			return scrChara3dView.IsStandby;
		} else {
			return true;
		}
	}

	public void playEffect(string resId,  MGEffectManager.effectCreateCallback callback = null)
	{
		MGManager.EffectManager.PlayEffect(chara3dObj.transform.position, resId, MGManager.Obj3dRoot, callback ,false);
	}
	
	private void setReceiveMotion(int damage, MGDef.ATTRIBUTE_IMPACT weak = MGDef.ATTRIBUTE_IMPACT.NORMAL)
	{
		// −1 plays the miss effect and 0 plays nothing. Any other value plays the shield effect
		// when a shield entity is active, plus the damage motion chosen by weak.
		switch(damage)
		{
		case -1:		// MISS
			playEffect("RES_ID_EF3003", null);
			break;
		case 0:     // 完全無効 or ガードモーション
			break;
		default:
			if (isShieldNow())
			{
				playEffect("RES_ID_EF2011", null);
			}
			switch(weak)
			{
			case MGDef.ATTRIBUTE_IMPACT.NORMAL:
				setMotionStatus(MGDef.CHARA3D_MOTION.DAMAGE);
				break;
			case MGDef.ATTRIBUTE_IMPACT.WEAK:
				setMotionStatus(MGDef.CHARA3D_MOTION.BAD_DAMAGE);
				break;
			case MGDef.ATTRIBUTE_IMPACT.STRONG:
				setMotionStatus(MGDef.CHARA3D_MOTION.GOOD_DAMAGE);
				break;
			}
			break;
		}
	}

	// ActionBaseをContainerに登録する時、SetTriggerCallbackの代わり
	private MGAction_AnimationHelper.MotionCallback callBack = null;
	/// <summary>
	/// The animator is bound once to MotionCallback in CreateCharacterWork. Swapping or clearing
	/// this field changes who receives triggers without rebinding; while it is null, triggers are
	/// dropped.
	/// </summary>
	public void setAnimationTriggerCallback(MGAction_AnimationHelper.MotionCallback callback)
	{
		this.callBack = callback;
	}
	public void deactivateAnimationTriggerCallback()
	{
		this.callBack = null;
	}

	public void setMotionStatus(MGDef.CHARA3D_MOTION chrStatus)
	{
		scrChara3dView.setMotion(chrStatus);
	}

	public void resetMotionStatus()
	{
		this.setMotionStatus(MGDef.CHARA3D_MOTION.IDLE);
	}

	public void deleteSkillEffect()
	{
		if ( this.scrChara3dView != null ) scrChara3dView.DeleteSkillEffect();
	}

	public Vector3 getPosition()
	{
		if (null == scrChara3dView)
		{
			return new Vector3(0,0,0);
		}
		
		return scrChara3dView.transform.position;
	}

	/// <summary>
	/// Maps the view's screen pixel position to UI coordinates centred on 0, looking up the UI root
	/// by name on each call. When manualHeight is 1136, width is derived from the screen aspect;
	/// otherwise the root's manual size is used. Example: on a 1920×1080 screen, width is
	/// 1136*1920/1080 = 2019 by integer division, and a point at (1440, 540) maps to (0.25*2019, 0)
	/// = (504.75, 0).
	/// </summary>
	public Vector3 getNguiScreenPosition() {
		Vector3 screenPos = scrChara3dView.ScreenPos;

		UIRoot uiRoot = GameObject.Find("WeldaNexUIRoot_UI").GetComponent<UIRoot>();
		int width = 0;
		int height = 0;
		if ( uiRoot.manualHeight == 1136 ) {
			height = uiRoot.manualHeight;
			width = height * Screen.width / Screen.height;
		} else {
			width = uiRoot.manualWidth;
			height = uiRoot.manualHeight;
		}
		
		Vector3 pos = new Vector3 (screenPos.x/Screen.width, screenPos.y/Screen.height,0);
		Vector3 resultPos = new Vector3 (
			(pos.x - 0.5f) * width,
			(pos.y - 0.5f) * height, 0
			);
		return resultPos;
	}

	//--------------------------------------------------
	// フィールドAIアイコン表示切り替え
	public void switchInputIcon(bool flg)
	{
		this.scrChara3dView.SwitchInputIcon(flg);
	}

	public void setSkillCountIcon(int count)
	{
		this.scrChara3dView.setSkillEnableCount(count);
	}

	//--------------------------------------------------
	// チャージ状態でスキル発動間近だと魔法陣タイプの演出を再生
	public void setActiveChargeSkillEffect(bool active)
	{
		scrChara3dView.setActiveChargeSkillEffect(active);
	}

	//--------------------------------------------------
	// death演出 スキルアイコンを消す。
	public void deleteSkillIconOld(MGObject_SkillIcon icon)
	{
	}

	public void deleteSkillIcon(MGObject_3dSkillIcon icon)
	{
		this.scrChara3dView.DeleteSkillIcon(icon);
	}

	/// <summary>
	/// Does nothing until the view exists. Otherwise it resends base data, current HP, and ATK
	/// including bonuses.
	/// </summary>
	public void updateRenderObjectParamater ()
	{
		if (this.scrChara3dView != null) {
			this.scrChara3dView.baseParamSetup (this);
			this.scrChara3dView.setHp (this.HpNow);
			this.scrChara3dView.setAtk (this.ATK);
		}
	}

	private void MotionCallback (MGAction_AnimationHelper.TRIGGER trg)
	{
		if (this.callBack != null) {
			this.callBack(trg);
		}
	}
	//---------------------------------
	// GUI表示
	public void CreateDamageText(int damage , MGDef.ATTRIBUTE_IMPACT weak = MGDef.ATTRIBUTE_IMPACT.NORMAL,bool isMulti=false)
	{
		this.scrChara3dView.CreateDamageText(this, damage, weak, isMulti);
	}

	public void CreateText(string text, MGObject_TextBase.TEXT_COLOR color = MGObject_TextBase.TEXT_COLOR.RED)
	{
		this.scrChara3dView.CreateText(this,text, color);
	}

	// シールド感知
	public bool isShieldNow()
	{
		List<Skill.EntityBase> eff = GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0040_SET_SHIELD);
		if (eff.Count > 0) return true;
		return false;
	}

	public bool isReflectionNow()
	{
		List<Skill.EntityBase> eff = GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0043_DAMAGE_REFLECTION);
		if (eff.Count > 0) return true;
		return false;
	}

	/// <summary>
	/// Sums getDeffenceCount over every active shield entity; for example, two shields with 2 and 1
	/// give 3. Returns 0 when there is none.
	/// </summary>
	public int getShieldNumber()
	{
		List<Skill.EntityBase> eff = GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0040_SET_SHIELD);
		if (eff.Count == 0) return 0;
		int num = 0;
		foreach(Skill.EntityBase ef in eff)
		{
			num += ((SkillCode0040.Entity)ef).getDeffenceCount();
		}
		return num;
	}

	//---------------------------------
	// サンリア{捕獲演出
	public void SetCaptureCrystal(bool isSuccess , API_battle_getBattleInfo.captureItemInfo item  ) {
		this.scrChara3dView.SetCaptureCrystal(isSuccess, item);
	}

	//------------------------
	// 捕獲率のUI
	public void CreateHuntRaitoText(int itemValue, int skillRaito=0, MGObject_TextBase.TEXT_COLOR color = MGObject_TextBase.TEXT_COLOR.RED) {
		// Draws nothing for uncapturable units. The ratio is truncated to a whole percent, so
		// 11.12 shows 11.
		if ( this._canHuntFlg ) {
			float fraito = this.getHuntRatio(itemValue, skillRaito);
			scrChara3dView.CreateHuntRaitoText(this, (int)fraito, color);
		}
	}

	/// <summary>
	/// Returns a percentage with two decimals: an HP factor 1 − 0.1·(HpNow−1), times 1/k², plus
	/// lastAdd, clamped to 0–100. Here k = max(1, difficulty/10 − (item/10 + skill/10 − 1)), using
	/// integer division. Example: HP 1, difficulty 50, item 30 gives k = max(1, 5 − 2) = 3; 1/9 ×
	/// 10000 = 1111.1, ceiling 1112, result 11.12.
	/// </summary>
	public float getHuntRatio(int itemValue, int skillRatio=0)
	{
		float lastAdd = 0;
		// lastAdd is 1% per point by which item plus skill exceed the difficulty. For example, 60
		// against 50 adds 0.1, k becomes 1, and 11000 clamps to 10000, giving 100.
		if ( (itemValue + skillRatio) > _huntDifficulty ) {
			lastAdd = (itemValue + skillRatio - _huntDifficulty) * 0.01f;
		}
		
		// From 11 HP upward the HP term is no longer positive, so without lastAdd the result
		// clamps to 0.
		return Mathf.Floor( Mathf.Max( 0	// 0%以下はなし
		                              , Mathf.Min(10000	// 100%以上はなし
		                                          , Mathf.Ceil ( ( ( 1f - (0.1f*(this.HpNow-1)) )
		                                                         * (1f / Mathf.Pow(Mathf.Max(1,(_huntDifficulty/10) - ((itemValue/10) + (skillRatio/10) - 1)),2))
		                                                         + lastAdd) * 10000 )
		                                          )
		                              ) ) / 100;	
	}

	public void DeleteHuntRaitoText() {
		scrChara3dView.CreateHuntRaitoText();
	}

	public void CreateCanNotCaptureEffect() {
		if ( !_canHuntFlg ) {
			scrChara3dView.CreateCanNotCaptureEffect();
		}
	}

	public void DeleteCanNotCaptureEffect() {
		if ( !_canHuntFlg ) {
			scrChara3dView.DeleteCanNotCaptureEffect();
		}
	}

	public void CreateSPColorEffect() {
		this.scrChara3dView.CreateSPColorEffect();
	}

	/// <summary>
	/// Yields nothing for player-side units. For enemies it waits on the view's entry effect
	/// coroutine, passing the boss and special-colour flags.
	/// </summary>
	public IEnumerator EnemyEntryEffect() {
		if (_isEnemy) {
			yield return this.scrChara3dView.StartCoroutine( this.scrChara3dView.EntryEffect(this, _isBoss, _isSPColor) );
		}
	}

	//------------------------
	// ボイスアクション
	public void PlayVoice( MGDef.CHARA_VOICE voice) {
		// Non-hero units are silent, and voice kinds not listed play nothing. Clip names are built
		// from FILE_PATH plus a fixed suffix per voice; ATTACK and DAMAGE choose between two clips
		// by whether the random number is above 0.
		if (! IsHero ) return;
		int rand = 0;
		switch ( voice ) {
		case MGDef.CHARA_VOICE.ENTRY:
			MGManager.PlaySound("RES_ID_SE_VOICE_I" + this._unitData.FILE_PATH + "_01");
			break;
		case MGDef.CHARA_VOICE.ATTACK:
			rand = MGManager.StandaloneRandom.GetRangeNumber(0,2);
			if ( rand > 0 ) {
				MGManager.PlaySound("RES_ID_SE_VOICE_I" + this._unitData.FILE_PATH + "_02");
			} else {
				MGManager.PlaySound("RES_ID_SE_VOICE_I" + this._unitData.FILE_PATH + "_03");
			}
			break;
		case MGDef.CHARA_VOICE.DAMAGE:
			rand = MGManager.StandaloneRandom.GetRangeNumber(0,2);
			if ( rand > 0 ) {
				MGManager.PlaySound("RES_ID_SE_VOICE_I" + this._unitData.FILE_PATH + "_04");
			} else {
				MGManager.PlaySound("RES_ID_SE_VOICE_I" + this._unitData.FILE_PATH + "_05");
			}
			break;
		case MGDef.CHARA_VOICE.DEATH:
			MGManager.PlaySound("RES_ID_SE_VOICE_I" + this._unitData.FILE_PATH + "_06");
			break;
		case MGDef.CHARA_VOICE.AWAKE:
			MGManager.PlaySound("RES_ID_SE_VOICE_I" + this._unitData.FILE_PATH + "_07");
			break;
		case MGDef.CHARA_VOICE.CROSSFIRE:
			MGManager.PlaySound("RES_ID_SE_VOICE_I" + this._unitData.FILE_PATH + "_08");
			break;
		}
	}

	//--------------------------------------------------
	// スキル&効果関係
	public List<Skill.ParsedSkillMasterBase> SkillMaster
	{ get{return this._skillMasterList; } }

	public List<Skill.EntityBase> SkillEntities
	{ get{ return this._skillEntityList; } }

	// スキルマスタ
	private List<Skill.ParsedSkillMasterBase> _skillMasterList;
	
	// 通常攻撃追加
	private void InitSkill(List<API_common.skillInfo> skillList) {
		// Builds the normal attack from fixed codes and appends it after the server skills. Every
		// entry is then parsed in list order into _skillMasterList, so GetSelectSkill and
		// GetMaxChargeCount see the server skills before the normal attack.
		API_common.skillInfo normalInfo = new API_common.skillInfo();
		normalInfo.SKILL_GROUP_CODE = 0;
		normalInfo.SKILL_NAME = "通常攻撃";
		normalInfo.SKILL_DETAIL = "正面の敵にダメージを与える";
		normalInfo.SKILL_DIV = 0;
		normalInfo.CHARGE_COUNT = 0;
		normalInfo.START_TIMING_DIV = 0;
		normalInfo.START_COUNT = 0;
		normalInfo.START_TARGET_INFO = null;
		
		API_common.skillEffectInfo normalEffInfo = new API_common.skillEffectInfo();
		normalEffInfo.SKILL_EFFECT_CODE = 0;
		normalEffInfo.SKILL_EFFECT_DIV = 10;
		normalEffInfo.END_TIMING_DIV = 0;
		normalEffInfo.ADD_DAMAGE = 0;
		normalEffInfo.DAMAGE_RATIO = 100;
		normalEffInfo.HIT_COUNT = 1;
		normalEffInfo.PARAM_1 = 0;
		normalEffInfo.PARAM_2 = 0;
		normalEffInfo.PARAM_3 = 0;
		normalEffInfo.PARAM_4 = 0;
		normalEffInfo.PARAM_5 = 0;
		normalEffInfo.SKILL_TARGET_INFO = new API_common.skillTargetInfo();
		
		normalEffInfo.SKILL_TARGET_INFO.SKILL_TARGET_CODE = 0;
		normalEffInfo.SKILL_TARGET_INFO.TARGET_DIV = 20;
		normalEffInfo.SKILL_TARGET_INFO.TARGET_COUNT = 0;
		normalEffInfo.SKILL_TARGET_INFO.TARGET_AREA_DIV = 1;
		normalEffInfo.SKILL_TARGET_INFO.SORT_DIV = 0;
		normalEffInfo.SKILL_TARGET_INFO.UNIT_TYPE_GROUP_INFO = null;
		normalEffInfo.SKILL_TARGET_INFO.EXTENTION_VALUE = 0;

		normalInfo.SKILL_EFFECT_INFO.Add(normalEffInfo);
		skillList.Add(normalInfo);
		
		// もらったスキル情報をスキルマスタに加える
		foreach (API_common.skillInfo _skillInfo in skillList)
		{
			this._skillMasterList.Add(new Skill.ParsedSkillMasterBase(this, _skillInfo));
		}
	}

	/// <summary>
	/// The entity is added without a duplicate check, and the whole aggregate is rebuilt.
	/// </summary>
	public void AddEntityCrone(Skill.EntityBase entity) {
		this._skillEntityList.Add(entity);
		this.updateChrParam();
	}

	/// <summary>
	/// Status errors are kept one per kind, and a NONE kind is ignored. If one of the same kind is
	/// held, the new entity replaces the first held one only when CheckChangeEntity agrees;
	/// otherwise the old one stays. updateChrParam runs in every case except NONE.
	/// </summary>
	public void AddStatusErrorClone(Skill.EntityBase entity) {
		
		if ((entity as StatusError.EntityBase).StatusErrorDiv == MGDef.SKILL.STATUSERROR_CODE.NONE) return;
		List<Skill.EntityBase> list = getHaveStatusError((entity as StatusError.EntityBase).StatusErrorDiv);
		if (list.Count > 0) {
			if (list[0].CheckChangeEntity(entity)) {
				this._skillEntityList.Remove(list[0]);
				this._skillEntityList.Add(entity);
			}
		} else {
			this._skillEntityList.Add(entity);
		}
		this.updateChrParam();
	}

	/// <summary>
	/// Drops every entity flagged isEntityRemove; until this runs, GetSelectEntity already skips
	/// them.
	/// </summary>
	public void RemoveSkillEntity() {
		_skillEntityList.RemoveAll(a=>a.isEntityRemove);
		this.updateChrParam();
	}

	public List<Skill.ParsedSkillMasterBase> GetSelectSkill(MGDef.SKILL.SKILL_DIV div)
	{
		// Filters a copy, so callers can change the result without touching _skillMasterList.
		// Skills keep master order.
		List<Skill.ParsedSkillMasterBase> adoptList = new List<Skill.ParsedSkillMasterBase>( _skillMasterList);
		adoptList.RemoveAll(a=>a.Div != div);
		return adoptList;
	}


	/// <summary>
	/// Returns a new list of the active entities of one effect kind, in insertion order; flagged
	/// entities are skipped.
	/// </summary>
	public List<Skill.EntityBase> GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV effectDiv)
	{
		List<Skill.EntityBase> effList = new List<Skill.EntityBase>();
		foreach(Skill.EntityBase entity in this.SkillEntities)
		{
			if (entity.SkillEffectDiv != effectDiv) continue;
			if (entity.isEntityRemove) continue;
			effList.Add(entity);
		}
		return effList;
	}

	/// <summary>
	/// Builds a new list without that kind, also dropping flagged entries of it, and swaps it in. A
	/// list obtained earlier from SkillEntities keeps the old entries.
	/// </summary>
	public void DeleteSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV effectDiv)
	{
		List<Skill.EntityBase> effList = new List<Skill.EntityBase>();
		foreach(Skill.EntityBase entity in this._skillEntityList)
		{
			if (entity.SkillEffectDiv != effectDiv) effList.Add(entity);
		}
		this._skillEntityList = effList;
		this.updateChrParam();
	}

	/// <summary>
	/// Uses the first charge skill in master order. Returns 0 when the unit has none, which also
	/// blocks merging and charge gain.
	/// </summary>
	public int GetMaxChargeCount()
	{
		int chargeCount  = 0;
		
		if (this.GetSelectSkill(MGDef.SKILL.SKILL_DIV.CHARGE).Count > 0) {
			chargeCount = this.GetSelectSkill(MGDef.SKILL.SKILL_DIV.CHARGE)[0].MaxChargeCount;
		}
		return chargeCount;
	}

	public int getChangeAtkCount() {
		return _afParam.ChangeAtkCount.get();
	}

	/// <summary>
	/// Modifies and returns the same filter, and only when the aggregate holds a target override.
	/// </summary>
	public Skill.TargetFilter skillTargetCorrection(Skill.TargetFilter filter)
	{
		if ( this._afParam.CHANGE_TARGET_FILTER != null ) {
			filter.setTargetDIV(_afParam.CHANGE_TARGET_FILTER);
		}
		return filter;
	}
	
	/// <summary>
	/// Returns false as soon as any active status error forbids the action, and true when none does
	/// or none is held. Effects not in the switch never block.
	/// </summary>
	public bool checkStatusErrorEffect(MGDef.SKILL.STATUSERROR_EFFECT effect)
	{
		List<Skill.EntityBase> statusList = GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0060_ADD_CONDITIONERROR);
		foreach(StatusError.EntityBase status in statusList)
		{
			switch(effect)
			{
			case MGDef.SKILL.STATUSERROR_EFFECT.ATTACK:
				if (!status.IsAttackEnable) return false;
				break;
			case MGDef.SKILL.STATUSERROR_EFFECT.CROSSFIRE:
				if (!status.IsCrossFireEnable) return false;
				break;
			case MGDef.SKILL.STATUSERROR_EFFECT.SUFFER_DAMAGE:
				if (!status.IsSufferDamageEnable) return false;
				break;
			case MGDef.SKILL.STATUSERROR_EFFECT.SUFFER_GUARDIAN:
				if (!status.IsSufferGuardianEnable) return false;
				break;
			case MGDef.SKILL.STATUSERROR_EFFECT.SUFFER_CROSSFIRE:
				if (!status.IsSufferCrossFireEnable) return false;
				break;
			case MGDef.SKILL.STATUSERROR_EFFECT.MOVE:
				if (!status.IsMoveEnable) return false;
				break;
			case MGDef.SKILL.STATUSERROR_EFFECT.FORCED_MOVE:
				if (!status.IsFixMoveEnable) return false;
				break;
			case MGDef.SKILL.STATUSERROR_EFFECT.EXCHANGE_MOVE:
				if (!status.IsExchangeMove) return false;
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// Removes the status errors flagged to end on damage or on move. Matches are collected first
	/// so the entity list is not changed while it is being scanned. The aggregate is rebuilt even
	/// when nothing was removed.
	/// </summary>
	public void deleteTriggerStatusError(MGDef.SKILL.STATUSERROR_EFFECT effect)
	{
		List<Skill.EntityBase> statusList = GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0060_ADD_CONDITIONERROR);
		List<Skill.EntityBase> deleteList = new List<Skill.EntityBase>();
		foreach(StatusError.EntityBase status in statusList)
		{
			switch(effect)
			{
			case MGDef.SKILL.STATUSERROR_EFFECT.ERASE_DAMAGE:
				if (status.IsEraseByDamage) deleteList.Add(status);
				break;
			case MGDef.SKILL.STATUSERROR_EFFECT.ERASE_MOVE:
				if (status.IsEraseByMove) deleteList.Add(status);
				break;
			}
		}
		foreach(Skill.EntityBase status in deleteList)
		{
			this._skillEntityList.Remove(status);
		}
		this.updateChrParam();
	}


	/// <summary>
	/// True when any active resistance entity names the given status error kind.
	/// </summary>
	public bool checkResistance(MGDef.SKILL.STATUSERROR_CODE div)
	{
		List<Skill.EntityBase> resistList = GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0061_REGIST_CONDITIONERROR);
		foreach(Skill.EntityBase ent in resistList)
		{
			SkillCode0061.Entity code = (SkillCode0061.Entity)ent;
			if (code.StatusErrorDiv == div) return true;
		}
		return false;
	}

	public List<Skill.EntityBase> getHaveStatusError(MGDef.SKILL.STATUSERROR_CODE div)
	{
		List<Skill.EntityBase> statusList = GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0060_ADD_CONDITIONERROR);
		List<Skill.EntityBase> returnList = new List<Skill.EntityBase>();
		// NONE returns every active status error unfiltered.
		if (div == MGDef.SKILL.STATUSERROR_CODE.NONE) return statusList;
		foreach(Skill.EntityBase status in statusList)
		{
			StatusError.EntityBase inerStatus = status as StatusError.EntityBase;
			if (inerStatus == null) continue;
			if (inerStatus.StatusErrorDiv == div) {
				returnList.Add(inerStatus);
			}
		}
		return returnList;
	}
	/// <summary>
	/// Removes every held status error of the kind (or all of them for NONE), then rebuilds.
	/// </summary>
	public void deleteStatusError(MGDef.SKILL.STATUSERROR_CODE div)
	{
		List<Skill.EntityBase> eff = getHaveStatusError(div);
		foreach(Skill.EntityBase _eff in eff)
		{
			this._skillEntityList.Remove(_eff);
		}
		this.updateChrParam();
	}

	//--------------------------------------------------
	// その他
	//--------------------------------------------------
	// ダメージスキルを発動できるように登録（合体状態だと、予告に登録されるので、ガーディアン発動の場所で無いと効果が出ない（覚醒者視点で））
	public void CreateSkillDamage(List<MGChrParam> prmList , int damage , bool isDead ) {

		// Wraps a fixed damage amount in a one-off skill whose effect and target are built from
		// fixed codes, and queues it with the phase manager under the current queue, aimed at
		// prmList. isDead switches the skill division and start timing codes and is passed on with
		// the request. The skill is not added to _skillMasterList.
		API_common.skillInfo normalInfo = new API_common.skillInfo();
		normalInfo.SKILL_GROUP_CODE = 0;
		normalInfo.SKILL_NAME = string.Empty;
		normalInfo.SKILL_DETAIL = string.Empty;
		normalInfo.SKILL_DIV = isDead ? 3 : 0;
		normalInfo.CHARGE_COUNT = 0;
		normalInfo.START_TIMING_DIV = isDead ? 240 : 0;
		normalInfo.START_COUNT = 0;
		normalInfo.START_TARGET_INFO = null;
		
		API_common.skillEffectInfo normalEffInfo = new API_common.skillEffectInfo();
		normalEffInfo.SKILL_EFFECT_CODE = 0;
		normalEffInfo.SKILL_EFFECT_DIV = 11;
		normalEffInfo.END_TIMING_DIV = 0;
		normalEffInfo.ADD_DAMAGE = damage;
		normalEffInfo.DAMAGE_RATIO = 100;
		normalEffInfo.HIT_COUNT = 1;
		normalEffInfo.PARAM_1 = 0;
		normalEffInfo.PARAM_2 = 0;
		normalEffInfo.PARAM_3 = 0;
		normalEffInfo.PARAM_4 = 0;
		normalEffInfo.PARAM_5 = 0;
		normalEffInfo.SKILL_TARGET_INFO = new API_common.skillTargetInfo();
		
		normalEffInfo.SKILL_TARGET_INFO.SKILL_TARGET_CODE = 0;
		normalEffInfo.SKILL_TARGET_INFO.TARGET_DIV = 31;
		normalEffInfo.SKILL_TARGET_INFO.TARGET_COUNT = 1;
		normalEffInfo.SKILL_TARGET_INFO.TARGET_AREA_DIV = 0;
		normalEffInfo.SKILL_TARGET_INFO.SORT_DIV = 0;
		normalEffInfo.SKILL_TARGET_INFO.UNIT_TYPE_GROUP_INFO = null;
		normalEffInfo.SKILL_TARGET_INFO.EXTENTION_VALUE = 0;
		
		normalInfo.SKILL_EFFECT_INFO.Add(normalEffInfo);
		
		Skill.ParsedSkillMasterBase skill = new Skill.ParsedSkillMasterBase (this, normalInfo);
		MGManager.PhaseManager.SetCreateRequest ( MGManager.PhaseManager.CurrentQueID ,this, skill, prmList,isDead);
	}

	public bool getShieldIgnoreFlg() {
		return _afParam.SHIELD_IGNORE_FLG;
	}

	public bool getInstantDeathInvalidFlg() {
		return _afParam.INSTANT_DEATH_INVALID_FLG;
	}
}
