/*
 * Drives the my-page mini character through present animations in two steps. setPresentType picks
 * a one-shot motion for the new present type. When the type goes back to NONE, it picks the
 * closing motion for the previous type instead, and it records the type for the next call.
 * MotionEndCallback is handed to every ChangeMotion call; when a motion ends it moves an opening
 * motion to its looping variant and a closing motion to the looping idle. Both methods share
 * currentMotion, which is how the callback knows what just finished.
 */
using UnityEngine;

//========================================
/// <summary>
/// ミニキャラ制御
/// </summary>
public class Mypage_MiniChar : MiniCharaManagerBase
{
	/// <summary>
	/// プレゼントフラグ
	/// </summary>
	public enum PRESENT_TYPE
	{
		/// <summary>
		/// NONE is special in setPresentType: it plays the closing motion for whatever type was set
		/// before.
		/// </summary>
		NONE	= 0,	//何も無し
		NORMAL	= 1,	//通常プレゼント（１つ）
		NORMALx2= 2,	//通常プレゼント（２つ以上）
		PREMIUM	= 3,	//プレミアムなプレゼント（１つ）
		PREMIUMx2=4,	//プレミアムなプレゼント（２つ以上）
		PRIZE	= 5,	//賞品プレゼント（１つ）
		APOLOGY	= 6,	//お詫びプレゼント
		REWARD	= 7,	//報酬プレゼント（１つ）
		UNIVERSAL=8,	//何でもいいプレゼント（２つ以上）
	}

	//=======================
	PRESENT_TYPE presentType;
	/// <summary>
	/// Last motion passed to ChangeMotion; MotionEndCallback reads it to pick the follow-up.
	/// </summary>
	MiniCharacterController.MOTION_TYPE currentMotion;

	/// <summary>
	/// ミニキャラ初期化
	/// </summary>
	public override void initMotion()
	{
		// Adds nothing to the base initialisation; presentType starts at NONE, its default value.
		base.initMotion();
	}

	/// <summary>
	/// ミニキャラ更新
	/// </summary>
	public override void Update()
	{
		// Per-frame work is left entirely to the base class.
		base.Update();
	}
	
	/// <summary>
	/// プレゼントフラグのセット
	/// セットした瞬間はオープンのアニメーション
	/// オープンが終了次第、待機モーションに遷移
	/// </summary>
	/// <param name="type"></param>
	public void setPresentType(PRESENT_TYPE type)
	{
		// Without a character nothing is played and presentType is left unchanged, so a later NONE
		// closes the type set before this call.
		if (_playerMiniCharacter == null)
		{
			return;
		}

		// Opening and closing motions play once; only the idle fallback below and the motions
		// chosen in MotionEndCallback loop.
		MiniCharacterController.TIMES_PLAY playType = MiniCharacterController.TIMES_PLAY.ONCE;

		switch(type)
		{
		case PRESENT_TYPE.NONE:
			// The closing motion depends on the previously recorded type, e.g. NORMALx2 then NONE
			// plays PRESENT_NORMAL_2_AFTER once.
			switch (presentType)
			{
			case PRESENT_TYPE.NORMAL:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_AFTER;   break;
			case PRESENT_TYPE.NORMALx2:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_2_AFTER; break;
			case PRESENT_TYPE.PREMIUM:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_AFTER;  break;
			case PRESENT_TYPE.PREMIUMx2:	currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_2_AFTER;break;
			case PRESENT_TYPE.PRIZE:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PRIZE_AFTER;    break;
			case PRESENT_TYPE.APOLOGY:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_APOLOGY_AFTER;  break;
			case PRESENT_TYPE.REWARD:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_REWARD_AFTER;   break;
			case PRESENT_TYPE.UNIVERSAL:	currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_UNIVERSAL_AFTER;break;
			// The previous type was NONE as well, so there is nothing to close and the idle motion
			// loops at once.
			default:
				currentMotion = MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE;
				playType = MiniCharacterController.TIMES_PLAY.LOOP;
				break;
			}
			break;
		case PRESENT_TYPE.NORMAL:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL;    break;
		case PRESENT_TYPE.NORMALx2:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_2;  break;
		case PRESENT_TYPE.PREMIUM:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM;   break;
		case PRESENT_TYPE.PREMIUMx2:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_2; break;
		case PRESENT_TYPE.PRIZE:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PRIZE;     break;
		case PRESENT_TYPE.APOLOGY:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_APOLOGY;   break;
		case PRESENT_TYPE.REWARD:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_REWARD;    break;
		case PRESENT_TYPE.UNIVERSAL:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_UNIVERSAL; break;
		}

		// Passes MotionEndCallback so the chain continues; e.g. NORMAL plays PRESENT_NORMAL once,
		// then the callback switches to PRESENT_NORMAL_L in a loop.
		_playerMiniCharacter.ChangeMotion(currentMotion, playType, MotionEndCallback);
		// Recorded after playing so a later NONE knows which closing motion to use.
		presentType = type;
	}

	/// <summary>
	/// 演出→待機などに遷移する
	/// </summary>
	/// <param name="ObjectControl"></param>
	public void MotionEndCallback(GameObject ObjectControl)
	{
		//指定のモーションを再生
		MiniCharacterController.TIMES_PLAY playType = MiniCharacterController.TIMES_PLAY.LOOP;

		// Opening motions go to their _L loop, loops and idle map to themselves, and closing
		// motions return to IDLE_MYPAGE. A motion not listed leaves currentMotion unchanged and is
		// replayed as a loop. E.g. when PRESENT_PREMIUM_AFTER ends, IDLE_MYPAGE loops.
		switch (currentMotion)
		{
		case MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE:				currentMotion = MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE;				break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_L;			break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_L:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_L;			break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_AFTER:		currentMotion = MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE;				break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_2:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_2_L;		break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_2_L:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_2_L;		break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_NORMAL_2_AFTER:	currentMotion = MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE;				break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_L;			break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_L:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_L;			break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_AFTER:		currentMotion = MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE;				break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_2:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_2_L;		break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_2_L:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_2_L;		break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_PREMIUM_2_AFTER:	currentMotion = MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE;				break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_PRIZE:				currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PRIZE_L;			break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_PRIZE_L:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_PRIZE_L;			break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_PRIZE_AFTER:		currentMotion = MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE;				break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_APOLOGY:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_APOLOGY_L;			break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_APOLOGY_L:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_APOLOGY_L;			break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_APOLOGY_AFTER:		currentMotion = MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE;				break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_REWARD:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_REWARD_L;			break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_REWARD_L:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_REWARD_L;			break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_REWARD_AFTER:		currentMotion = MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE;				break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_UNIVERSAL:			currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_UNIVERSAL_L;		break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_UNIVERSAL_L:		currentMotion = MiniCharacterController.MOTION_TYPE.PRESENT_UNIVERSAL_L;		break;
		case MiniCharacterController.MOTION_TYPE.PRESENT_UNIVERSAL_AFTER:	currentMotion = MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE;				break;
		}

		// Registers itself again, so the next motion end is handled the same way; the follow-up
		// always plays as a loop.
		_playerMiniCharacter.ChangeMotion(currentMotion, playType, MotionEndCallback);
	}
}
