// The game's own code, missing from the first commit, written from its callers: one digit of a number that pops up
// in battle (MGObject_RecoveryDisp, MGObject_DamageDisp make one a digit), shown on its label at a scale.
using UnityEngine;

public class MGObject_BattleNum : WeldaNex.SACustomBehaviour
{
	[SerializeField]
	private UILabel _labelNum;

	public void SetParam(string num, float scale)
	{
		_labelNum.text = num;
		transform.localScale = new Vector3(scale, scale, 1f);
	}
}
