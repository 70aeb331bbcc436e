/*
 * Moves and scales a set of registered transforms toward a target position and zoom, easing part
 * of the way each frame, and adds horizontal shake and time-scale hit stops. Callers set goals
 * through setTarget, setOffset and setShake. Update floors the inputs, eases the current position
 * and scale toward them, limits horizontal scroll by zoom, and writes the result into each
 * transform added with AddTargetTransform. The transforms in _cameraTrsList receive only the shake
 * offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MGCameraMover : WeldaNex.SACustomBehaviour
{
	public Transform[] _cameraTrsList;

	[SerializeField]
	private Vector3		_targetPos = new Vector3();
	[SerializeField]
	private float		_targetScale = 1f;
	[SerializeField]
	private Vector3		_offsetPos = Vector3.zero;

	static readonly float BASE_CAMERA_MOVE_WIDTH = 125f;
	//ベースのカメラの表示範囲
	static readonly int BASE_CAMERA_VIEW_WIDTH = 640;	
	/// <summary>
	/// 640 + 2 × 125 = 890 units of total width the view may scroll across.
	/// </summary>
	static readonly float SCREEN_WIDTH = BASE_CAMERA_VIEW_WIDTH + (BASE_CAMERA_MOVE_WIDTH * 2);	
	private List<Transform> _targetTransformList = new List<Transform>();
	private float _nowScale = 1f;
	private Vector3 _nowPosition = Vector3.zero;
	private float _shakeTime;
	private int _shakeLength;
	private float _speed = 1f;

	//出ている
	public Vector3 Pos { get { return _nowPosition; } }
	public float Scale { get { return _nowScale; } }

	//----------------------------------------------
	// Function.
	//----------------------------------------------

	public void Update()
	{
		// Scale is floored at 1 and speed at 0.1, since speed divides the easing step below.
		if( ( _targetScale ) < ( 1f ) )
		{
			_targetScale = 1f;
		}
		if( ( _speed ) < ( 0.1f ) )
		{
			_speed = 0.1f;
		}
		UpdateShake();

		//---------------------------------
		//移動 ターゲットに近づけます
		//---------------------------------
		Vector3 _difPos = (( ( _targetPos * _targetScale ) * -1f ) - _offsetPos);
		// Each frame covers the fraction deltaTime / speed of the remaining gap; with speed 1 at
		// 60 fps that is about 1/60. The goal is the negated target multiplied by zoom, minus the
		// offset.
		_nowPosition += (_difPos - _nowPosition) * ( ( Time.deltaTime ) / ( _speed ) );

		foreach (var item in _cameraTrsList)
		{
			item.localPosition = new Vector3( _shakeLength, 0f, 0f );
		}

		//---------------------------------
		//拡縮 ターゲットに近づけます
		//---------------------------------
		_nowScale += (_targetScale - _nowScale) *
			(( Time.deltaTime ) / ( _speed ));
		_nowScale = Mathf.Max( 1f, _nowScale );
		// Example: at scale 2 the view covers 320 units, leaving 570 to move, so clamp = 285 × 2 =
		// 570. At scale 1 the view covers 640, leaving 250, so clamp = 125.
		float cameraWidth = ( 1f / _targetScale ) * BASE_CAMERA_VIEW_WIDTH;
		float cameraMoveWidth = SCREEN_WIDTH - cameraWidth;
		float clamp = ( ( cameraMoveWidth * 0.5f ) * _targetScale );
		//スクロール制限
		_nowPosition.x = Mathf.Clamp( _nowPosition.x, -clamp, clamp );

		//---------------------------------
		//追従させるトランスフォームに値セット
		//---------------------------------
		foreach ( Transform trs in this._targetTransformList )
		{
			trs.localPosition = _nowPosition;
			trs.localScale = new Vector3( _nowScale, _nowScale, 1f );
		}
	}

	//揺らせます
	private void UpdateShake()
	{
		if( _shakeTime > 0f )
		{
			this._shakeTime -= Time.deltaTime;
			// The sign flips every frame, so the offset alternates between +length and -length
			// until the time runs out, then rests at 0.
			this._shakeLength *= -1;
		}
		else
		{
			this._shakeLength = 0;
		}
	}


    //----------------------------------------------
    // Interface.
    //----------------------------------------------

    //移動させます
    public void setTarget( Vector3 pos, float scale, float speed = 1f )
	{
		_targetPos = pos;
		_targetScale = scale;
		_speed = speed;
	}

	//フィルター、揺らせます
	public void setOffset( Vector3 pos )
	{
		_offsetPos = pos;
	}

	//揺らせます
	public void setShake( float time, int length )
	{
		_shakeTime = time;
		_shakeLength = length;
	}

	//ヒットストップ
	public void setHitStop( int flameCount, float scale = 0.1f )
	{
		StartCoroutine( setHitStopEnum( flameCount, scale ) );
	}
	//戻します
	public void resetTarget( float speed = 1f )
	{
		setTarget( Vector3.zero, 1f, speed );
	}
	//ヒットストップ
	private IEnumerator setHitStopEnum( int stopFlameCount, float scale )
	{
		// Time.timeScale is global, so this slows everything driven by scaled time. It is set back
		// to 1 after stopFlameCount + 1 yielded frames.
		Time.timeScale = scale;
		yield return 0;

		for( int i = 0; i < stopFlameCount; i++ )
		{
			yield return 0;
		}

		Time.timeScale = 1;
	}

    public void AddTargetTransform(Transform trs)
    {
        // Duplicates are ignored, so each transform is written once per frame.
        if (_targetTransformList.Contains(trs) == false)
        {
            _targetTransformList.Add(trs);
        }
    }
}
