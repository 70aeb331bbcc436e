/*
 * Drives the mascot motions for the player and the enemy. setStatus maps a status to a motion and
 * starts it through ChangeMotion with motionCallback. When a motion ends, motionCallback picks the
 * next status: most return to IDLE, LOSE loops a down motion, WIN replays and AUTO_OUT stops. The
 * player side also passes through auto-in/out gating. isHidden, set in initMotion for some battle
 * types, blocks every status change.
 */
using UnityEngine;

public class MGMiniCharaManager : MiniCharaManagerBase
{
	public enum STATUS
	{
		ANGRY,               // 怒り
		SUMMON,              // 召喚時
		BAD,                 // 顔をしかめる
		DAMAGE,              // ダメージ
		LOSE,                // 身体が宙に浮く
		GOOD,                // にっこり
		IDLE,                // 待機モーション
		AUTO_OUT,            // 自動退場
		AUTO_IN,             // 自動入場
		WIN,                 // 恒常勝利モーション
		
		STATUS_NUM
	}

	/// <summary>
	/// Last requested status and last motion for each side; the motions start as AUTO_OUT.
	/// </summary>
	private STATUS currentStatusEnemy = STATUS.IDLE;
	private STATUS currentStatusPlayer = STATUS.IDLE;
	private MiniCharacterController.MOTION_TYPE currentMotionPlayer = MiniCharacterController.MOTION_TYPE.AUTO_OUT;
	private MiniCharacterController.MOTION_TYPE currentMotionEnemy = MiniCharacterController.MOTION_TYPE.AUTO_OUT;
	public bool isAuto = false;
    public bool isHidden = false;

	public override void Update ()
	{
	}

	public override void initMotion ()
	{
		base.initMotion();
        if (MGManager.BattleData.BTType == Competition_Data.BattleType.PvP ||
             MGManager.BattleData.BTType == Competition_Data.BattleType.StrategistMastery ||
             MGManager.BattleData.BTType == Competition_Data.BattleType.Novice)
        {
            isHidden = true;
        }
		// The player mascot starts inactive and is shown by the first player motion setStatus
		// actually plays.
		playerCharaRoot.SetActive(false);
	}
	public void setStatus(bool isEnemy, STATUS status)
	{
		// Hidden battles ignore every status on both sides, so no motion ever plays.
		if (isHidden) {
			return;
		}
		// 敵キャラとあ、ヤらでモーションを分ける
		if(!isEnemy)
		{
			// Tutorial and Capture leave the player's status as given. Otherwise IDLE becomes
			// AUTO_OUT when isAuto is off, or AUTO_IN when it is on and the mascot is out.
			if(MGManager.BattleData.BTType == Competition_Data.BattleType.Tutorial ||
               MGManager.BattleData.BTType == Competition_Data.BattleType.Capture)
            {
                
            } else if (status == STATUS.IDLE) 
            {
                if (!isAuto) {
                    status = STATUS.AUTO_OUT;
                } else {
                    if(currentStatusPlayer == STATUS.AUTO_OUT)
                        status = STATUS.AUTO_IN;
                }
            }
            // While the player is out, anything but AUTO_IN is dropped without touching state.
            // Example: with isAuto off, DAMAGE after AUTO_OUT is ignored.
            if(currentStatusPlayer == STATUS.AUTO_OUT && status != STATUS.AUTO_IN){
                return ;
            }
		}

		if(isEnemy)
		{
			currentStatusEnemy = status;
		}
		else
		{
			currentStatusPlayer = status;
		}

		MiniCharacterController.TIMES_PLAY timePlay = MiniCharacterController.TIMES_PLAY.ONCE;
		MiniCharacterController.MOTION_TYPE type = MiniCharacterController.MOTION_TYPE.IDLE;
		bool isExecute = true;
		switch(status)
		{
		case STATUS.ANGRY:
			type = MiniCharacterController.MOTION_TYPE.ANGRY;
			break;
		case STATUS.SUMMON:
			type = MiniCharacterController.MOTION_TYPE.SUMMON;
			break;
		case STATUS.BAD:
			type = MiniCharacterController.MOTION_TYPE.BAD;
			break;
		case STATUS.DAMAGE:
			type = MiniCharacterController.MOTION_TYPE.DMG;
			break;
		case STATUS.LOSE:
			type = MiniCharacterController.MOTION_TYPE.DOWN;
			break;
		case STATUS.GOOD:
			type = MiniCharacterController.MOTION_TYPE.GOOD;
			break;
		case STATUS.IDLE:
			type = MiniCharacterController.MOTION_TYPE.IDLE;
			break;
		case STATUS.AUTO_OUT:
			type = MiniCharacterController.MOTION_TYPE.AUTO_OUT;
			// AUTO_OUT is not replayed when the player's recorded motion is already AUTO_OUT, but
			// status and motion are still recorded.
			if(currentMotionPlayer == type)
			{
				isExecute = false;
			}
			break;
		case STATUS.AUTO_IN:
			type = MiniCharacterController.MOTION_TYPE.AUTO_IN;
			break;
		case STATUS.WIN:
			type = MiniCharacterController.MOTION_TYPE.WIN;
			timePlay = MiniCharacterController.TIMES_PLAY.LOOP;
			break;
		}

		if(isExecute)
		{
			ChangeMotion(isEnemy, type, timePlay, motionCallback);
			if(!isEnemy)
			{
				playerCharaRoot.SetActive(true);
			}
		}

		if(isEnemy)
		{
			currentMotionEnemy = type;
		}
		else
		{
			currentMotionPlayer = type;
		}
	}

	public void motionCallback(GameObject obj)
	{
		bool isEnemy;
		STATUS crrentStatus;
		// The player is matched by object identity; any other object is treated as the enemy.
		if(playerMiniCharaObj == obj)
		{
			isEnemy = false;
			crrentStatus = currentStatusPlayer;
		}
		else
		{
			isEnemy = true;
			crrentStatus = currentStatusEnemy;
		}

		switch(crrentStatus)
		{
		case STATUS.ANGRY:
			setStatus(isEnemy, STATUS.IDLE);
			break;
		case STATUS.SUMMON:
			setStatus(isEnemy, STATUS.IDLE);
			break;
		case STATUS.BAD:
			setStatus(isEnemy, STATUS.IDLE);
			break;
		case STATUS.DAMAGE:
			setStatus(isEnemy, STATUS.IDLE);
			break;
		case STATUS.LOSE:
			ChangeMotion(isEnemy, MiniCharacterController.MOTION_TYPE.DWN_L, MiniCharacterController.TIMES_PLAY.LOOP, motionCallback);
			break;
		case STATUS.GOOD:
			setStatus(isEnemy, STATUS.IDLE);
			break;
		case STATUS.IDLE:
			// An IDLE request re-enters setStatus, so a player with isAuto off moves to AUTO_OUT
			// at the end of the next idle.
			setStatus(isEnemy, STATUS.IDLE);
			break;
		case STATUS.AUTO_OUT:
			break;
		case STATUS.AUTO_IN:
			setStatus(isEnemy, STATUS.IDLE);
			break;
		case STATUS.WIN:
			// WIN re-requests WIN, so the looping win motion keeps replaying.
			setStatus(isEnemy, STATUS.WIN);
			break;
		}
	}
}
