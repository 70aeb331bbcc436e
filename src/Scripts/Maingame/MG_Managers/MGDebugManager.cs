/*
 * Debug helpers: an empty skill-log hook, and a unit cell that shows a character's name, sprite
 * and rarity frame.
 */
using UnityEngine;

public class MGDebugSkillLog
{
	public static void DebugSkillLog( API_common.skillInfo info )
	{
	}
}

public class MGDebug_UnitCell : MonoBehaviour
{
	[SerializeField]
	private UILabel _label;
	[SerializeField]
	private UISprite _charaSpr;
	[SerializeField]
	private UISprite _frameSpr;

	public MGChrParam Param { get; set; }

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetLabelText(MGChrParam prm)
	{
		Param = prm;
		_label.text = prm.ITEM_NAME;
		MGManager.PrefabManager.get<WeldaNex.SAResourceManager.SpritePair>("RES_ID_" + prm.ChrImgPath).SetSprite(this._charaSpr);
		if (prm.IsHero)
		{
			this._frameSpr.spriteName = "MaingameScreen_thumb_frame_00";
		}
		else
		{
			// Integer division: a RARE_RANK of 30 gives ..._frame_03. Heroes use _00 instead.
			this._frameSpr.spriteName = "MaingameScreen_thumb_frame_0" + prm.RARE_RANK / 10;
		}
	}
}
