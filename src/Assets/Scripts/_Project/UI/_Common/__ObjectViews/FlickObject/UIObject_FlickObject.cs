/*
 * Detects a flick or long drag on its GameObject from NGUI drag events and reports the direction
 * to the callback: true for leftward, false otherwise.
 */
using UnityEngine;
using System;

public class UIObject_FlickObject : MonoBehaviour
{
	[SerializeField]
	private float		_flickDist = 50;
	[SerializeField]
	private float		_flickTimeSpan = 0.5f;
	[SerializeField]
	private bool		_isMoveDistCheck =false;
	[SerializeField]
	private float		_moveDistCheckRange = 300;
	private Vector2		_moveVector = Vector2.zero;
	private float		_startTime;
	private Action<bool>	_callbackFunc;

	public Action<bool> CallbackFunc
	{
		set{ this._callbackFunc = value; }
	}

	void OnDragStart()
	{
		this._startTime = Time.time;		// 開始時間を保存
		this._moveVector = Vector2.zero;	// 移動ベクトルを初期化する
	}
	
	void OnDrag(Vector2 delta)
	{
		// Each drag event resets the timer, so the time checked in OnDragEnd runs from the last
		// movement, not from the start of the drag.
		this._startTime = Time.time;		// 開始時間を保存
		this._moveVector += delta;			// 移動ベクトルを溜め込む
	}
	
	void OnDragEnd()
	{
		//ドラッグ終了位置でのドラッグ時間
		float _dragTime = Time.time - this._startTime;
		// Example with defaults: a total drag of (-80, 0) ending 0.3 seconds after its last
		// movement is a flick, so the callback gets true; slower drags count only when
		// long-distance checking is on and their length exceeds 300.
		if(this._callbackFunc != null)
		{
			//フリック判定
			if(_dragTime < this._flickTimeSpan && this._moveVector.magnitude > this._flickDist)
			{ this._callbackFunc(this._moveVector.x < 0); }
			//長距離移動判定
			else if(this._isMoveDistCheck && this._moveVector.magnitude > this._moveDistCheckRange)
			{ this._callbackFunc(this._moveVector.x < 0); }
		}
	}
}
