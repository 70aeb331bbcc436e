/*
 * Plays named SpriteStudio motions on a mini character and swaps its avatar texture before it is
 * first shown. On Start it finds the parts root among itself and its children and makes sure an
 * ImageChanger exists. It then loads the texture and UV data for charaImageName, or clears
 * isLoading at once if there is no parts root or no name. After a swap the character stays hidden
 * and, on success, loops IDLE; isLoading then turns false so an owner polling it can show the
 * character. ChangeMotion looks up each MOTION_TYPE's animation name in motionDataTable and picks
 * the play end handler: the caller's callback, or a return to looping IDLE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;

/// <summary>
/// クエスト中、クエスト終了後に表示するキャラのAiniCharacter
/// </summary>
public class MiniCharacterController : MonoBehaviour {
	/// <summary>
	/// ミニキャラのモーションタイプ
	/// </summary>
	public enum MOTION_TYPE {
		/// <summary>
		/// Each member is used only as a key into motionDataTable, so the numeric value of a member
		/// does not decide which animation plays.
		/// </summary>
		ANGRY,	// 待機_怒る(miniキャラダメ)
		SUMMON,	// 召喚募集
		BAD,	// 待機_口答え
		DMG,	// ダメージ
		DOWN,	// KO
		DWN_L,	// マルチKO
		GOOD,	// 待機_誉める(miniキャラOKかも)
		IDLE,	// 待機
		SLEEP,	// 待機時間遷移エフェクト（待機状態にする）
		WAKE,	// 朝の目覚め
        AUTO_IN,  //偵察戦闘のオートモードアイコンを出す
        AUTO_OUT, //偵察戦闘のオートモードアイコンを解除する
		WIN,	// ハウス説明待機
		IDLE_MYPAGE,	// マイページ待機
		PRESENT_NORMAL,	// 入手（ガチャギフト、証、ドロップ品）
		PRESENT_NORMAL_L,	// 入手（ガチャギフト、証、ドロップ品）ループ
		PRESENT_NORMAL_AFTER,	// 入手（ガチャギフト、証、ドロップ品）遷移
		PRESENT_NORMAL_2,	// 入手　連続で１回目（ガチャギフト、証、ドロップ品）
		PRESENT_NORMAL_2_L,	// 入手　連続で１回目（ガチャギフト、証、ドロップ品）ループ
		PRESENT_NORMAL_2_AFTER,	// 入手　連続で１回目（ガチャギフト、証、ドロップ品）遷移
		PRESENT_PREMIUM,	// 入手（限定シリアルコード）
		PRESENT_PREMIUM_L,	// 入手（限定シリアルコード）ループ
		PRESENT_PREMIUM_AFTER,	// 入手（限定シリアルコード）遷移
		PRESENT_PREMIUM_2,	// 入手　連続で(限定シリアルコード）
		PRESENT_PREMIUM_2_L,	// 入手　連続で(限定シリアルコード）ループ
		PRESENT_PREMIUM_2_AFTER,	// 入手　連続で(限定シリアルコード）１回目遷移
		PRESENT_PRIZE,	// 入手　大喜び（稽古賞、アフィリエイト８連賞品、「ガチャで全て当たる」の位３～８文字
		PRESENT_PRIZE_L,	// 入手　大喜び（稽古賞、アフィリエイト８連賞品、「ガチャで全て当たる」の位３～８文字ループ
		PRESENT_PRIZE_AFTER,	// 入手　大喜び（稽古賞、アフィリエイト８連賞品、「ガチャで全て当たる」の位３～８文字遷移
		PRESENT_APOLOGY,	// 入手（詫びアイテム）
		PRESENT_APOLOGY_L,	// 入手（詫びアイテム）ループ
		PRESENT_APOLOGY_AFTER,	// 入手（詫びアイテム）遷移
		PRESENT_REWARD,	// 報酬RankUp、Evolve、合成完了
		PRESENT_REWARD_L,	// 報酬RankUp、Evolve、合成完了ループ
		PRESENT_REWARD_AFTER,	// 報酬RankUp、Evolve、合成完了遷移
		PRESENT_UNIVERSAL,	// 汎用（ストーリー、レイド、ハウス）
		PRESENT_UNIVERSAL_L,	// 汎用（ストーリー、レイド、ハウス）ループ
		PRESENT_UNIVERSAL_AFTER,	// 汎用（ストーリー、レイド、ハウス）遷移
	}

	/// <summary>
	/// モーションの再生回数
	/// </summary>
	public enum TIMES_PLAY {
		/// <summary>
		/// These values are cast straight to the play count in ChangeMotion, so LOOP passes 0 and
		/// ONCE passes 1.
		/// </summary>
		LOOP = 0,
		ONCE = 1,
		TWICE = 2,
		TRIPLE = 3,
	}
   
    /// <summary>
    /// モーションごとのデータ id
    /// </summary>
    static Dictionary<MOTION_TYPE, string> motionDataTable = new Dictionary<MOTION_TYPE, string>{
        {MOTION_TYPE.ANGRY                        ,"angry"                          },
        {MOTION_TYPE.SUMMON                       ,"summon"                         },
        {MOTION_TYPE.BAD                          ,"bad"                            },
        {MOTION_TYPE.DMG                          ,"dmg"                            },
        {MOTION_TYPE.DOWN                         ,"dwn"                            },
        {MOTION_TYPE.DWN_L                        ,"dwn_l"                          },
        {MOTION_TYPE.GOOD                         ,"good"                           },
        {MOTION_TYPE.IDLE                         ,"idl"                            },
        {MOTION_TYPE.SLEEP                        ,"sleep"                          },
        {MOTION_TYPE.WAKE                         ,"wake"                           },
        {MOTION_TYPE.AUTO_IN                      ,"auto_in"                        },
        {MOTION_TYPE.AUTO_OUT                     ,"auto_out"                       },
        {MOTION_TYPE.WIN                          ,"win"                            },
        {MOTION_TYPE.IDLE_MYPAGE                  ,"idl_myp"                        },
        {MOTION_TYPE.PRESENT_NORMAL               ,"present_normal"                 },	
        {MOTION_TYPE.PRESENT_NORMAL_L             ,"present_normal_l"               },	
        {MOTION_TYPE.PRESENT_NORMAL_AFTER         ,"present_normal_after"           },	
        {MOTION_TYPE.PRESENT_NORMAL_2             ,"present_normal_2"               },	
        {MOTION_TYPE.PRESENT_NORMAL_2_L           ,"present_normal_2_l"             },	
        {MOTION_TYPE.PRESENT_NORMAL_2_AFTER       ,"present_normal_2_after"         },	
        {MOTION_TYPE.PRESENT_PREMIUM              ,"present_premium"                },	
        {MOTION_TYPE.PRESENT_PREMIUM_L            ,"present_premium_l"              },	
        {MOTION_TYPE.PRESENT_PREMIUM_AFTER        ,"present_premium_after"          },	
        {MOTION_TYPE.PRESENT_PREMIUM_2            ,"present_premium_2"              },	
        {MOTION_TYPE.PRESENT_PREMIUM_2_L          ,"present_premium_2_l"            },	
        {MOTION_TYPE.PRESENT_PREMIUM_2_AFTER      ,"present_premium_2_after"        },	
        {MOTION_TYPE.PRESENT_PRIZE                ,"present_prize"                  },	
        {MOTION_TYPE.PRESENT_PRIZE_L              ,"present_prize_l"                },	
        {MOTION_TYPE.PRESENT_PRIZE_AFTER          ,"present_prize_after"            },	
        {MOTION_TYPE.PRESENT_APOLOGY              ,"present_apology"                },	
        {MOTION_TYPE.PRESENT_APOLOGY_L            ,"present_apology_l"              },	
        {MOTION_TYPE.PRESENT_APOLOGY_AFTER        ,"present_apology_after"          },	
        {MOTION_TYPE.PRESENT_REWARD               ,"present_reward"                 },	
        {MOTION_TYPE.PRESENT_REWARD_L             ,"present_reward_l"               },	
        {MOTION_TYPE.PRESENT_REWARD_AFTER         ,"present_reward_after"           },	
        {MOTION_TYPE.PRESENT_UNIVERSAL            ,"present_universal"              },	
        {MOTION_TYPE.PRESENT_UNIVERSAL_L          ,"present_universal_l"            },	
        {MOTION_TYPE.PRESENT_UNIVERSAL_AFTER      ,"present_universal_after"        }
    };

    /// <summary>
    /// ロード中かどうか
    /// </summary>
	public bool isLoading = true;

    /// <summary>
    /// コールバック
    /// </summary>
	private SS5MotionCallback _callbackFunc;

    /// <summary>
    /// ミニキャラの紐づくss5
    /// </summary>
	private Script_SpriteStudio_PartsRoot _characterSS;

	/// <summary>
	/// ローダー
	/// </summary>
    private SAResourceLoadHelper loader = new SAResourceLoadHelper();

#region startScene
	/// <summary>
	/// 変更する画像ファイル名
	/// </summary>
	public string charaImageName = string.Empty;
	/// <summary>
	/// アバター画像を変更するコンポネート
	/// </summary>
	public ImageChanger imageChanger;
	#endregion

	/// <summary>
	/// アバターテクスチャファイル名
	/// </summary>
	private string avatarTexName = string.Empty;

	/// <summary>
	/// アバターUVファイル名
	/// </summary>
    private string avatarUvName = string.Empty;

    /// <summary>
    /// start event
    /// </summary>
	private void Start()
	{
		// Finds the parts root on this object or any child; if none is found, ChangeMotion and
		// setDisplay do nothing and changeAvatar only clears isLoading.
		_characterSS = GetComponentInChildren<Script_SpriteStudio_PartsRoot> ();
		if (imageChanger == null) {
			// Adds an ImageChanger when none was assigned, so changeAvatarMain has one to call.
			imageChanger = gameObject.AddComponent<ImageChanger>();
		}
		changeAvatar();
	}

	/// <summary>
	/// アバター切り替え
	/// </summary>
	public void changeAvatar()
	{
		// A swap needs both a parts root and an image name; without either, the swap is skipped
		// and loading ends immediately.
		if( _characterSS != null && charaImageName != string.Empty)
		{
			StartCoroutine(changeAvatarMain());
		}
		else
		{
			isLoading = false;
		}
	}

	/// <summary>
	/// change callback
	/// </summary>
	/// <param name="isSuccess">If set to <c>true</c> is success.</param>
	public void ImageChangeFinishCallback(bool isSuccess)
	{
		// Either result leaves the character hidden, and the owner shows it later through
		// setDisplay; only a successful swap also starts the looping IDLE motion.
		if (isSuccess) {			
			_characterSS.FlagHideForce = true;
			ChangeMotion(MOTION_TYPE.IDLE, TIMES_PLAY.LOOP);
		} else {
			_characterSS.FlagHideForce = true;
		}

		// Cleared last, after the hide flag and motion are set, so a poller such as
		// MiniCharaManagerBase sees a finished state.
		isLoading = false;
	}

	/// <summary>
	/// ミニキャラのモーションを変更します
	/// </summary>
	/// <param name="motion">Motion.</param>
	/// <param name="times">Times.</param>
	/// <param name="callback">Callback.</param>
    public void ChangeMotion(MOTION_TYPE motion, TIMES_PLAY times, SS5MotionCallback callback = null )
	{
        // Without a parts root the request is dropped and the callback is not called.
        if (_characterSS == null)
        {
            return;
        }

		// The callback is stored even when null, replacing any earlier one.
		_callbackFunc = callback;
        if(callback != null)
        {
			// With a callback, play end runs SS5MotionCallBack, which forwards to it; without one,
			// ResetMiniCharaMotion returns the character to IDLE.
			_characterSS.FunctionPlayEnd = SS5MotionCallBack;
        }
        else
        {
			_characterSS.FunctionPlayEnd = ResetMiniCharaMotion;
        }
		// The animation index comes from the motion's name in motionDataTable, which has an entry
		// for every MOTION_TYPE member. The play count is the TIMES_PLAY value as an int, and the
		// remaining arguments are the same on every call.
		_characterSS.AnimationPlay(
			_characterSS.AnimationGetIndexNo (motionDataTable[motion]),
			(int)times,
			0,
			1.0f,
			Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
			"",
			int.MinValue,
			"",
			int.MaxValue
			);
	}

	/// <summary>
	/// SS5モーションコールバック
	/// </summary>
	/// <returns><c>true</c>, if motion call back was Ssed, <c>false</c> otherwise.</returns>
	/// <param name="ObjectControl">Object control.</param>
	public bool SS5MotionCallBack(
		GameObject ObjectControl
	) {
		// The stored callback is read at play end, so a later setSS5MotionCallback changes what
		// runs; the method returns true whether or not a callback is set.
		if (_callbackFunc != null)
		{
			_callbackFunc(ObjectControl);
		}
		return true;
	}

	/// <summary>
	/// SS5モーションコールバックを設定
	/// </summary>
	public void setSS5MotionCallback(SS5MotionCallback callback) {
		// Takes effect only while play end is routed to SS5MotionCallBack, which happens after a
		// ChangeMotion call that passed a callback.
		_callbackFunc = callback;
	}

	/// <summary>
	/// ミニキャラのモーションをアイドルに戻す関数
	/// </summary>
	/// <param name="ObjectControl">Object control.</param>
	public bool ResetMiniCharaMotion(
		GameObject ObjectControl
		) {
		// Reads the parts root from the object passed at play end, not from _characterSS, and
		// returns false if that object has none.
		Script_SpriteStudio_PartsRoot ss5play = ObjectControl.GetComponent<Script_SpriteStudio_PartsRoot> ();
		if(ss5play == null ) {
			return false;
		}
		// Plays IDLE with a count of 0, the same value TIMES_PLAY.LOOP casts to.
		ss5play.AnimationPlay(
			ss5play.AnimationGetIndexNo (motionDataTable[MOTION_TYPE.IDLE]),
			0,
			0,
			1.0f,
			Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
			"",
			int.MinValue,
			"",
			int.MaxValue
		);
		return true;
	}

    /// <summary>
    /// set display
    /// </summary>
    /// <param name="isDisplay">If set to <c>true</c> is display.</param>
	public void setDisplay( bool isDisplay = true ) 
	{
        if(_characterSS != null)
        {
            // The hide flag is the inverse of isDisplay: true shows the character and false hides
            // it.
            _characterSS.FlagHideForce = ( isDisplay ) ? false : true;
        }
	}


#region changeAvatar
	/// <summary>
	/// アバターを変更する
	/// </summary>
	public IEnumerator changeAvatarMain()
	{
		// 画像の切り替え
        _characterSS.FlagHideForce = true;
        
		// Adds an "I" prefix when it is missing: "123" becomes "I123" while "I123" stays as is,
		// and the field keeps the prefixed value.
		if (charaImageName.StartsWith ("I") == false) {
			charaImageName = "I" + charaImageName;
		}
        
        // With "I123" the ids are "RES_ID_I123_TEX" and "RES_ID_I123_UV".
        avatarTexName = "RES_ID_" + charaImageName + "_TEX";
        avatarUvName  = "RES_ID_" + charaImageName + "_UV";
        loader.Request<Texture2D>(avatarTexName);
        loader.Request<TextAsset>(avatarUvName);
        // Waits frame by frame until the shared loader reports IsLoadEnd after both requests.
        while( loader.IsLoadEnd == false )
        {
            yield return null;
        }
        
		Texture2D tex = loader.Get<Texture2D>(avatarTexName);
		TextAsset json = loader.Get<TextAsset>(avatarUvName);
		// ReplaceImage receives ImageChangeFinishCallback, which ends the load state; isLoading
		// stays true until that callback runs.
		imageChanger.ReplaceImage (_characterSS, tex, json, ImageChangeFinishCallback);
	}

#endregion

	/// <summary>
	/// SS5モーションコールバック
	/// </summary>
	public delegate void SS5MotionCallback(GameObject ObjectControl);
}
