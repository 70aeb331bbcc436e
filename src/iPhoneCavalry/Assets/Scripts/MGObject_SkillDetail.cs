/*
 * Fills a character detail panel from an MGChrParam: portrait, attribute icon, frame, stats
 * colored against their totals, cost, charge and ability skill texts, a status line and a race or
 * affinity line. It remembers the shown character's side and deck id, so getEqual can tell whether
 * the panel already shows a given character. setHideClear forgets that identity and hides the
 * panel with a sound. getCharacterStatusText builds the status line from the character's selected
 * skill effect entities.
 */
using UnityEngine;
using System.Collections.Generic;
using WeldaNex;

public class MGObject_SkillDetail : MonoBehaviour {

	[SerializeField] private UISprite _charaSprite;
	[SerializeField] private UISprite _iconFrame;
	[SerializeField] private UISprite _iconAttribute;
	[SerializeField] private UISprite _skillSprite;

	[SerializeField] private List<UILabel> _abilityDetailLabelList = new List<UILabel>();

	[SerializeField] private UILabel _nameLabel;
	[SerializeField] private UILabel _atkLabel;
	[SerializeField] private UILabel _spdLabel;
	[SerializeField] private UILabel _hpLabel;
	[SerializeField] private UILabel _costLabel;
	[SerializeField] private UILabel _chargeDetailLabel;
	[SerializeField] private UILabel _statusErrorLabel;
	[SerializeField] private UILabel _raceLabel;
	[SerializeField] private UILabel _costType;
	[SerializeField] private UISprite _levelSprite;

	/// <summary>
	/// Cleared to false and 0 by setHideClear, so afterwards a player-side character with deck id 0
	/// still matches in getEqual.
	/// </summary>
	private bool _isEnemy;
	private int _chrId;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCharacterParam(MGChrParam prm){
		// The portrait id is RES_ID_ plus ChrImgPath; the attribute sprite is zero-padded, e.g.
		// Type 3 gives MaingameScreen_ico_attribute_03.
		MGManager.PrefabManager.get<SAResourceManager.SpritePair>("RES_ID_"+ prm.ChrImgPath).SetSprite(_charaSprite);
		_iconAttribute.spriteName = "MaingameScreen_ico_attribute_" + string.Format("{0:D2}", prm.Type);
		_chrId = prm.DeckID;
		_isEnemy = prm.IsEnemy;

		_nameLabel.text = prm.ITEM_NAME;
		// The name moves right (x -78 instead of -120) when IsSkin, the same flag that shows
		// _skillSprite below.
		Vector2 vec = new Vector2(prm.IsSkin ? -78.0f : -120.0f, 180.0f);
		_nameLabel.transform.localPosition = vec;

		_atkLabel.text = prm.ATK.ToString();
		SetLabelColor(_atkLabel, prm.ATK, prm.TOTAL_ATTACK);

		// SPD is held in tenths: 125 shows as 12.5 and 120 as 12.0.
		string spdText = (prm.SPD / 10).ToString() + "." + ((prm.SPD % 10) == 0 ? "0" : (prm.SPD % 10).ToString());
		_spdLabel.text = spdText;
		SetLabelColor(_spdLabel, prm.SPD, prm.TOTAL_SPEED);

		_hpLabel.text = prm.HpMax.ToString();
		SetLabelColor(_hpLabel, prm.HpMax, prm.TOTAL_HP);

		setIconFrame(prm.IsHero, prm.RARE_RANK, prm.Level);

		_costLabel.text = prm.COST.ToString();

		// Heroes get the cost-frame wording and a mastery sprite from their level, e.g. level 7
		// gives MaingameScreen_ico_mastery_07; other characters hide that sprite.
		_costType.text = prm.IsHero ? "コスト枠" : "コスト";
		_skillSprite.gameObject.SetActive(prm.IsSkin);
		_levelSprite.gameObject.SetActive(prm.IsHero ? true : false);
		if(prm.IsHero){
			_levelSprite.spriteName = "MaingameScreen_ico_mastery_" + string.Format("{0:D2}", prm.Level);
		}

		// Only the first charge skill's text is shown, and with no charge skill the label is
		// emptied.
		if(prm.GetSelectSkill(MGDef.SKILL.SKILL_DIV.CHARGE).Count > 0){
			_chargeDetailLabel.text = prm.GetSelectSkill(MGDef.SKILL.SKILL_DIV.CHARGE)[0].GetDetailText();
		}else{
			_chargeDetailLabel.text = string.Empty;
		}

		_statusErrorLabel.text = getCharacterStatusText(prm);

		List<Skill.ParsedSkillMasterBase> chrList = prm.GetSelectSkill(MGDef.SKILL.SKILL_DIV.ABILITY);

		// Every ability label is emptied first, so a character with fewer abilities leaves no text
		// from the previous one. The list needs at least as many labels as the character has
		// ability skills.
		foreach(var label in _abilityDetailLabelList){
			label.text = string.Empty;
		}

		for(int i = 0; i < chrList.Count; i++){
			_abilityDetailLabelList[i].text = chrList[i].GetDetailText();
		}

		if(prm.IsHero){
			// Heroes show two affinity entries with NGUI color tags around each cost; other
			// characters list three unit type names.
			_raceLabel.text = "相性 [FFB400FF]◎-" + prm.AFFINITY_COST_1 + "[-]" + prm.UNIT_TYPE_NAME_1 + " [FF8C8CFF]○-" + prm.AFFINITY_COST_2 + "[-]" + prm.UNIT_TYPE_NAME_2;
		}else{
			_raceLabel.text = "種族 " + prm.UNIT_TYPE_NAME_1 + " " +  prm.UNIT_TYPE_NAME_2 + " " + prm.UNIT_TYPE_NAME_3;
		}
	}

