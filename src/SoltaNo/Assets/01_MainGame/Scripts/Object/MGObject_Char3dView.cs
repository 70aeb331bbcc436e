/*
 * Drives the 3D board piece for one battle character: it loads sprites for the attribute icon,
 * portrait, frames and digit labels, plays Animator states on several layers, and follows battle
 * state every frame. dataSetup fills the piece from an MGChrParam and turns the Animator off, the
 * first Update turns it back on, and Start plays the chosen entry motion. Each Update polls shield
 * and reflection state, returns finished one-shot motions to idle, turns the sprite toward the
 * camera, bobs the input icon, drives the label colour layers and cycles the poison and burn layer
 * weights. CreateSkillEffect adds and removes lasting effect objects and the petrify flag. The
 * clone methods hide the piece behind a translucent copy until the close tween started by
 * setCloneClose finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;

public class MGObject_Char3dView : SACustomBehaviour
{
	/// <summary>
	/// Bit values OR-ed into chrFlag; each is a separate bit, so shield, stone and reflect can all
	/// be set at once.
	/// </summary>
	private enum CHAR_FLAG
	{
		SHIELD_ENABLE	= 0x00000001,
		STONE_ENABLE	= 0x00000002,
		REFLECT_ENABLE	= 0x00000004,
	}
	//常駐して保持するデータ
	private int chrFlag = 0;

	public enum CHARA3D_LABEL_COLOR_MOTION_TYPE
	{
		ZERO_TO_PLUS,
		ZERO_TO_MINUS,
		PLUS_TO_ZERO,
		PLUS_TO_MINUS,
		MINUS_TO_PLUS,
		MINUS_TO_ZERO,
		DEFAULT,
	};
	
	/// <summary>
	/// Maps each motion to the Animator state that setMotion plays on layer 0. MOVE points at the
	/// idle state, so a moving piece shows its idle animation. setMotion indexes this table
	/// directly, so a motion with no entry throws KeyNotFoundException.
	/// </summary>
	private static Dictionary<MGDef.CHARA3D_MOTION, string> motionDataTable = new Dictionary<MGDef.CHARA3D_MOTION, string>() {
		{ MGDef.CHARA3D_MOTION.AVOIDANCE,		"an_3DUnit_Avoidance"		},
		{ MGDef.CHARA3D_MOTION.DAMAGE,			"an_3DUnit_Damage"			},
		{ MGDef.CHARA3D_MOTION.GOOD_DAMAGE,		"an_3DUnit_GoodDamage"		},
		{ MGDef.CHARA3D_MOTION.BAD_DAMAGE,		"an_3DUnit_BadDamage"		},
		{ MGDef.CHARA3D_MOTION.DEAD,			"an_3DUnit_Dead"			},
		{ MGDef.CHARA3D_MOTION.ENEMY_ATTACK,	"an_3DUnit_Enemy_Attack"	},
		{ MGDef.CHARA3D_MOTION.HUNT_FAIL,		"an_3DUnit_Hunt_Fail"		},
		{ MGDef.CHARA3D_MOTION.HUNT_FAIL_RE,	"an_3DUnit_Hunt_Fail_re"	},
		{ MGDef.CHARA3D_MOTION.HUNT_ALMOSTFAIL,		"an_3DUnit_Hunt_AlmostFail"		},
		{ MGDef.CHARA3D_MOTION.HUNT_ALMOSTFAIL_RE,	"an_3DUnit_Hunt_AlmostFail_re"	},
		{ MGDef.CHARA3D_MOTION.HUNT_SUCCESS,	"an_3DUnit_Hunt_Success"	},
		{ MGDef.CHARA3D_MOTION.HUNT_SUCCESS_RE,	"an_3DUnit_Hunt_Success_re"	},
		{ MGDef.CHARA3D_MOTION.IDLE,			"an_3DUnit_Idle"			},
		{ MGDef.CHARA3D_MOTION.PLAYER_ATTACK,	"an_3DUnit_Player_Attack"	},
		{ MGDef.CHARA3D_MOTION.REVIVAL,			"an_3DUnit_Revival"			},
		{ MGDef.CHARA3D_MOTION.START_IN,		"an_3DUnit_Start_In"		},
		{ MGDef.CHARA3D_MOTION.NOHUNT_START_IN,	"an_3DUnit_NoHunt_Start_In"	},
		{ MGDef.CHARA3D_MOTION.HERO_START_IN,	"an_3DUnit_Hero_Start_In"	},
		{ MGDef.CHARA3D_MOTION.HERO_DEAD,		"an_3DUnit_Hero_Dead"		},
		{ MGDef.CHARA3D_MOTION.MOVE,			"an_3DUnit_Idle"			},
		{ MGDef.CHARA3D_MOTION.WANTED,			"an_3DUnit_Wanted"			},
		{ MGDef.CHARA3D_MOTION.AWAKE,			"an_3DUnit_Awake"			},
		{ MGDef.CHARA3D_MOTION.PETRIFIED_IN,	"an_3DUnit_petrified_In"	},
		{ MGDef.CHARA3D_MOTION.PETRIFIED,		"an_3DUnit_petrified"		},
		{ MGDef.CHARA3D_MOTION.PETRIFIED_OUT,	"an_3DUnit_petrified_Out"		},
	};
	
	/// <summary>
	/// State names for the HP label colour layer, keyed by the sign change of HP relative to its
	/// base. DEFAULT has no entry; updateLabelColorMotion checks for DEFAULT before it does the
	/// lookup.
	/// </summary>
	private static Dictionary<CHARA3D_LABEL_COLOR_MOTION_TYPE, string> hpLabelMotionDataTable = new Dictionary<CHARA3D_LABEL_COLOR_MOTION_TYPE, string>() {
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.ZERO_TO_PLUS,		"an_3DUnit_HpLabelCol_ZERO_TO_PLUS"		},
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.ZERO_TO_MINUS,	"an_3DUnit_HpLabelCol_ZERO_TO_MINUS"	},
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.PLUS_TO_ZERO,		"an_3DUnit_HpLabelCol_PLUS_TO_ZERO"		},
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.PLUS_TO_MINUS,	"an_3DUnit_HpLabelCol_PLUS_TO_MINUS"	},
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.MINUS_TO_PLUS,	"an_3DUnit_HpLabelCol_MINUS_TO_PLUS"	},
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.MINUS_TO_ZERO,	"an_3DUnit_HpLabelCol_MINUS_TO_ZERO"	},
	};

	/// <summary>
	/// Same keys as the HP table, but the states are played on the ATK label colour layer.
	/// </summary>
	private static Dictionary<CHARA3D_LABEL_COLOR_MOTION_TYPE, string> atkLabelMotionDataTable = new Dictionary<CHARA3D_LABEL_COLOR_MOTION_TYPE, string>() {
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.ZERO_TO_PLUS,		"an_3DUnit_AtkLabelCol_ZERO_TO_PLUS"	},
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.ZERO_TO_MINUS,	"an_3DUnit_AtkLabelCol_ZERO_TO_MINUS"	},
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.PLUS_TO_ZERO,		"an_3DUnit_AtkLabelCol_PLUS_TO_ZERO"	},
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.PLUS_TO_MINUS,	"an_3DUnit_AtkLabelCol_PLUS_TO_MINUS"	},
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.MINUS_TO_PLUS,	"an_3DUnit_AtkLabelCol_MINUS_TO_PLUS"	},
		{ CHARA3D_LABEL_COLOR_MOTION_TYPE.MINUS_TO_ZERO,	"an_3DUnit_AtkLabelCol_MINUS_TO_ZERO"	},
	};
	
	[HeaderAttribute("----------ここまではGUIで設定するデータ------------")]
	public UnityEngine.Camera targetCamera;

	//GUIで設定する
	[SerializeField]private GameObject		objSprUnit;		// : SpriteUnit
	[SerializeField]private SpriteRenderer	sprUnit;		// : SpriteUnit
	[SerializeField]private SpriteRenderer	sprIconFrame;	// : IconFrame
	[SerializeField]private SpriteRenderer	sprHpFrame;		// : HPFrame
	[SerializeField]private SpriteRenderer	sprHp1;			// : starHp1
	[SerializeField]private SpriteRenderer	sprHp2;			// : starHp2
	[SerializeField]private SpriteRenderer	sprSkillFrame;	// : SkillFrame
	[SerializeField]private SpriteRenderer	sprAtk1;		// : starAtk1
	[SerializeField]private SpriteRenderer	sprAtk2;		// : starAtk2
	[SerializeField]private SpriteRenderer	sprType;		// : SpriteType
	[SerializeField]private GameObject		objSprInput;	// : SpriteType
	[SerializeField]private GameObject		generatePosObj;	//
	[SerializeField]private GameObject		generateUnitPosObj;	//
	[SerializeField]private Transform		skillCountRoot;	// : skillCountGrid
	
	[SerializeField]private GameObject		animationRoot;	// アニメーションActiveフラグ用
	[SerializeField]private Animator		animator;
	
	//クローン関連
	[SerializeField]private Material	cloneMaterial;
	[SerializeField]private Material	cloneSubMaterial;
	[SerializeField]private TweenPosition		twnPosition;
	/// <summary>
	/// Clone state: cloneIsAlive is true from setCloneStart until onFinishMoveClonePosition runs
	/// with cloneCloseRequest set. While it is true, this piece's own sprite is hidden.
	/// </summary>
	private TweenPosition		twnClonePos;
	private GameObject			cloneUnit;
	private bool				cloneCloseRequest = false;
	private bool				cloneIsAlive = false;

	public int	deckID      = 0;	//デッキID
	public bool	isEnemy     = false;
	
	/// <summary>
	/// Read by Update to pick per-frame behaviour and by IsStandby. dataSetup overwrites it with
	/// the entry motion, and Start plays whatever value it holds.
	/// </summary>
	[SerializeField] private MGDef.CHARA3D_MOTION	currentMotionIndex = MGDef.CHARA3D_MOTION.START_IN;
	private GameObject _canNotCaptureEffect = null; //捕えられないエフェクト
	/// <summary>
	/// baseMax* come from the TOTAL values. oldMax* hold the base from before the latest dataSetup.
	/// nowMax* hold the latest HpMax and ATK. The label colour motions compare old and now against
	/// base.
	/// </summary>
	private int	baseMaxHP		= 0;
	private int	baseMaxAtk		= 0;
	private int	oldMaxHP		= 0;
	private int	oldMaxAtk		= 0;
	private int	nowMaxHP		= 0;
	private int	nowMaxAtk		= 0;
	private CHARA3D_LABEL_COLOR_MOTION_TYPE atkLabelCurrentMotion = CHARA3D_LABEL_COLOR_MOTION_TYPE.DEFAULT;
	private CHARA3D_LABEL_COLOR_MOTION_TYPE hpLabelCurrentMotion = CHARA3D_LABEL_COLOR_MOTION_TYPE.DEFAULT;
	[SerializeField] private Vector3 screenPos               = new Vector3(0, 0, 0);
	[SerializeField] private List<GameObject> listSkillCountObj = new List<GameObject>();
	[SerializeField] private List<SpriteRenderer> listSkillCountSpr = new List<SpriteRenderer>();
	[SerializeField] private List<GameObject> listSkillIconObj = new List<GameObject>();
	[SerializeField] private MGAction_AnimationHelper	animatorHelper = null;
	[SerializeField] private MGEffectManager	mngEffect;
	private Vector3 inputIconBaseLocalPos                    = new Vector3();
	private API_battle_getBattleInfo.captureItemInfo captureItem = null;
	private GameObject shieldEffectObject = null;
	private GameObject reflectionEffectObject = null;
	private GameObject _huntRaitoText = null;

	/// <summary>
	/// Values are Animator layer indices, so their order must match the controller's layers. NUM is
	/// the layer count that Update loops over, and motionLayerWeight must have exactly NUM entries.
	/// </summary>
	private enum MOTION_LAYER
	{
		STANDARD_MOTION = 0,
		ATK_LABEL_UP_DOWN,		//ATKが上下した時のモーションを再生するレイヤー
		HP_LABEL_UP_DOWN,		//HPが上下した時のモーションを再生するレイヤー
		ATK_LABEL_COLOR,		//ATKの増減値に応じて色を変えるモーションを再生するレイヤー
		HP_LABEL_COLOR,			//HPの増減値に応じて色を変えるモーションを再生するレイヤー
		AFFECT_POISON,			//毒の影響表現用モーション
		AFFECT_YAKEDO,			//ヤケドの影響表現用モーション
		NUM,
	}
	private List<float> motionLayerWeight = new List<float>(){
		1f,	//STANDARD_MOTION
		1f,	//ATK_LABEL_UP_DOWN
		1f,	//HP_LABEL_UP_DOWN
		1f,	//ATK_LABEL_COLOR
		1f,	//HP_LABEL_COLOR
		1f,	//AFFECT_POISON
		1f	//AFFECT_YAKEDO
	};
	
	/// <summary>
	/// Set by dataSetup so that the next Update turns the Animator and its root back on.
	/// </summary>
	private bool isFirstMove = true;
		
	// 外部公開用
	public bool IsStandby{
		get{
			// A piece counts as standing by only while idle or held in the petrified pose;
			// EntryEffect polls the parameter's own IsStandby for boss entries.
			return (currentMotionIndex == MGDef.CHARA3D_MOTION.IDLE || currentMotionIndex == MGDef.CHARA3D_MOTION.PETRIFIED) ? true : false;
		}
	}
	public Vector3 ScreenPos{
		get{
			return screenPos;
		}
	}
	
	public MGAction_AnimationHelper AnimatorHelper{
		get{ return animatorHelper; }
	}
	
	private bool FLAG_CHECK(ref int targetFlag, int flag)
	{
		// True if any bit of flag is set in targetFlag.
		return ((targetFlag & flag) != 0) ? true : false;
	}
	private void FLAG_ON(ref int targetFlag, int flag)
	{
		targetFlag = targetFlag | flag;
	}
	private void FLAG_OFF(ref int targetFlag, int flag)
	{
		// XOR flips the bit. Every caller first checks with FLAG_CHECK that the bit is set, so
		// here it always clears it.
		targetFlag = targetFlag ^ flag;
	}
	
	/// <summary>
	/// Stored as entries in statusErrorList, not as bits, so the list order gives the order in
	/// which Update cycles the effects.
	/// </summary>
	private enum STATUS_ERROR_FLAG
	{
		POISON_ENABLE	= 0x00000001,
		YAKEDO_ENABLE	= 0x00000002
	}
	/// <summary>
	/// Active poison and burn states in the order they were added. Update shows one at a time,
	/// chosen by statusErrorCurrentEffectIndex and timed by statusErrorEffectTime.
	/// </summary>
	private List<STATUS_ERROR_FLAG> statusErrorList = new List<STATUS_ERROR_FLAG>();
	private int statusErrorCurrentEffectIndex = 0;
	private float statusErrorEffectTime = 0;
	private bool STATUS_ERROR_CHECK(STATUS_ERROR_FLAG statusFlag)
	{
		return statusErrorList.Contains(statusFlag);
	}
	private void STATUS_ERROR_OFF(STATUS_ERROR_FLAG statusFlag)
	{
		// Removes the state, zeroes its layer weight and keeps the cycle index inside the list.
		// Example: with [YAKEDO, POISON] and index 1, removing POISON leaves a count of 1, so the
		// index resets to 0.
		statusErrorList.Remove(statusFlag);
		motionLayerWeight[(int)(statusFlag == STATUS_ERROR_FLAG.POISON_ENABLE ? MOTION_LAYER.AFFECT_POISON : MOTION_LAYER.AFFECT_YAKEDO)] = 0f;
		if (statusErrorList.Count <= statusErrorCurrentEffectIndex) { statusErrorCurrentEffectIndex = 0; }
	}
	private void STATUS_ERROR_ON(STATUS_ERROR_FLAG statusFlag)
	{
		// Duplicates are ignored. The weight starts at 0, and Update raises it on its next frame.
		if (STATUS_ERROR_CHECK(statusFlag)) { return; }
		motionLayerWeight[(int)(statusFlag == STATUS_ERROR_FLAG.POISON_ENABLE ? MOTION_LAYER.AFFECT_POISON : MOTION_LAYER.AFFECT_YAKEDO)] = 0f;
		statusErrorList.Add(statusFlag);
	}

	#region 初期化処理
	/// <summary>
	/// dataSetup
	/// </summary>
	/// <param name="prm">Parameter.</param>
	public void dataSetup(MGChrParam prm){

		// エネミーカメラに向かって顔を向けるモーションをさせるため
		if (MGManager.StageInfo.camera3D) {
			// Guarded here, unlike in Start, because dataSetup may run before the stage camera
			// exists.
			targetCamera = MGManager.StageInfo.camera3D.GetComponent<UnityEngine.Camera>();
		}

		// 属性アイコンタイプ切り替え
		setType(prm.Type);
		// キャラクター画像差し替え
		setChrImgPath(prm.ChrImgPath);
		// インゲーム用アイコンフレーム及びステータス背景設定変更
		setIconFrameType(prm.IsHero, prm.RARE_RANK, false, level:prm.Level);

		isEnemy = prm.IsEnemy;
		deckID  = prm.DeckID;

		// Keeps the previous base before baseParamSetup replaces it. On the first call both fields
		// are still 0, so with TOTAL_HP 5 and HpMax 5 Update sees old 0, now 5, base 5, gives
		// diffs -5 and 0, and plays MINUS_TO_ZERO.
		oldMaxHP = baseMaxHP;
		oldMaxAtk = baseMaxAtk;

		baseParamSetup(prm);
		nowMaxHP = prm.HpMax;
		nowMaxAtk = prm.ATK;

		//開始モーションにする
		if (prm.IsHero){
			//あなたの開始モーション
			currentMotionIndex = MGDef.CHARA3D_MOTION.HERO_START_IN;
			// The entry motion is chosen in priority order: hero, then boss, then a non-huntable
			// monster, then a normal monster. Only the hero also plays an entry voice.
			prm.PlayVoice(MGDef.CHARA_VOICE.ENTRY);
		}else if (prm.IsBoss){
			//指名手配犯
			currentMotionIndex = MGDef.CHARA3D_MOTION.WANTED;
		}else if (!prm.CanHuntFlg){
			//狩猟出来ないとき
			currentMotionIndex = MGDef.CHARA3D_MOTION.NOHUNT_START_IN;
		}else{
			//普通のモンスター
			currentMotionIndex = MGDef.CHARA3D_MOTION.START_IN;
		}

		// setSkillCountNum builds the charge pips only once, so a repeated dataSetup keeps the
		// first count.
		setSkillCountNum(prm.GetMaxChargeCount());

		// フィールド座標を取得し固定オフセットを適用してセット
		Vector3 charPos = MGManager.StageInfo.GetFieldPos3D( prm.FieldNumber, prm.IsEnemy );
		// Adds a fixed offset shared by all pieces to the field slot position.
		charPos += MGChrParam.charOffsetPos;
		SetPosition( charPos );
		
		//モーション再生用ゲームオブジェクトを無効にする（再生できなくする）
		animator.enabled = false;
		animationRoot.SetActive(false);
		
		//最初の移動フラグを立てておく
		isFirstMove = true;
	}

	/// <summary>
	/// Can be called on its own to refresh the base values; oldMax* are not touched here.
	/// </summary>
	public void baseParamSetup(MGChrParam prm){
		baseMaxHP       = prm.TOTAL_HP;
		baseMaxAtk      = prm.TOTAL_ATTACK;
	}
	#endregion

	/// <summary>
	/// キャラモーションを登録データから再生
	/// </summary>
	/// <param name="motionIndex">モーション名</param>
	public void setMotion( MGDef.CHARA3D_MOTION motionIndex ){

		//セーブデータのロード中のみ動作
		//表示ロジックを通常のモーションチェンジと分けてあるのは、メモリ管理と時短のため
		//追加されるモーションはここをメンテナンス
		if ( MGManager.SaveManager.IsSaveLoading ){
			// During save loading every call snaps to idle and never stores motionIndex. Entry
			// motions make the piece visible, and death or capture motions hide it, giving the
			// final visibility without playing any motion.
			currentMotionIndex = MGDef.CHARA3D_MOTION.IDLE;
			animator.Play (motionDataTable[MGDef.CHARA3D_MOTION.IDLE], 0);	//モーションを指定

			//開始時モーションは再生するために非アクティブ状態を解除する
			if (motionIndex == MGDef.CHARA3D_MOTION.HERO_START_IN || 
			    motionIndex == MGDef.CHARA3D_MOTION.START_IN || 
			    motionIndex == MGDef.CHARA3D_MOTION.WANTED ||
			    motionIndex == MGDef.CHARA3D_MOTION.NOHUNT_START_IN)
			{
				gameObject.SetActive(true);
			}

			//「討伐完了」「あなたの死」「モンスターの死」は非アクティブにしておき、呼ばれるまで表示しないようにする
			if (motionIndex == MGDef.CHARA3D_MOTION.DEAD ||
			    motionIndex == MGDef.CHARA3D_MOTION.HERO_DEAD ||
			    motionIndex == MGDef.CHARA3D_MOTION.HUNT_SUCCESS)
			{
				gameObject.SetActive(false);
			}

			return;
		}

		// Once a death motion is current, only IDLE can replace it, so a revival has to go through
		// setMotion(IDLE) first. Update uses the same path after hiding a dead piece.
		if ((currentMotionIndex == MGDef.CHARA3D_MOTION.DEAD ||
		     currentMotionIndex == MGDef.CHARA3D_MOTION.HERO_DEAD) &&
		    motionIndex != MGDef.CHARA3D_MOTION.IDLE) {	//死亡再生が優先される（→復活時にはIDLEで判定すること）
			return;
		}

		currentMotionIndex = motionIndex;

		animator.Play (motionDataTable[motionIndex], 0);	//モーションを指定

	}

	/// <summary>
	/// [ヘルパー]
	/// </summary>
	/// <returns><c>true</c>, if end motion was ised, <c>false</c> otherwise.</returns>
	private bool isEndMotion(){
		// Looks only at layer 0. A looping state never counts as ended; a one-shot state counts as
		// ended once normalizedTime reaches 1.
		var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		if(!stateInfo.loop && stateInfo.normalizedTime >= 1.0f) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start( )
	{
		// モーションを指定
		setMotion(currentMotionIndex);
		//入力UIアイコンをオフる
		SwitchInputIcon (false);
		//入力UIアイコンの初期値を保持しておく
		inputIconBaseLocalPos = objSprInput.transform.localPosition;

		// Unlike dataSetup, this line needs StageInfo.camera3D to be non-null.
		mngEffect	= MGManager.EffectManager;
		targetCamera = MGManager.StageInfo.camera3D.GetComponent<UnityEngine.Camera>();
	}

	/// <summary>
	/// Updates per frame.
	/// </summary>
	void Update()
	{
		// 移動の初回のみアニメーションを有効化
		if(isFirstMove == true)
		{
			// Runs only on the first frame after dataSetup and undoes the disable done there.
			isFirstMove = false;
			//モーション再生用ゲームオブジェクトを有効にする（→再生できるようにする）
			animationRoot.SetActive(true);
			animator.enabled = true;
		}

		// Shield and reflection effects follow BattleInfo by polling every frame rather than by
		// events.
		updateShieldEffect();
		updateReflectionEffect();

		// 現在のモーションに応じた状態になったら
		switch ( currentMotionIndex ) {

			case MGDef.CHARA3D_MOTION.IDLE:
				break;
			
			// When a death or capture motion finishes, the piece is hidden and reset to IDLE.
			// Update then stops until something reactivates the object.
			case MGDef.CHARA3D_MOTION.HUNT_SUCCESS:
			case MGDef.CHARA3D_MOTION.DEAD:
			case MGDef.CHARA3D_MOTION.HERO_DEAD:

				// モーション終了したら
				if(isEndMotion() == true){
					// キャラクタ非アクティブ
					gameObject.SetActive( false );
					setMotion(MGDef.CHARA3D_MOTION.IDLE);
				}
			
				break;
			// Petrify chain: PETRIFIED_IN moves to PETRIFIED when it ends. PETRIFIED itself falls
			// into default, so it returns to IDLE only if its state is one-shot and finishes.
			case MGDef.CHARA3D_MOTION.PETRIFIED_IN:
				if(isEndMotion()){
					setMotion(MGDef.CHARA3D_MOTION.PETRIFIED);
				}
				break;
			case MGDef.CHARA3D_MOTION.PETRIFIED_OUT:
				if(isEndMotion()){
					setMotion(MGDef.CHARA3D_MOTION.IDLE);
				}
				break;
			// Covers every other motion, including MOVE, which onFinishMovePosition normally
			// resets to IDLE first.
			default:
				if(isEndMotion()){
					setMotion(MGDef.CHARA3D_MOTION.IDLE);
				}
				break;
		}
		
		
		// カメラの方足向き
		if (targetCamera)
		{
			// Mirrors the camera through the piece on y and z and keeps x. Example: piece at
			// (0,0,5) and camera at (0,3,0) give the target (0,-3,10), so the forward axis points
			// straight away from the camera.
			Vector3 lookAtVector = new Vector3( transform.position.x
			                                   ,transform.position.y + transform.position.y - targetCamera.transform.position.y
			                                   ,transform.position.z + transform.position.z - targetCamera.transform.position.z);
			// このオブジェクトの顔をplaya_cameraに向けます
			objSprUnit.transform.LookAt( lookAtVector );
			
			// The clone gets the same treatment so that it faces the camera the same way as the
			// piece.
			if(cloneUnit != null){
				lookAtVector = new Vector3( cloneUnit.transform.position.x
				                           ,cloneUnit.transform.position.y + cloneUnit.transform.position.y - targetCamera.transform.position.y
				                           ,cloneUnit.transform.position.z + cloneUnit.transform.position.z - targetCamera.transform.position.z);
				cloneUnit.transform.LookAt(lookAtVector);
			}
			
			// Cached each frame for the ScreenPos property.
			screenPos = targetCamera.WorldToScreenPoint(transform.position);
		}

		//入力中オブジェクトだけ独自にゆらゆらさせてみる
		Vector3 inputIconWavePos = new Vector3(inputIconBaseLocalPos.x, inputIconBaseLocalPos.y, inputIconBaseLocalPos.z);
		// Takes the absolute value of cos(3t) times 0.2, so the icon bobs between 0 and 0.2 above
		// its base height with a period of π/3 seconds.
		float kyouDiff = Mathf.Cos( Time.time * 3 ) * 0.2f ;
		kyouDiff = (0.0f < kyouDiff) ? kyouDiff : kyouDiff * -1.0f;
		inputIconWavePos.y += kyouDiff;
		objSprInput.transform.localPosition = inputIconWavePos;
		
		//ステータス値上下モーション
		updateLabelColorMotion(oldMaxHP, nowMaxHP, baseMaxHP, hpLabelMotionDataTable, (int)MOTION_LAYER.HP_LABEL_COLOR, ref hpLabelCurrentMotion);
		updateLabelColorMotion(oldMaxAtk, nowMaxAtk, baseMaxAtk, atkLabelMotionDataTable, (int)MOTION_LAYER.ATK_LABEL_COLOR, ref atkLabelCurrentMotion);
		
		
		// With several states active, the shown state changes every π seconds. The weight sin(t)
		// rises from 0 to 1 and back over that span. A single state stays at a constant weight of
		// 1.
		if(0 < statusErrorList.Count){
			statusErrorEffectTime += Time.deltaTime;
			if(Mathf.PI < statusErrorEffectTime){
				statusErrorEffectTime = 0;
				statusErrorCurrentEffectIndex++;
				if(statusErrorList.Count <= statusErrorCurrentEffectIndex){ statusErrorCurrentEffectIndex = 0; }
			}

			float weight;
			if(statusErrorList.Count == 1){
				weight = 1;
			}else{
				weight = Mathf.Sin(statusErrorEffectTime);
			}
			switch(statusErrorList[statusErrorCurrentEffectIndex]){
				case STATUS_ERROR_FLAG.POISON_ENABLE:
					motionLayerWeight[(int)MOTION_LAYER.AFFECT_POISON] = weight;
					motionLayerWeight[(int)MOTION_LAYER.AFFECT_YAKEDO] = 0;
					break;
				case STATUS_ERROR_FLAG.YAKEDO_ENABLE:
					motionLayerWeight[(int)MOTION_LAYER.AFFECT_POISON] = 0;
					motionLayerWeight[(int)MOTION_LAYER.AFFECT_YAKEDO] = weight;
					break;
			}
		}else{
			statusErrorEffectTime = 0;
			motionLayerWeight[(int)MOTION_LAYER.AFFECT_POISON] = 0;
			motionLayerWeight[(int)MOTION_LAYER.AFFECT_YAKEDO] = 0;
		}
		
		// Pushes every layer weight each frame, so a weight set directly on the Animator elsewhere
		// lasts only until this loop.
		for(int i = 0; i < (int)MOTION_LAYER.NUM; i++){
			animator.SetLayerWeight(i, motionLayerWeight[i]);
		}
	}
	
	/// <summary>
	/// Called by PlayEffect with the spawned shield object. It stores the object, applies the
	/// current shield state and pushes the shield count to its MGObject_Shield.
	/// </summary>
	void callbackShieldEffect( GameObject obj ){
		shieldEffectObject = obj;
		this.updateShieldEffect();
		_shield = obj.GetComponent<MGObject_Shield>();
		updateShieldNum();
	}
	void callbackReflectionEffect( GameObject obj ){
		reflectionEffectObject = obj;
		this.updateReflectionEffect();
	}
	int currentShieldNum = 0;
	MGObject_Shield _shield = null;
	/// <summary>
	/// Sends the battle's shield count to the shield component whenever it differs from
	/// currentShieldNum and the component is known.
	/// </summary>
	void updateShieldNum(){
		int shieldNum = MGManager.BattleInfo.getShieldNumer( deckID, isEnemy );
		if( currentShieldNum != shieldNum && _shield != null ){
			_shield.setShieldNumber(shieldNum);
		}
	}
	//バトル情報を見て、シールドエフェクトを表示
	void updateShieldEffect(){
		// The SHIELD_ENABLE bit makes the effect spawn once per activation instead of once per
		// frame. The object itself arrives later through callbackShieldEffect.
		if( MGManager.Instance != null ){
			if( MGManager.BattleInfo.isShieldNow( deckID, isEnemy ) ){
				if (!FLAG_CHECK( ref chrFlag, (int)CHAR_FLAG.SHIELD_ENABLE )) {
					FLAG_ON( ref chrFlag, (int)CHAR_FLAG.SHIELD_ENABLE );
					mngEffect.PlayEffect( new Vector3(0,0,0), "RES_ID_EF2011_L", gameObject, callbackShieldEffect, true );
				}
				updateShieldNum();
			}else{
				if (FLAG_CHECK( ref chrFlag, (int)CHAR_FLAG.SHIELD_ENABLE )) {
					FLAG_OFF( ref chrFlag, (int)CHAR_FLAG.SHIELD_ENABLE );
					Destroy (shieldEffectObject);
					shieldEffectObject = null;
				}
			}
		}
	}
	/// <summary>
	/// Same pattern as updateShieldEffect, using the REFLECT_ENABLE bit and a different effect.
	/// </summary>
	void updateReflectionEffect(){
		if( MGManager.Instance != null ){
			if( MGManager.BattleInfo.isReflectionNow( deckID, isEnemy ) ){
				if (!FLAG_CHECK( ref chrFlag, (int)CHAR_FLAG.REFLECT_ENABLE )) {
					FLAG_ON( ref chrFlag, (int)CHAR_FLAG.REFLECT_ENABLE );
					mngEffect.PlayEffect( new Vector3(0,0,0), "RES_ID_EF2022_L", gameObject, callbackReflectionEffect, true );
				}
			}else{
				if (FLAG_CHECK( ref chrFlag, (int)CHAR_FLAG.REFLECT_ENABLE )) {
					FLAG_OFF( ref chrFlag, (int)CHAR_FLAG.REFLECT_ENABLE );
					Destroy (reflectionEffectObject);
					reflectionEffectObject = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Picks a motion from the sign change of (max - base). Example: base 5, old 7, now 4 gives
	/// diffs +2 and -1, which is PLUS_TO_MINUS. A change within one sign, such as +2 to +3, stays
	/// DEFAULT and plays nothing. currentMotion is passed by ref so the same state is not replayed
	/// every frame.
	/// </summary>
	void updateLabelColorMotion(int oldMax, int nowMax, int baseMax, Dictionary<CHARA3D_LABEL_COLOR_MOTION_TYPE, string> table, int motionLayer, ref CHARA3D_LABEL_COLOR_MOTION_TYPE currentMotion){
		CHARA3D_LABEL_COLOR_MOTION_TYPE motionType = CHARA3D_LABEL_COLOR_MOTION_TYPE.DEFAULT;
		if(oldMax != nowMax){
			int oldDiff = oldMax - baseMax;
			int nowDiff = nowMax - baseMax;
			
			if(0 < oldDiff)
			{
				if(nowDiff == 0)       { motionType = CHARA3D_LABEL_COLOR_MOTION_TYPE.PLUS_TO_ZERO;  }
				else if(nowDiff	 < 0)  { motionType = CHARA3D_LABEL_COLOR_MOTION_TYPE.PLUS_TO_MINUS; }
			}
			else if(oldDiff == 0)
			{
				if(0 < nowDiff)        { motionType = CHARA3D_LABEL_COLOR_MOTION_TYPE.ZERO_TO_PLUS;  }
				else if(nowDiff	 < 0)  { motionType = CHARA3D_LABEL_COLOR_MOTION_TYPE.ZERO_TO_MINUS; }
			}
			else if(oldDiff < 0)
			{
				if(nowDiff == 0)       { motionType = CHARA3D_LABEL_COLOR_MOTION_TYPE.MINUS_TO_ZERO;  }
				else if(0 < nowDiff)   { motionType = CHARA3D_LABEL_COLOR_MOTION_TYPE.MINUS_TO_PLUS; }
			}
			
			if(motionType != CHARA3D_LABEL_COLOR_MOTION_TYPE.DEFAULT && currentMotion != motionType){
				animator.Play(table[motionType], motionLayer);
				currentMotion = motionType;
			}
		}

	}

	//=================================================================
	// カスタムビヘイビア
	//
	//=================================================================
	public void setType( int type )
	{
		// コンポーネントがアタッチされているかチェックします
		if (sprType)
		{
			// リソース名
			Sprite useTexture = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_ICO_ATTRIBUTE_" + string.Format( "{0:D2}", type )  );
	
			// 画像が存在する場合
			if ( useTexture )
			{
				// スプライトの画像差し替え
				sprType.sprite = useTexture;
			}
		}
	}
	
	// キャラクター画像差し替え
	public void setChrImgPath( string chrImgPath )
	{
		// The path is upper-cased to match the resource ID format. A missing sprite leaves the old
		// portrait in place.
		Sprite chrImgTexture = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_" + chrImgPath.ToUpper () );
		if ( sprUnit && chrImgTexture ) {
			// スプライトの画像差し替え
			sprUnit.sprite = chrImgTexture;
		}
	}

	// HP反映
	public void setHp(int hpNum){
		
		// The label has at most two digits, so values above 99 show as 99.
		if(99 < hpNum)
		{
			hpNum=99;
		}
		
		Sprite hpTexture;
		// One digit uses the NUM_01_ sprite set, centred, and hides the tens sprite.
		if(hpNum < 10)
		{
			hpTexture = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_01_"+string.Format( "{0:D2}", hpNum )  );
			if(hpTexture){
				sprHp1.sprite = hpTexture;
				sprHp1.transform.localPosition = new Vector3(0f, -0.003f, -0.013f);
			}
			sprHp2.gameObject.SetActive(false);
		}
		else
		{
			//下位桁
			int hpNum1 = hpNum % 10;
			hpTexture = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_01_D_" + string.Format( "{0:D2}", hpNum1 ) );
			if(hpTexture){
				sprHp1.sprite = hpTexture;
				sprHp1.transform.localPosition = new Vector3(0.075f, -0.003f, -0.013f);
				sprHp1.gameObject.SetActive(true);
			}
			//上位桁
			int hpNum2 = hpNum / 10;
			Sprite hpTexture2 = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_01_D_" + string.Format( "{0:D2}", hpNum2 ) );
			if(hpTexture2){
				sprHp2.sprite = hpTexture2;
				sprHp2.transform.localPosition = new Vector3(-0.075f, -0.003f, -0.013f);
				sprHp2.gameObject.SetActive(true);
			}
		}
	}

	// Attack反映
	public void setAtk(int atkNum){
		// Same layout as setHp, but on the ATK sprites one row lower (y -0.085).
		if(99 < atkNum)
		{
			atkNum=99;
		}
		
		Sprite atkTexture;
		if(atkNum < 10)
		{
			atkTexture = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_01_"+string.Format( "{0:D2}", atkNum )  );
			if(atkTexture){
				sprAtk1.sprite = atkTexture;
				sprAtk1.transform.localPosition = new Vector3(0f, -0.085f, -0.013f);
			}
			sprAtk2.gameObject.SetActive(false);
		}
		else
		{
			//下位桁
			int atkNum1 = atkNum % 10;
			atkTexture = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_01_D_" + string.Format( "{0:D2}", atkNum1 ) );
			if(atkTexture){
				sprAtk1.sprite = atkTexture;
				sprAtk1.transform.localPosition = new Vector3(0.075f, -0.085f, -0.013f);
				sprAtk1.gameObject.SetActive(true);
			}
			//上位桁
			int atkNum2 = atkNum / 10;
			Sprite atkTexture2 = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_01_D_" + string.Format( "{0:D2}", atkNum2 ) );
			if(atkTexture2){
				sprAtk2.sprite = atkTexture2;
				sprAtk2.transform.localPosition = new Vector3(-0.075f, -0.085f, -0.013f);
				sprAtk2.gameObject.SetActive(true);
			}
		}
	}

	// 入力中アイコンの表示/非表示
	public void SwitchInputIcon(bool flg)
	{
		objSprInput.SetActive(flg);
	}

	// キャラ表示位置を再設定します
	public void SetPosition(Vector3 pos)
	{
		// 移動
		transform.position = pos;
	}

	// キャラ表示位置を再設定します
	public void MovePosition(Vector3 pos, bool isEnemy)
	{
		// While loading a save the piece jumps straight to the target with no sound or tween.
		if(MGManager.SaveManager.IsSaveLoading){
			gameObject.transform.position = pos;
			return;
		}
		
		// A petrified piece ignores move requests completely.
		if( FLAG_CHECK (ref chrFlag, (int)CHAR_FLAG.STONE_ENABLE ) ){ return; }
		MGManager.PlaySound( "RES_ID_SE_BATTLE_PIECE_MOVE" );
		// MOVE is only stored here, not played. Update's default case and the tween callback
		// return it to IDLE.
		currentMotionIndex = MGDef.CHARA3D_MOTION.MOVE;

		if( isEnemy ) {
			twnPosition = TweenPosition.Begin( gameObject, 0.2f, pos );
		}else{
			twnPosition = TweenPosition.Begin( gameObject, 0.2f, pos );
		}
		
		// EventDelegate.Set replaces any earlier finish callbacks on this tween, so only
		// onFinishMovePosition runs.
		EventDelegate.Set(twnPosition.onFinished, onFinishMovePosition);
	}
	
	/// <summary>
	/// TweenPostion.Endに登録
	/// </summary>
	private void onFinishMovePosition()
	{
		//Idleモーション状態に遷移
		currentMotionIndex = MGDef.CHARA3D_MOTION.IDLE;
		// Sets IDLE directly rather than through setMotion, so no Animator state is played here.
		MGManager.PlaySound("RES_ID_SE_0013");
	}
	
	private void motionTrigger_Sound( string soundName )
	{
		// リソース名
		string resID = "RES_ID_"+soundName;
		
		MGManager.PlaySound( resID );
	}

	// 初期表示位置からのスキル演出エフェクト
	public void generateEffect( string effectName ){
		
		// Effect names are given without the "RES_ID_" prefix, and it is added here as in the
		// other generate methods.
		string resID = "RES_ID_"+effectName;

		// 表示位置のワールド座標を渡し、エフェクトを再生する

		mngEffect.PlayEffect(new Vector3(0,0,0), resID, generatePosObj, (GameObject go) => {
			if( captureItem != null ) {	//狩猟成功した場合
				var crystal = go.GetComponent<MGObject_Crystal>();
				if(crystal != null){
					crystal.setSuccess(captureItem);
				}
			}
		}, false);
	}

	// 戦闘開始位置からのスキル演出エフェクト
	public void generateUnitEffect( string effectName ){
		
		// Same as generateEffect, but anchored at generateUnitPosObj.
		string resID = "RES_ID_"+effectName;

		// 表示位置のワールド座標を渡し、エフェクトを再生する

		mngEffect.PlayEffect(new Vector3(0,0,0), resID, generateUnitPosObj, (GameObject go) => {
			if( captureItem != null ) {	//狩猟成功した場合
				var crystal = go.GetComponent<MGObject_Crystal>();
				if(crystal != null){
					crystal.setSuccess(captureItem);
				}
			}
		}, false);
	}

	// 通常位置からのスキル演出ngui版エフェクト
	public void generateNguiEffect( string effectName ){
		
		string resID = "RES_ID_"+effectName;
		// ngui版を利用する

		// 表示位置のワールド座標を渡し、エフェクトを再生する
		mngEffect.PlayEffect(new Vector3(0,0,0), resID, null, null, false);
	}
	
	/// <summary>
	/// ステージ上のあなたの勇者を死亡モーションへ変更
	/// </summary>
	public void setStageHeroDeadMotion(){
		if( MGManager.Instance != null && MGManager.StageInfo != null){
			MGManager.StageInfo.setMotion(MGDef.FIELD_MOTION.HERO_DEAD);
		}
	}
	
	private void setCameraMotion(){
		// Focuses the 3D camera on this piece using 35 as the parameter.
		MGManager.StageInfo.set3dCameraMotion(gameObject, 35f);
	}

	private void resetCameraMotion(){
		MGManager.StageInfo.reset3dCameraMotion();
	}

	// スキルアイコンの削除
	public void DeleteSkillIcon(MGObject_3dSkillIcon icon)
	{
		// Removes the icon from the list before destroying it so the list holds no destroyed
		// objects.
		listSkillIconObj.Remove(icon.gameObject);
		Destroy (icon.gameObject);
	}
	
	// スキル使用可能カウント情報の反映
	public void setSkillCountNum( int countNum ){

		// 既に初期化されている場合は終了
		if(listSkillCountObj.Count > 0)
		{
			return;
		}

		for(int i = 0; i < countNum; i++){

			// Pips are spaced 0.195 apart starting at x -0.285. Four pips sit at -0.285, -0.09,
			// 0.105 and 0.3. Names are numbered from 01.
			Vector3 newPos = new Vector3(-0.285f + (0.195f * i), -0.5f, -0.006f);
			GameObject newObj = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_MGOBJECT_3DSKILLCOUNT" ) , skillCountRoot, newPos);	// 対象オブジェクトのIDを指定して再生成
			newObj.name = "sprSkillCount"+string.Format( "{0:D2}", i+1 );

			// スキル使用カウント配列に登録
			listSkillCountObj.Add(newObj);
			SpriteRenderer spr = newObj.GetComponent<SpriteRenderer>();
			listSkillCountSpr.Add(spr);
		}

	}

	/// <summary>
	/// スキル使用可能回数を設定する
	/// enableNum : 有効枚数
	/// </summary>
	public void setSkillEnableCount( int enableNum ){
		// The first enableNum pips show the on sprite and the rest show off. Example: 4 pips with
		// enableNum 2 light indices 0 and 1. A value of 0 or less turns every pip off.
		int cnt = listSkillCountObj.Count;

		//マスの可能カウント数を反映する
		Sprite sprOn = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_ICO_01" );
		Sprite sprOff = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_ICO_02" );
		for(int i = 0; i < cnt; i++){
			if( i < enableNum ){
				listSkillCountSpr[i].sprite = sprOn;
			}else{
				listSkillCountSpr[i].sprite = sprOff;
			}
		}
	}

	/// <summary>
	/// スキルの影響を受けている時のエフェクトを表示する
	/// </summary>
	public void CreateSkillEffect( MGSkillAffectedParam sAfParam){
		
		// 行動不能
		if(sAfParam.PALSY_FLG){
			// Each effect object is created once while its flag holds and destroyed when the flag
			// clears. Unity's implicit bool also treats a destroyed object as missing.
			if(!_actionNotEffect){
				_actionNotEffect = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_EF2008_L" ), generatePosObj.transform);
			}
		}else{
			if(_actionNotEffect != null){
				GameObject.Destroy(_actionNotEffect);
				_actionNotEffect = null;
			}
		}
		
		// 移動不能
		if(sAfParam.NUMBNESS_FLG){
			if(!_moveNotEffect){
				_moveNotEffect = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_EF2007_L" ), generateUnitPosObj.transform);
			}
		}else{
			if(_moveNotEffect != null){
				GameObject.Destroy(_moveNotEffect);
				_moveNotEffect = null;
			}
		}
		
		// スロー
		if(sAfParam.SLOW_FLG){
			if(!_slowEffect){
				_slowEffect = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_EF3001_L" ), generatePosObj.transform);
			}
		}else{
			if(_slowEffect != null){
				GameObject.Destroy(_slowEffect);
				_slowEffect = null;
			}
		}
		
		// 睡眠
		if(sAfParam.SLEEP_FLG){
			if(!_sleepEffect){
				_sleepEffect = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_EF3002_L" ), generateUnitPosObj.transform);
			}
		}else{
			if(_sleepEffect != null){
				GameObject.Destroy(_sleepEffect);
				_sleepEffect = null;
			}
		}
		
		// 石化
		if(sAfParam.STONE_FLG){
			// Plays PETRIFIED_IN only when the stone bit first turns on; Update then moves it to
			// PETRIFIED.
			if (!FLAG_CHECK( ref chrFlag, (int)CHAR_FLAG.STONE_ENABLE )) {
				FLAG_ON( ref chrFlag, (int)CHAR_FLAG.STONE_ENABLE );
				setMotion(MGDef.CHARA3D_MOTION.PETRIFIED_IN);
			}
		}else{
			if (FLAG_CHECK( ref chrFlag, (int)CHAR_FLAG.STONE_ENABLE )) { FLAG_OFF( ref chrFlag, (int)CHAR_FLAG.STONE_ENABLE ); }
			// PETRIFIED_OUT plays only if the piece is actually in a petrify motion, so clearing
			// the flag on a normal piece does nothing visible.
			if (currentMotionIndex == MGDef.CHARA3D_MOTION.PETRIFIED_IN || currentMotionIndex == MGDef.CHARA3D_MOTION.PETRIFIED)
			{
				setMotion(MGDef.CHARA3D_MOTION.PETRIFIED_OUT);
			}
		}
		
		// やけど
		if(sAfParam.BURN_FLG){
			if(!STATUS_ERROR_CHECK(STATUS_ERROR_FLAG.YAKEDO_ENABLE))
			{
				// Adds the burn state and starts its state on its own layer. Update's weight loop
				// then sets how strongly it shows.
				STATUS_ERROR_ON(STATUS_ERROR_FLAG.YAKEDO_ENABLE);
				animator.SetLayerWeight((int)MOTION_LAYER.AFFECT_YAKEDO, 1f);
				animator.Play("an_3DUnit_Yakedo", (int)MOTION_LAYER.AFFECT_YAKEDO);
				animator.SetLayerWeight((int)MOTION_LAYER.AFFECT_YAKEDO, 0f);
			}
			if(!_burnEffect){
				_burnEffect = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_EF3008_L" ), generatePosObj.transform);
			}
		}else{
			if(STATUS_ERROR_CHECK(STATUS_ERROR_FLAG.YAKEDO_ENABLE))
			{
				STATUS_ERROR_OFF(STATUS_ERROR_FLAG.YAKEDO_ENABLE);
			}
			if(_burnEffect != null){
				GameObject.Destroy(_burnEffect);
				_burnEffect = null;
			}
		}
		
		// 毒
		if(sAfParam.POISON_FLG){
			if(!STATUS_ERROR_CHECK(STATUS_ERROR_FLAG.POISON_ENABLE))
			{
				// Same as the burn path, but on the poison layer with the poison state.
				STATUS_ERROR_ON(STATUS_ERROR_FLAG.POISON_ENABLE);
				animator.SetLayerWeight((int)MOTION_LAYER.AFFECT_POISON, 1f);
				animator.Play("an_3DUnit_Poison",(int)MOTION_LAYER.AFFECT_POISON);
				animator.SetLayerWeight((int)MOTION_LAYER.AFFECT_POISON, 0f);
			}
			if(!_poisonEffect){
				_poisonEffect = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_EF3004_L" ), generatePosObj.transform);
			}
		}else{
			if(STATUS_ERROR_CHECK(STATUS_ERROR_FLAG.POISON_ENABLE))
			{
				STATUS_ERROR_OFF(STATUS_ERROR_FLAG.POISON_ENABLE);
			}
			if(_poisonEffect != null){
				GameObject.Destroy(_poisonEffect);
				_poisonEffect = null;
			}
		}
	}
	
	public void setActiveChargeSkillEffect(bool active){
		if(active){
			// Created only if missing, so repeated activation does not stack effects.
			if(_skillRightEffect == null){				
				_skillRightEffect = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_EF5006" ), generatePosObj.transform);
				// 吸収感をモーションで表現すると、特定条件下でキャラ配置が崩れてしまう。またクリスタルアニメーションすれてしまうため、保留としておく。
				// キャラ表現はそのままに。このエフェクトをぶつける2015/8/20

			}
		}else{
			Destroy (_skillRightEffect);
			_skillRightEffect = null;
		}
		
	}
	
	GameObject _sleepEffect = null;
	GameObject _slowEffect = null;
	GameObject _skillRightEffect = null;
	GameObject _poisonEffect = null;
	GameObject _burnEffect = null;
	GameObject _moveNotEffect = null;
	GameObject _actionNotEffect = null;
	
	// 発動中スキルの表示クリア
	public void DeleteSkillEffect(){
		// Destroys only these effect objects. The status list, stone flag and layer weights stay
		// as they are, so Update keeps cycling poison and burn until CreateSkillEffect clears
		// them.
		if( _sleepEffect ){
			Destroy( _sleepEffect );
			_sleepEffect = null;
		}
		
		if( _poisonEffect ){
			Destroy( _poisonEffect );
			_poisonEffect = null;
		}
		
		if( _burnEffect ){
			Destroy( _burnEffect );
			_burnEffect = null;
		}
		
		if( _actionNotEffect ){
			Destroy( _actionNotEffect );
			_actionNotEffect = null;
		}
		
		if( _moveNotEffect ){
			Destroy( _moveNotEffect );
			_moveNotEffect = null;
		}
		
		if( _skillRightEffect ){
			Destroy( _skillRightEffect );
			_skillRightEffect = null;
		}
	}

	public void setIconFrameType( bool isHero, int reality, bool isAwake, int level = 0) {
		// 自身のキャラの場合
		if ( isHero ) {

			// レベルによる派生型使い分け
			int partial = 0;
			// Hero frames vary by level: below 6 there is no suffix, 6 to 8 adds "_01" and 9 or
			// more adds "_02". Example: level 7 gives ..._FRAME_00_01.
			if		( level <  6 ) { partial = 0; }
			else if ( level <  9 ) { partial = 1; }
			else                   { partial = 2; }

			string sub = (partial > 0 ) ? "_0"+partial : string.Empty;
			
			// 覚醒時のみ
			if ( isAwake ) {
				// 覚醒フレーム
				sprIconFrame.sprite = MGManager.PrefabManager.get	<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_FRAME_00" + sub + "_AWAKE" );
				sprHpFrame.sprite   = MGManager.PrefabManager.get	<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_BG_06" );
				sprSkillFrame.sprite= MGManager.PrefabManager.get	<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_BG_05" );
				mngEffect.PlayEffect( new Vector3(0,0,0), "RES_ID_EF5006_L", generatePosObj, null, false );
			}else {
					sprIconFrame.sprite = MGManager.PrefabManager.get	<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_FRAME_00" + sub );
					sprHpFrame.sprite   = MGManager.PrefabManager.get	<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_BG_03" +sub );
					sprSkillFrame.sprite= MGManager.PrefabManager.get	<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_BG_01" +sub );
			}
			
		}else{		
			// 覚醒時のみ
			if ( isAwake ) {
				// 覚醒
				sprIconFrame.sprite = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_FRAME_0" + (int)(reality/10) + "_AWAKE" );
				sprHpFrame.sprite   = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_BG_06" );
				sprSkillFrame.sprite= MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_BG_05" );
				mngEffect.PlayEffect( new Vector3(0,0,0), "RES_ID_EF5006_L", generatePosObj, null, false );
			}else {
				sprIconFrame.sprite = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_FRAME_0" + (int)(reality/10) );
				sprHpFrame.sprite   = MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_BG_04" );
				sprSkillFrame.sprite= MGManager.PrefabManager.get<Sprite>( "RES_ID_UNITY_SPRITE_MAINGAMESCREEN_THUMB_BG_02" );

			}
		}
	}
	
	/**
	 * ステータス上下のアニメーション
	 */
	public void updateBuffDebuffEffect(MGChrParam prm){
		// Compares against the previous values before replacing them, so each call plays at most
		// one up or down state per label on its own layer.
		if(nowMaxHP < prm.HpMax){
			animator.Play("an_3DUnit_HpLabel_Up",(int)MOTION_LAYER.HP_LABEL_UP_DOWN);
		}else if(prm.HpMax < nowMaxHP){
			animator.Play("an_3DUnit_HpLabel_Down",(int)MOTION_LAYER.HP_LABEL_UP_DOWN);
		}

		if(nowMaxAtk < prm.ATK){
			animator.Play("an_3DUnit_AtkLabel_Up",(int)MOTION_LAYER.ATK_LABEL_UP_DOWN);
		}else if(prm.ATK < nowMaxAtk){
			animator.Play("an_3DUnit_AtkLabel_Up",(int)MOTION_LAYER.ATK_LABEL_UP_DOWN);
		}
		// These new values are what Update's label colour logic compares with oldMax and baseMax.
		nowMaxHP = prm.HpMax;
		nowMaxAtk = prm.ATK;
	}
	
	// ダメージ表記	//ダメージ計算は外で行う	// 全体ダメージの場合のみ、座標を多少ずらす。
	public void CreateDamageText(MGChrParam prm, int damage, MGDef.ATTRIBUTE_IMPACT weak = MGDef.ATTRIBUTE_IMPACT.NORMAL, bool isMulti = false){
		// Nothing is shown during save loading or for negative damage. A damage of 0 always uses
		// the normal display, whatever the attribute impact.
		if ( MGManager.SaveManager.IsSaveLoading ){ return; }
		
		if( damage >= 0 ){
			GameObject obj = null;
			string resID   = string.Empty;
			Vector3 pos    = prm.getNguiScreenPosition();	// Unityの2D座標(NGUI座標)
			
			if( damage < 1 ) {
				resID = "RES_ID_UIOBJECTMAINGAME_DAMAGEDISP";
			}else{
				switch( weak ){
				case MGDef.ATTRIBUTE_IMPACT.NORMAL:
					resID = "RES_ID_UIOBJECTMAINGAME_DAMAGEDISP";
					break;
				// STRONG maps to the weak-damage display and WEAK maps to the resist display.
				case MGDef.ATTRIBUTE_IMPACT.STRONG:
					resID = "RES_ID_UIOBJECTMAINGAME_WEAKDAMAGEDISP";
					break;
				case MGDef.ATTRIBUTE_IMPACT.WEAK:
					resID = "RES_ID_UIOBJECTMAINGAME_RESISTDAMAGEDISP";
					break;
				}
			}
			
			obj = CreateWork( MGManager.PrefabManager.get<GameObject>( resID ), MGManager.NguiEffectRoot, pos );
			// Used for damage hitting several targets: it shifts x and y by a random amount in
			// -20..20 so overlapping numbers spread out.
			if(isMulti){
				float xx = obj.transform.localPosition.x + MGManager.StandaloneRandom.GetRangeNumber(-20, 20);
				float yy = obj.transform.localPosition.y + MGManager.StandaloneRandom.GetRangeNumber(-20, 20);
				obj.transform.localPosition = new Vector2(xx, yy);
			}
			
			MGObject_DamageDisp cmp = obj.gameObject.GetComponent<MGObject_DamageDisp>();
			cmp.SetParam( damage );
		}
	}
	
	/// <summary>
	/// テキスト表示
	/// </summary>
	/// <param name="prm">Prm.</param>
	/// <param name="text">Text.</param>
	/// <param name="color">Color.</param>
	public void CreateText(MGChrParam prm, string text, MGObject_TextBase.TEXT_COLOR color = default(MGObject_TextBase.TEXT_COLOR))
	{
		// Skipped during save loading. Otherwise it spawns the text on the NGUI effect root at the
		// character's NGUI screen position.
		if ( MGManager.SaveManager.IsSaveLoading ){ return; }
		
		Vector3 pos    = prm.getNguiScreenPosition();	// Unityの2D座標(NGUI座標)
		GameObject obj = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_UIOBJECTMAINGAME_EFFECTDISP" ), MGManager.NguiEffectRoot, pos );

		MGObject_TextBase cmp = obj.gameObject.GetComponent<MGObject_TextBase>();
		cmp.SetParam( text, color );
	}
	
	public void CreateHuntRaitoText(MGChrParam prm, int raito, MGObject_TextBase.TEXT_COLOR color = default(MGObject_TextBase.TEXT_COLOR))
	{
		// Created once as a child of the portrait at a fixed local offset. Later calls only update
		// the shown ratio.
		if(_huntRaitoText == null){
			Vector3 pos    = prm.getNguiScreenPosition();	// Unityの2D座標(NGUI座標)
			_huntRaitoText = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_MGOBJECT_HUNTRAITOTEXT" ), sprUnit.gameObject.transform );
			_huntRaitoText.transform.localPosition = new Vector3(0.5f, 0.57f, -0.05f);
		}
		_huntRaitoText.GetComponent<MGObject_HuntRaitoText>().setParam( raito ,prm.IsNotHave);
	}
	
	/// <summary>
	/// The overload with no parameters destroys the ratio text, so the next call with parameters
	/// creates it again.
	/// </summary>
	public void CreateHuntRaitoText()
	{
		if(_huntRaitoText != null){
			Destroy(_huntRaitoText);
			_huntRaitoText = null;
		}
	}
		
	public void setCloneStart(bool isMain = true){
	
		// If a clone already exists, this only cancels a pending close, so the clone stays instead
		// of being destroyed when its tween ends.
		if(cloneIsAlive){
			cloneCloseRequest = false;
			return;
		}
		// Cloneの作成
		createClone();

		cloneUnit.SetActive(true);
		SpriteRenderer spr = cloneUnit.transform.GetComponent<SpriteRenderer>();
		Color cloneColor;
		if(isMain){
			cloneColor = new Color(1f, 1f, 1f, 0.5f);
			spr.material = cloneMaterial;
		}else{
			cloneColor = new Color(1f, 1f, 1f, 0.5f);
			spr.material = cloneSubMaterial;
		}
		
		spr.color = cloneColor;
		spr.sortingLayerName = "CharUnitClone";
		
		// Applies the same colour, material and sorting layer to every descendant sprite of the
		// clone.
		setCloneMaterialInChild(cloneUnit.transform, cloneColor, spr.material, "CharUnitClone");
		
		//自分のモーションを止める
		animator.enabled = false;
		//自分の見た目を消す
		objSprUnit.SetActive( false );
		generatePosObj.SetActive( false );
		
		// Lifts every other child 100 units up to move it out of view. onFinishMoveClonePosition
		// lowers the same children by 100, so the two loops must skip the same names.
		foreach( Transform childTrans in transform ){
			if(childTrans.name != "AnimationRoot" && childTrans.name != "sprUnit(Clone)"){
				childTrans.transform.position = new Vector3(childTrans.transform.position.x, childTrans.transform.position.y + 100f, childTrans.transform.position.z);
			}
		}

		cloneIsAlive = true;
	}
	
	//クローンをはじいて消す
	public void setCloneClose(){
		// Sets the request flag, then tweens the clone back to this piece's origin; the finish
		// callback destroys it.
		cloneCloseRequest = true;
		setClonePos(transform.TransformPoint(0f, 0f, 0f), true);
	}
	
	//クローンを移動
	public void setClonePos(Vector3 pos, bool isAnimation = false){
		// Ignored when no clone exists. When animated, it tweens over 0.1 s and calls
		// onFinishMoveClonePosition at the end.
		if(!cloneIsAlive){return;}
		if(isAnimation){
			twnClonePos = TweenPosition.Begin( cloneUnit, 0.1f, pos, true );		//Vector系の計算類は親の影響をつけられるヨ
			EventDelegate.Set(twnClonePos.onFinished, onFinishMoveClonePosition);
		}else{
			cloneUnit.transform.position = pos;
		}
	}
	
	public bool isCloneAlive( ){
		return cloneIsAlive;
	}

	private void onFinishMoveClonePosition()
	{
		// Runs only when a close was requested. It destroys the clone, turns the Animator and
		// hidden objects back on and lowers the children lifted in setCloneStart.
		if(cloneCloseRequest){
			cloneCloseRequest = false;
			Destroy(cloneUnit);
			cloneUnit = null;
			cloneIsAlive = false;
			//自分のモーションを再開
			animator.enabled = true;
			//自分の見た目を復活
			objSprUnit.SetActive( true );
			generatePosObj.SetActive( true );
			
			foreach( Transform childTrans in transform ){
				if(childTrans.name != "AnimationRoot" && childTrans.name != "sprUnit(Clone)"){
					childTrans.transform.position = new Vector3(childTrans.transform.position.x, childTrans.transform.position.y - 100f, childTrans.transform.position.z);
				}
			}
		}
	}

	private void createClone(){
		// Removes any earlier clone first, so only one copy exists.
		if( cloneUnit != null ) {
			Destroy(cloneUnit);
			cloneUnit = null;
		}
		if( cloneUnit == null ){
			// Copies the sprite unit under this object at unit scale and at this object's origin,
			// with the copy's sprCursor child hidden.
			cloneUnit = GameObject.Instantiate(objSprUnit) as GameObject;
			cloneUnit.transform.parent = this.gameObject.transform;
			cloneUnit.transform.localScale = new Vector3(1f, 1f, 1f);

			Vector3 cPos = transform.TransformPoint(0, 0, 0);			//TransForm座標取得
			cloneUnit.transform.position = cPos;
			Transform cursorTrans = cloneUnit.transform.FindChild("sprCursor");
			if(cursorTrans != null){
				cursorTrans.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Visits every descendant depth-first through recursion, not only direct children.
	/// </summary>
	private void setCloneMaterialInChild(Transform trans, Color color, Material material, string sortingLayerName){
		foreach(Transform childTrans in trans){
			SpriteRenderer spr = childTrans.GetComponent<SpriteRenderer>();
			if(spr != null){
				spr.material = material;
				spr.color = color;
				spr.sortingLayerName = sortingLayerName;
			}
			setCloneMaterialInChild(childTrans, color, material, sortingLayerName);
		}
	}

	//クリスタル生成通知
	public void SetCaptureCrystal (bool isSuccess, API_battle_getBattleInfo.captureItemInfo item) {		
		// Read later by the generateEffect and generateUnitEffect callbacks; null means no crystal
		// is set up.
		this.captureItem = item;
	}
	
	public void CreateCanNotCaptureEffect()
	{
		// Attached above generatePosObj, with its target component pointed at the stage's 3D
		// camera.
		_canNotCaptureEffect = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_MGOBJECT_CANNOTHUNT" ), generatePosObj.transform, new Vector3(0f, 0.1f, 0f) );
		_canNotCaptureEffect.GetComponent<MGObject_Target>().targetCamera = MGManager.StageInfo.camera3D.GetComponent<UnityEngine.Camera>();
	}
	
	public void DeleteCanNotCaptureEffect()
	{
		Destroy (_canNotCaptureEffect);
		_canNotCaptureEffect = null;
	}
	
	//ステータスUPのカラーエフェクト
	public void CreateSPColorEffect()
	{
		// Spawned under this piece at its origin, with a sound played at the same time.
		var eff = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_EFFECT_MGSPCOLOR" ), transform, Vector3.zero );
		//エフェクトを作ると同時に音も鳴らす
		MGManager.PlaySound("RES_ID_SE_BATTLE_RARE_ADVENT");
	}

	/// <summary>
	/// エントリー時に起こるエフェクト
	/// </summary>
	/// <returns>The effect.</returns>
	public IEnumerator EntryEffect(MGChrParam prm, bool isBoss, bool isSPColor){

		// ボスの場合は専用モーション
		if( prm.IsBoss ) {
			// スタート位置へカメラフォーカス
			MGManager.StageInfo.set3dCameraMotion(prm.FieldNumber, prm.IsEnemy, 42f);

			// ターゲットエフェクト表示（ngui座標渡す）
			Vector3 targetEffPos = MGManager.StageInfo.getFieldPosNgui(prm.FieldNumber, prm.IsEnemy);
			GameObject obj = CreateWork( MGManager.PrefabManager.get<GameObject>( "RES_ID_MGCUTIN_WDTARGET" ), MGManager.NguiEffectRoot, targetEffPos );

			if( obj != null ){
				nguiFieldFitter cmp = obj.GetComponent<nguiFieldFitter>();
				if( cmp != null ){
					// Marks the cut-in as an enemy slot and gives it the field number so it
					// follows that field position.
					cmp.isEnemy = true;
					cmp.fieldNumber = prm.FieldNumber;
				}
			}
			
			yield return StartCoroutine( MGManager.LWFManager.PlayLWF(MGLWFManager.LWF_DIV.WANTED) );

			yield return MGManager.WaitTime(0.3f);
			
			// Polls once per frame until the parameter reports standby.
			while(!prm.IsStandby()){
				yield return 0;
			}
			
			// カメラモーション解除
			MGManager.StageInfo.reset3dCameraMotion();
		}

		// The special-colour entry plays only in quest battles, for enemies, when hunting is
		// allowed and the parameter has special colour. It then waits 0.75 s.
		if ( MGManager.BattleData.BTType == Competition_Data.BattleType.Quest && prm.IsEnemy && !MGManager.BattleInfo.IsNoHuntAction && prm.IsSPColor )
		{
			prm.CreateSPColorEffect();
			yield return MGManager.WaitTime(0.75f);
		}

		yield return 0;
	}

}
