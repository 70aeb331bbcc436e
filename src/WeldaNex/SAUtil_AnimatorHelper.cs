using UnityEngine;

/// <summary>
/// アニメーターを補正するスクリプト
/// </summary>
public class SAUtil_AnimatorHelper : MonoBehaviour
{

	/// <summary>
	/// Values passed from animation events through TriggerCallback to the registered callback.
	/// </summary>
	public enum TRIGGER
	{
		NONE,
		MOTION_END,
		ERACE,
	};

	/// <summary>
	/// モーションイベント
	/// </summary>
	public delegate void MotionCallback( TRIGGER trigger );

	private Animator _animator;


	[SerializeField]
	private MotionCallback _callbackFunc;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		// The Animator is looked up once; without one, setBool and setTrigger do nothing.
		_animator = GetComponent<Animator>();
	}

	/// <summary>
	/// トリガーから呼ばれる(外から呼ばないでください)
	/// </summary>
	public void TriggerCallback( TRIGGER trgParam)
	{
		if( _callbackFunc != null)
		{
			_callbackFunc( trgParam );
		}
	}

	/// <summary>
	/// アニメーションboolを割り当てる
	/// </summary>
	public void setBool( string label, bool flag)
	{
		if( _animator != null)
		{
			_animator.SetBool( label, flag );
		}
	}

	/// <summary>
	/// トリガー
	/// </summary>
	public void setTrigger( string label)
	{
		if( _animator != null)
		{
			_animator.SetTrigger( label );
		}
	}


	/// <summary>
	/// モーション進捗用のデータを設定する
	/// </summary>
	public void setTriggerCallback( MotionCallback callback )
	{
		// Replaces any earlier callback; passing null stops notifications.
		_callbackFunc = callback;
	}
}
