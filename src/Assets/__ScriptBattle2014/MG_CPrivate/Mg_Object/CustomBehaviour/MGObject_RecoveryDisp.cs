/*
 * Shows a recovery amount as a row of digit objects centred on this object's position, then
 * destroys itself after one second. SetParam stores the number and starts the coroutine.
 */
using System.Collections;
using UnityEngine;

public class MGObject_RecoveryDisp : WeldaNex.SACustomBehaviour {
	//ナンバーオブジェクト
	[SerializeField]
	private GameObject _MGObjRecoveryNum;

	//テスト用
	private string _recoveryNum = "123";

	private float NUM_WIDTH = 40.0f;

	/// <summary>
	/// 回復ポップ　パラメータセット
	/// </summary>
	/// <param name="num">回復数</param>
	public void SetParam(int num) {
		_recoveryNum = num.ToString();
		StartCoroutine(Execute());
	}

	private IEnumerator Execute() {
		// For example, 123 has three digits, so x shifts left by (3-1)*40*0.5 = 40, placing the
		// digits at -40, 0 and +40.
		Vector3 pos = this.transform.position;

		//回復ポップのx座標を調整して、回復数とずれないように
		pos.x -= ((_recoveryNum.Length - 1) * NUM_WIDTH * 0.5f);

		foreach(char s in _recoveryNum) {
			MGObject_BattleNum num = CreateWork(_MGObjRecoveryNum, this.gameObject.transform, pos).GetComponent<MGObject_BattleNum>();
			num.SetParam(s.ToString(), 1.0f);	//一桁ずつ表示
			num.transform.SetParent(this.gameObject.transform);
			pos.x += NUM_WIDTH;
		}

		yield return new WaitForSeconds(1f);

		Destroy(this.gameObject);
	}
}
