/*
 * A debug page that edits one character's stats; the character comes from a Sender filled in by
 * the debug menu. UIInit shows the name and portrait, plus a frame chosen by the hero flag or the
 * rarity. It fills three inputs with current HP, attack and speed, then hooks each input's change
 * event to a setter. Each setter parses the text, writes the value back and recalculates the
 * character. The buttons kill the character, add one of seven status errors, or clear status
 * errors.
 */
using UnityEngine;
using System.Collections;
using WeldaNex;

public class UIPageMainGame_UnitDebug : UIAnimatorPageAppBase
{
	public class Sender : SAUIContentBase.SenderBase
	{
		public MGChrParam Param { get; set; }
	}

	[SerializeField]
	UILabel		_nameLabel;

	[SerializeField]
	UISprite	_charaSpr;

	[SerializeField]
	UISprite	_frameSpr;

	[SerializeField]
	UIInput		_hpInput;

	[SerializeField]
	UIInput		_atkInput;

	[SerializeField]
	UIInput		_spdInput;

	Sender _sender = null;

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();

		_nameLabel.text = _sender.Param.ITEM_NAME;
		MGManager.PrefabManager.get<WeldaNex.SAResourceManager.SpritePair>("RES_ID_"+ _sender.Param.ChrImgPath).SetSprite( _charaSpr );

		if (_sender.Param.IsHero)
		{
			_frameSpr.spriteName = "MaingameScreen_thumb_frame_00";
		}
		else
		{
			// The frame suffix is the rarity rank divided by ten with integer division. For
			// example, rank 35 gives frame_03.
			_frameSpr.spriteName = "MaingameScreen_thumb_frame_0" + (_sender.Param.RARE_RANK / 10);
		}

		_hpInput.value = _sender.Param.HpNow.ToString();
		_atkInput.value = _sender.Param.TOTAL_ATTACK.ToString();
		_spdInput.value = _sender.Param.TOTAL_SPEED.ToString();

		// The handlers are hooked only after the inputs are filled, so the initial values are not
		// fed through the setters.
		EventDelegate.Add( _hpInput.onChange, SetHp );
		EventDelegate.Add( _atkInput.onChange, SetAtk );
		EventDelegate.Add( _spdInput.onChange, SetSpd );

		yield return 0;
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch (btn.name)
		{
			case "btBack":
				ContentRoot.BackPage();
				break;
			case "btKill":
				// Deals damage equal to current HP, then recalculates the character before closing
				// the page.
				_sender.Param.DamageHp( _sender.Param.HpNow, MGDef.ATTRIBUTE_IMPACT.NORMAL );
				_sender.Param.updateChrParam();
				ContentRoot.BackPage();
				break;
			case "btError_Poison":
				// Each status button follows the same steps: load a skill effect by ID, set its
				// PARAM_1, and add the matching StatusError entity to the character.
				var effInfo = SkillUtility.getSkillEffectInfoFromApplidataDB(20001);
				effInfo.PARAM_1 = 1;
				_sender.Param.AddStatusErrorClone( new StatusError0001.Entity( _sender.Param, effInfo ) );
				break;
			case "btError_Burn":
				effInfo = SkillUtility.getSkillEffectInfoFromApplidataDB(20003);
				effInfo.PARAM_1 = 3;
				_sender.Param.AddStatusErrorClone( new StatusError0003.Entity( _sender.Param, effInfo ) );
				break;
			case "btError_Sleep":
				effInfo = SkillUtility.getSkillEffectInfoFromApplidataDB(20006);
				effInfo.PARAM_1 = 6;
				_sender.Param.AddStatusErrorClone( new StatusError0006.Entity( _sender.Param, effInfo ) );
				break;
			case "btError_Slow":
				effInfo = SkillUtility.getSkillEffectInfoFromApplidataDB(20008);
				effInfo.PARAM_1 = 8;
				_sender.Param.AddStatusErrorClone( new StatusError0008.Entity( _sender.Param, effInfo ) );
				break;
			case "btError_NoMove":
				effInfo = SkillUtility.getSkillEffectInfoFromApplidataDB(20005);
				effInfo.PARAM_1 = 5;
				_sender.Param.AddStatusErrorClone( new StatusError0005.Entity( _sender.Param, effInfo ) );
				break;
			case "btError_NoAttack":
				effInfo = SkillUtility.getSkillEffectInfoFromApplidataDB(20004);
				effInfo.PARAM_1 = 4;
				_sender.Param.AddStatusErrorClone( new StatusError0004.Entity( _sender.Param, effInfo ) );
				break;
			case "btError_Stone":
				effInfo = SkillUtility.getSkillEffectInfoFromApplidataDB(20007);
				effInfo.PARAM_1 = 7;
				_sender.Param.AddStatusErrorClone( new StatusError0007.Entity( _sender.Param, effInfo ) );
				break;
			case "btError_Clear":
				_sender.Param.deleteStatusError( MGDef.SKILL.STATUSERROR_CODE.NONE );
				break;
		}
	}

	protected override void GNaviSetting()
	{
	}

	protected override void OnResumeEnd()
	{

	}

	void SetHp()
	{
		int val;
		// Text that is not a whole number, such as an empty field mid-edit, is ignored.
		if (!int.TryParse( _hpInput.value, out val )) return;
		_sender.Param.TOTAL_HP = val;
		// The maximum HP is set first, then current HP is moved to the entered value. For example,
		// HpNow 120 with entry 100 deals 20 damage, and HpNow 120 with entry 150 recovers 30.
		if (_sender.Param.HpNow > val)
		{
			_sender.Param.DamageHp( _sender.Param.HpNow - val, MGDef.ATTRIBUTE_IMPACT.NORMAL );

		}
		else if (_sender.Param.HpNow < val)
		{
			_sender.Param.RecoveryHp( val - _sender.Param.HpNow );
		}
		else
		{

		}

		_sender.Param.updateChrParam();
	}

	void SetAtk()
	{
		int val;
		if (!int.TryParse( _atkInput.value, out val )) return;
		// Same parse-then-assign as SetHp, without any current-value adjustment.
		_sender.Param.TOTAL_ATTACK = val;
		_sender.Param.updateChrParam();
	}

	void SetSpd()
	{
		int val;
		if (!int.TryParse( _spdInput.value, out val )) return;
		// Same parse-then-assign as SetAtk, but for speed.
		_sender.Param.TOTAL_SPEED = val;
		_sender.Param.updateChrParam();
	}
}
