/*
 * Wraps one character record from the server and exposes its fields, level-up stepping, and cost
 * and affinity rules against a hero. Most properties read straight through to the wrapped
 * charaInfo. Levelup, MAIN_DECK_CODE's setter and the limit-count methods write back into that
 * record, so every holder of it sees the change. SetHeroID caches the affinity cost and type
 * against one hero, using GetAffinityCost and GetAffinityType, which compare the hero's affinity
 * unit types with this character's three unit types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class ParsedData_ServantStatic
{
	protected int _originalCost;
	/// <summary>
	/// Set once from COST at construction. COST returns this snapshot, while GetAffinityCost reads
	/// the record's current COST.
	/// </summary>
	protected int _cost;
	/// <summary>
	/// Stays 0 until SetHeroID is called.
	/// </summary>
	protected int _affinityCost;
    protected AppDefine.FORMATION _affinityType;
    private API_common.charaInfo _chrInfo    = null;
    /// <summary>
    /// Code of the last hero passed to SetHeroID, or 0 before any call.
    /// </summary>
    public int TargetHeroID                  = 0;


	public ParsedData_ServantStatic(API_common.charaInfo info, WeldaNex.SAResourceLoadHelper loader = null)
	{
        ThumbnailInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(info, loader);
        _chrInfo = info;
        _cost = _originalCost = _chrInfo.COST;
    }

    public CharacterThumbnailInfo ThumbnailInfo { get; set; }

    public API_common.charaInfo ChrInfo {
		get{ return _chrInfo; }
	}

    public string Name{
        get{ return _chrInfo.ITEM_NAME; }
    }

    public string FILE_PATH
    {
        get { return _chrInfo.FILE_PATH; }
    }

    public string ITEM_DETAIL
    {
        get { return _chrInfo.ITEM_DETAIL; }
    }

    public int Code{
        get{ return _chrInfo.ITEM_CODE; }
    }

    public int HP
    {
        get { return GetLevelupHp(); }
    }

    public int MAX_LEVEL
    {
        get { return _chrInfo.MAX_LEVEL; }
    }

    public int LEVEL
    {
        get { return _chrInfo.LEVEL; }
    }

    public int ATK
    {
        get { return GetLevelupAttack(); }
    }

    public int SPD
    {
        get { return GetLevelupSpeed(); }
    }

    public int RARE{
        get{ return _chrInfo.RARE_RANK; }
    }

    public int ELEMENT
    {
        get { return _chrInfo.ITEM_DIV_CODE; }
    }

    public int ATTRIBUTE
    {
        get { return _chrInfo.ATTRIBUTE_CODE; }
    }

    public int FINE_AFFINITY_1
    {
        get { return _chrInfo.FINE_AFFINITY_1; }
    }

    public int FINE_AFFINITY_COST_1
    {
        get { return _chrInfo.FINE_AFFINITY_COST_1; }
    }

    public int AFFINITY_1
    {
        get { return _chrInfo.AFFINITY_1; }
    }

    public int AFFINITY_COST_1
    {
        get { return _chrInfo.AFFINITY_COST_1; }
    }

    public int AFFINITY_2
    {
        get { return _chrInfo.AFFINITY_2; }
    }

    public int AFFINITY_COST_2
    {
        get { return _chrInfo.AFFINITY_COST_2; }
    }

    public int NEXT_LEVEL_EXP
    {
        get { return _chrInfo.NEXT_LEVEL_EXP; }
    }

    public int INTERVAL_GET_EXP
    {
        get { return _chrInfo.INTERVAL_GET_EXP; }
    }

    public int GET_TIME
    {
        get { return _chrInfo.GET_TIME; }
    }

    public int MAIN_DECK_CODE
    {
        get { return _chrInfo.MAIN_DECK_CODE; }
        // Writes into the shared charaInfo record, not into a copy held here.
        set { _chrInfo.MAIN_DECK_CODE = value; }
    }

	public int COST {
		get{ return _cost ; }
	}

	public string UNIT_TYPE_NAME_1 {
		get{ return _chrInfo.UNIT_TYPE_NAME_1; }
	}

	public string UNIT_TYPE_NAME_2 {
		get{ return _chrInfo.UNIT_TYPE_NAME_2; }
	}

	public string UNIT_TYPE_NAME_3 {
		get{ return _chrInfo.UNIT_TYPE_NAME_3; }
	}

	public int AffinityCost{
		get{ return _affinityCost ; }
	}

    public AppDefine.FORMATION AffinityType
    {
        get { return _affinityType ; }
    }

    public int POINT_RATE
    {
        get { return _chrInfo.POINT_RATE; }
    }

    public List<API_common.levelUpInfo> LEVEL_UP_INFO
    {
        get { return _chrInfo.LEVEL_UP_INFO; }
    }

    public API_common.guardianInfo GUARDIAN_INFO
    {
        get { return _chrInfo.GUARDIAN_INFO; }
    }

    public int LAYOUT_COUNT
    {
        get { return _chrInfo.LAYOUT_COUNT; }
    }

	public void Levelup() {
        // Reset even at max level, where nothing else changes.
        _chrInfo.INTERVAL_GET_EXP = 0;
        if (_chrInfo.LEVEL < _chrInfo.MAX_LEVEL) {
            // LEVEL_UP_INFO is indexed from 0 by level - 1. At LEVEL 3 with MAX_LEVEL 10, the
            // gains of entry 2 are added, NEXT_LEVEL_EXP becomes entry 3's REQUIRE_EXP, and LEVEL
            // becomes 4.
            API_common.levelUpInfo levelUpInfo = _chrInfo.LEVEL_UP_INFO[_chrInfo.LEVEL - 1];

            _chrInfo.TOTAL_ATTACK += levelUpInfo.ATTACK_PLUS;
            _chrInfo.TOTAL_HP += levelUpInfo.HP_PLUS;
            _chrInfo.TOTAL_SPEED += levelUpInfo.SPEED_PLUS;

            // No next requirement is loaded for the step that reaches MAX_LEVEL, so at LEVEL 9 of
            // 10 the old NEXT_LEVEL_EXP stays.
            if (_chrInfo.LEVEL < (_chrInfo.MAX_LEVEL-1)) {
                _chrInfo.NEXT_LEVEL_EXP = _chrInfo.LEVEL_UP_INFO[_chrInfo.LEVEL].REQUIRE_EXP;
            }

            _chrInfo.LEVEL++;
        }
    }

	/// <summary>
	/// スキル情報を取得
	/// </summary>
	/// <param name="div">スキル区分</param>
	public List<API_common.skillInfo> GetSelectSkillInfo(MGDef.SKILL.SKILL_DIV div)
	{
		List<API_common.skillInfo> list = new List<API_common.skillInfo>();
		// Keeps SKILL_INFO order. An empty list means no skill of that division.
		foreach (API_common.skillInfo skill in _chrInfo.SKILL_INFO) {
			if (skill.SKILL_DIV == (int)div) {
				list.Add (skill);
			}
		}
		return list;
	}

    public int GetLevelupAttack(int level=-1){
        int result = _chrInfo.TOTAL_ATTACK;

        return result;
    }

    public int GetLevelupHp(int level=-1){
        int result = _chrInfo.TOTAL_HP;
        return result;
    }

    public int GetLevelupSpeed(int level=-1){
        int result = _chrInfo.TOTAL_SPEED;
        return result;
    }

    public string GetUnitTypeName(){
		string name = _chrInfo.UNIT_TYPE_NAME_1;

		// Joins non-empty names with slashes, so "A", "" and "C" give "A/C".
		if (_chrInfo.UNIT_TYPE_NAME_2 != null && _chrInfo.UNIT_TYPE_NAME_2 != string.Empty) {
			name = name + "/" + _chrInfo.UNIT_TYPE_NAME_2;
		}

		if (_chrInfo.UNIT_TYPE_NAME_3 != null && _chrInfo.UNIT_TYPE_NAME_3 != string.Empty) {
			name = name + "/" + _chrInfo.UNIT_TYPE_NAME_3;
		}

        return name;
    }

	public int GetAffinityCost(ParsedData_ServantUniq hero){
		int result = _chrInfo.COST; // 通常のコスト

        // A null hero gets the plain cost with no deductions.
        if (hero == null) {
            return result;
        }

        // ガーディアン
        if (_chrInfo.ITEM_DIV_CODE == (int)API_item_div.HERO || hero.ELEMENT == 504) {
            return result;
        }

		// A unit type of 0 never matches, because each affinity check requires a value above 0.
		List<int> memberType = new List<int> (){
			_chrInfo.UNIT_TYPE_1,
			_chrInfo.UNIT_TYPE_2,
			_chrInfo.UNIT_TYPE_3
		};

        // 主人公
        if (hero.FINE_AFFINITY_1 > 0 && memberType.Contains (hero.FINE_AFFINITY_1)) {
			// Deductions stack. With COST 10, FINE_AFFINITY_1 type 3 costing 4, AFFINITY_1 type 5
			// costing 2, and unit types 3, 5 and 0, the result is 10 - 4 - 2 = 4.
			result -= hero.FINE_AFFINITY_COST_1;
		}

        if (hero.AFFINITY_1 > 0 && memberType.Contains (hero.AFFINITY_1)) {
            result -= hero.AFFINITY_COST_1;
        }

        if (hero.AFFINITY_2 > 0 && memberType.Contains (hero.AFFINITY_2)) {
            result -= hero.AFFINITY_COST_2;
        }

		return result;
	}

    public AppDefine.FORMATION GetAffinityType(ParsedData_ServantUniq hero){
        // Unlike GetAffinityCost, hero must not be null here, since hero.ELEMENT is read.
        AppDefine.FORMATION result = AppDefine.FORMATION.NO_AFFINITY;

        // ガーディアン
        if (_chrInfo.ITEM_DIV_CODE == (int)API_item_div.HERO || hero.ELEMENT == 504) {
            return result;
        }

        List<int> memberType = new List<int> (){
            _chrInfo.UNIT_TYPE_1,
            _chrInfo.UNIT_TYPE_2,
            _chrInfo.UNIT_TYPE_3
        };

        // 親密
        if (hero.FINE_AFFINITY_1 > 0 && memberType.Contains (hero.FINE_AFFINITY_1)) {
            // Later checks overwrite this value, so a character matching both FINE_AFFINITY_1 and
            // either AFFINITY value ends as GOOD_AFFINITY.
            result = AppDefine.FORMATION.GREAT_AFFINITY;
        }

        // 相性
        if (hero.AFFINITY_1 > 0 && memberType.Contains (hero.AFFINITY_1)) {
            result = AppDefine.FORMATION.GOOD_AFFINITY;
        }

        if (hero.AFFINITY_2 > 0 && memberType.Contains (hero.AFFINITY_2)) {
            result = AppDefine.FORMATION.GOOD_AFFINITY;
        }

        return result;
    }


    public void SetHeroID(ParsedData_ServantUniq hero){
		// hero must not be null, since its Code is read before any check.
		TargetHeroID = hero.Code;

        // 主人公の場合、相性とコストを計算し直す
        if (_chrInfo != null) {
			_affinityCost = this.GetAffinityCost (hero);
            _affinityType = this.GetAffinityType(hero);
        }
	}

    public void IncrementLimitCount(){
        // Changes LAYOUT_COUNT on the shared record without any bounds check.
        _chrInfo.LAYOUT_COUNT++;
    }

    public void DerementLimitCount(){
        _chrInfo.LAYOUT_COUNT--;
    }
}
