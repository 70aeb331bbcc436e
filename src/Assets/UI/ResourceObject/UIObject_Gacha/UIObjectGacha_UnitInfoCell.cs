/*
 * Fills one creature's result labels as "before→after" pairs. The level and exp pairs come
 * straight from the unit result. HP, attack, speed and points add the unit's plus values to the
 * base figures. GET_DIV selects the acquisition type text.
 */
using System;
using UnityEngine;
using WeldaNex;

/// <summary>
/// 個々のクリーチャー情報結果CELL.
/// </summary>
public class UIObjectGacha_UnitInfoCell : WeldaNex.SACustomBehaviour {

	/// <summary>
	/// 名前のラベル.
	/// </summary>
	[SerializeField]
	private UILabel _labelName;
	/// <summary>
	/// レベルのラベル.
	/// </summary>
	[SerializeField]
	private UILabel _labelLevel;
	/// <summary>
	/// 経験値のラベル.
	/// </summary>
	[SerializeField]
	private UILabel _labelExp;
	/// <summary>
	/// HPのラベル.
	/// </summary>
	[SerializeField]
	private UILabel _labelHp;
	/// <summary>
	/// 攻撃力のラベル.
	/// </summary>
	[SerializeField]
	private UILabel _labelAttack;
	/// <summary>
	/// 素早さのラベル.
	/// </summary>
	[SerializeField]
	private UILabel _labelSpeed;
    /// <summary>
    /// 獲得タイプのラベル.
    /// </summary>
    [SerializeField]
    private UILabel _labelGetDiv;
    /// <summary>
    /// ポイントのラベル.
    /// </summary>
    [SerializeField]
    private UILabel _labelPt;

	public void Start(){}

	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <param name="unitInfo">Unit info.</param>
	/// <param name="index">Index.</param>
	public void SetUp(API_common.getUnitResult unitInfo, int index){
		// A null unit leaves every label as it was.
		if(unitInfo == null)return;
		API_common.charaInfo _Info = unitInfo.charaInfo;
		_labelName.text = _Info.ITEM_NAME;
		_labelLevel.text = unitInfo.BEFORE_LEVEL + "→" + unitInfo.CURRENT_LEVEL;
		// The exp pair shows INTERVAL_GET_EXP then NEXT_LEVEL_EXP, not two values of the same
		// field.
		_labelExp.text = unitInfo.INTERVAL_GET_EXP + "→" + unitInfo.NEXT_LEVEL_EXP;
		// The after value is the total plus the gain, e.g. TOTAL_HP 120 and HP_PLUS 15 show
		// 120→135.
		_labelHp.text = _Info.TOTAL_HP + "→" + (_Info.TOTAL_HP + unitInfo.HP_PLUS);
		_labelAttack.text = _Info.TOTAL_ATTACK + "→" + (_Info.TOTAL_ATTACK + unitInfo.ATTACK_PLUS);
		_labelSpeed.text = _Info.TOTAL_SPEED + "→" + (_Info.TOTAL_SPEED + unitInfo.SPEED_PLUS);
        _labelPt.text = unitInfo.BEFORE_POINT + "→" + (unitInfo.BEFORE_POINT + unitInfo.GET_POINT);

        // GET_DIV 1 means new acquisition, 2 duplicate and 3 point conversion; any other value
        // leaves the label's previous text in place if the cell is set up again.
        switch (unitInfo.GET_DIV){
		case 1:
			_labelGetDiv.text = "新規獲得";
			break;
		case 2:
			_labelGetDiv.text = "重複獲得";
			break;
        case 3:
            _labelGetDiv.text = "ポイント変換";
            break;

        }
	}

}