	/// <summary>
	/// Matching uses side and deck id together, so the same deck id on the other side counts as a
	/// different character.
	/// </summary>
	public bool getEqual(MGChrParam prm){
		if(prm.IsEnemy == _isEnemy && prm.DeckID == _chrId) return true;
		return false;
	}

	public void setHideClear(){
		_chrId = 0;
		_isEnemy = false;
		MGManager.PlaySound("RES_ID_SE_UI_WINDOW");
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Heroes pick a frame by level: below 6 gives MaingameScreen_thumb_frame_00, 6 to 8 gives
	/// _00_01, 9 or more gives _00_02. Others use the tens of RARE_RANK, e.g. 35 gives
	/// MaingameScreen_thumb_frame_03.
	/// </summary>
	public void setIconFrame(bool isHero, int reality, int level)
	{
		if (isHero) {
			int frameNum = 0;
			if (level < 6) {
				frameNum = 0;
			} else if (level < 9) {
				frameNum = 1;
			} else {
				frameNum = 2;
			}
			
			_iconFrame.spriteName = "MaingameScreen_thumb_frame_00" + (frameNum > 0 ? "_" + string.Format("{0:D2}", frameNum) : "");
			
		} else {
			_iconFrame.spriteName = "MaingameScreen_thumb_frame_0" + (reality/10);
		}
	}

	/// <summary>
	/// ATK 120 against a TOTAL_ATTACK of 100 turns red, a lower value turns blue, and an equal
	/// value stays white.
	/// </summary>
	private void SetLabelColor(UILabel label, int currentValue, int baseValue){
		if(currentValue > baseValue){
			label.color = new Color(1.0f, 0.0f, 0.0f);
		}else if(currentValue < baseValue){
			label.color = new Color(0.0f, 0.0f, 1.0f);
		}else{
			label.color = new Color(1.0f, 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// Entries come in a fixed order: conditions added, then condition resistances, buff resistance
	/// and debuff resistance. Each entry is followed by a space, so a non-empty result ends with
	/// one.
	/// </summary>
	public string getCharacterStatusText(MGChrParam prm){
		string returnstr = string.Empty;

		List<string> strList = new List<string>();

		List<Skill.EntityBase> entityList = prm.GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0060_ADD_CONDITIONERROR);
		if(entityList.Count > 0){
			foreach(var a in entityList){
				// The as cast gives null for anything that is not a StatusError.EntityBase, so
				// every CODE0060 entity is expected to be one.
				StatusError.EntityBase entity = a as StatusError.EntityBase;
				strList.Add(MGDef.SKILL.DetailText.getStatusErrorTypeWard(entity.StatusErrorDiv));
			}
		}

		entityList = prm.GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0061_REGIST_CONDITIONERROR);
		if(entityList.Count > 0){
			foreach(var a in entityList){
				SkillCode0061.Entity entity = (SkillCode0061.Entity)a;
				// A resistance with no specific condition (NONE) uses the generic effect wording;
				// otherwise the condition word plus 耐性 is added, one entry per entity.
				if(entity.StatusErrorDiv == MGDef.SKILL.STATUSERROR_CODE.NONE){
					strList.Add(MGDef.SKILL.DetailText.getSkillDetailStrWard(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0061_REGIST_CONDITIONERROR));	
				}else{
					strList.Add(MGDef.SKILL.DetailText.getStatusErrorTypeWard(entity.StatusErrorDiv) + "耐性");
				}
			}
		}

		entityList = prm.GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0065_REGIST_BUFF);
		// Buff and debuff resistance each add one entry, however many entities match.
		if(entityList.Count > 0){
			strList.Add(MGDef.SKILL.DetailText.getSkillDetailStrWard(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0065_REGIST_BUFF));
		}

		entityList = prm.GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0066_REGIST_DEBUFF);
		if(entityList.Count > 0){
			strList.Add(MGDef.SKILL.DetailText.getSkillDetailStrWard(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0066_REGIST_DEBUFF));
		}

		foreach(string str in strList){
			returnstr += str + " ";
		}

		return returnstr;
	}
}
