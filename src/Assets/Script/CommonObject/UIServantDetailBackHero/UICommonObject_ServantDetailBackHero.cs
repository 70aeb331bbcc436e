/*
 * Fills the skill name and detail labels from a guardian info; the guardian label gets the same
 * item name as the skill name label, and the two textures are public for callers to set.
 */
using UnityEngine;
using WeldaNex;

public class UICommonObject_ServantDetailBackHero : SACustomBehaviour 
{
	[SerializeField]
	public UITexture GuardianTexture;

	[SerializeField]
	public UITexture BGTexture;

	[SerializeField]
	private UILabel _labelSkillName;

	[SerializeField]
	private UILabel _labelSkillInfo;

	[SerializeField]
	private UILabel _labelGurdian;

	public void SetUp( SAUIContentManager mng, API_common.guardianInfo guardianInfo )
	{
		_labelSkillName.text = guardianInfo.ITEM_NAME;
		_labelSkillInfo.text = guardianInfo.ITEM_DETAIL;
		
		_labelGurdian.text = guardianInfo.ITEM_NAME;
	}
}
