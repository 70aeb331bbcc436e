// The game's own code, missing from the first commit, written from its callers: the damage pop-up over a unit
// (MGObject_Char3dView.CreateDamageText makes it from the damage, weak or resisted prefab), laid out digit by digit
// as MGObject_RecoveryDisp lays out a recovery, and gone after a second.
using System.Collections;
using UnityEngine;

public class MGObject_DamageDisp : WeldaNex.SACustomBehaviour
{
	[SerializeField]
	private MGObject_BattleNum _MGObjDamageNum;

	private float NUM_WIDTH = 40.0f;

	public void SetParam(int damage)
	{
		StartCoroutine(Execute(damage.ToString()));
	}

	private IEnumerator Execute(string damage)
	{
		Vector3 pos = this.transform.position;
		pos.x -= ((damage.Length - 1) * NUM_WIDTH * 0.5f);

		foreach (char s in damage)
		{
			MGObject_BattleNum num = CreateWork(_MGObjDamageNum.gameObject, this.gameObject.transform, pos).GetComponent<MGObject_BattleNum>();
			num.SetParam(s.ToString(), 1.0f);
			pos.x += NUM_WIDTH;
		}

		yield return new WaitForSeconds(1f);

		Destroy(this.gameObject);
	}
}
