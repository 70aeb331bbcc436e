/*
 * Base behaviour that moves its object in local x and y with iTween and counts the tweens in
 * progress. The overload without a callback increments the counter and asks iTween to call
 * endTween on completion, so isTweenActive stays true until each such move ends. The overload that
 * takes a callback leaves the counter alone.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// カスタムビヘイビア基底
/// </summary>
public abstract class AppCustomBehaviour : WeldaNex.SACustomBehaviour {

	/// <summary>
	/// カウント
	/// エラーの発生原因を特定するため
	/// </summary>
	private int _tweenActiveCount = 0;

	/// <summary>
	/// Tween中か問い合わせ
	/// </summary>
	public bool isTweenActive {
		get { return _tweenActiveCount > 0; }
	}

	public int getTweenActiveCount {
		get { return _tweenActiveCount; }
	}

	private void startTween() {
		++_tweenActiveCount;
	}

	private void endTween() {
		--_tweenActiveCount;
	}

	/// <summary>
	/// オブジェクトを移動する
	/// </summary>
	/// <param name='target_pos'>iTweenで移動する場所</param>
	/// <param name='time'>iTween処理時間(kmStage準拠)</param>
	/// <param name='easeType'>iTween種別(標準easeOutSine)</param>
	public void Tween_MoveTarget(Vector3 target_pos, float time, iTween.EaseType easeType=iTween.EaseType.easeOutSine) {
		startTween();
		// endTween is passed by name. iTween sends the oncomplete message to the tweened object,
		// which is this one.
		Tween_MoveTarget(target_pos, time, "endTween", easeType);
	}

	/// <summary>
	/// オブジェクトを移動する
	/// </summary>
	/// <param name='target_pos'>iTweenで移動する場所</param>
	/// <param name='time'>iTween処理時間(kmStage準拠)</param>
	/// <param name='callback'>コールバック時に呼ばれる処理</param>
	/// <param name='easeType'>iTween種別(標準easeOutSine)</param>
	public void Tween_MoveTarget(Vector3 target_pos, float time, string callback, iTween.EaseType easeType=iTween.EaseType.easeOutSine) {
		Hashtable tweenParams = new Hashtable();
		tweenParams.Add("x", target_pos.x);
		tweenParams.Add("y", target_pos.y);
		// No z is given, so the object's local z is left as it is.
		tweenParams.Add("islocal", true);
		tweenParams.Add("time", time);
		tweenParams.Add("easeType", easeType);

		// An empty callback string adds no oncomplete, so nothing is called when the move ends.
		if (callback != string.Empty) {
			tweenParams.Add("oncomplete", callback);
		}

		iTween.MoveTo(gameObject, tweenParams);
	}
}
