/*
 * Loads a mini character prefab by motion name, places one instance under playerCharaRoot and
 * passes motion and visibility requests to its MiniCharacterController. loadMiniChara saves the
 * previous names and stores the new ones. It starts LoadCoroutine only when something changed.
 * While a load runs, isLoading blocks further calls until both the prefab and the controller's
 * avatar image are ready. When loading ends, initMotion runs, and subclasses can override it.
 */
using UnityEngine;
using System.Collections;
using WeldaNex;

/// <summary>
/// キャラミニキャラクラス
/// </summary>
public class MiniCharaManagerBase : SACustomBehaviour {
    /// <summary>
    /// ミニキャラ表示する画面でPrefabを生成したい対象
    /// </summary>
    [SerializeField]
    public GameObject playerCharaRoot;
    
    /// <summary>
    /// ロード中かどうか
    /// </summary>
    protected bool isLoading;
    
    /// <summary>
    /// playerCharaRootで生成する対象自身
    /// </summary>
    protected GameObject playerMiniCharaObj;

    /// <summary>
    /// 生成したミニキャラ
    /// </summary>
    protected MiniCharacterController _playerMiniCharacter;

    //--------------------------------------------
    [Header("----------ここまではGUIで設定するデータ------------")]
    //--------------------------------------------

    /// <summary>
    /// ミニキャラ用のローダー
    /// </summary>
    protected SAResourceLoadHelper _loader = new SAResourceLoadHelper();


    /// <summary>
    /// 1フレーム前のモーションファイル名
    /// </summary>
    protected string oldMotionName = string.Empty;
    
    /// <summary>
    /// モーションファイル名
    /// </summary>
    protected string motionName = string.Empty;

    /// <summary>
    /// 1フレーム前の変更対象img名
    /// </summary>
    protected string oldCharaImageName = string.Empty;

    /// <summary>
    /// 変更対象img名
    /// </summary>
    protected string charaImageName = string.Empty;

	/// <summary>
	/// ロードが終了しているかどうか
	/// </summary>
	public bool IsLoading
	{
	    get { return isLoading;}
	}

    /// <summary>
    /// Start event
    /// </summary>
    public IEnumerator Start() {
        // Yields one frame only while a load is in progress; otherwise Start ends at once.
        if(isLoading == true)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Update event
    /// </summary>
    public virtual void Update() {
    }

	/// <summary>
	/// 初期モーションを再生
	/// </summary>
	public virtual void initMotion() {
		// Shows the character, which the controller's avatar image swap leaves hidden.
		_playerMiniCharacter.setDisplay(true);
	}

	/// <summary>
	/// ミニキャラ情報読み込み
	/// </summary>
	/// <param name="motionName">MiniCharaのモーションファイル名</param>
	/// <param name="charaImageName">MiniCharaの変更対象img名</param>
	public void loadMiniChara(string motionName,string charaImageName) {
		// Calls made while a load runs are dropped, not queued.
		if(isLoading) return;
		// The resource id prefix is added here, so an empty motion name becomes "RES_ID_", which
		// LoadCoroutine treats as no motion.
		motionName = "RES_ID_" + motionName;
        oldMotionName = this.motionName;
        oldCharaImageName = this.charaImageName;
        
		this.motionName = motionName;
		this.charaImageName = charaImageName;
        
        // A repeat of the same motion and image pair keeps the current character and starts no
        // load.
        if(this.motionName == oldMotionName && this.charaImageName == oldCharaImageName)
        {
            return;
        }

		isLoading = true;
		StartCoroutine(LoadCoroutine());
	}

	/// <summary>
	/// ミニキャラ生成
	/// </summary>
	private IEnumerator LoadCoroutine() {
        if (motionName == "RES_ID_")
		{
			AppDebug.Log("ミニキャラのモーションファイル名指定がないので表示しません");
			isLoading = false;
			yield break;
		}
        
		// The prefab is requested only when the motion changed; an image-only change reuses the
		// prefab the loader already holds.
		if(motionName != oldMotionName)
        {
            _loader.Request<GameObject>(motionName);
            while(_loader.IsLoadEnd == false)
            {
                yield return 0;
            }
        }

		if (playerCharaRoot != null) {
			if (playerMiniCharaObj != null) {
				// Only one instance is kept: the previous one is destroyed before the new one is
				// made.
				Destroy(playerMiniCharaObj);
			}
			// Passes the loaded prefab, the root's transform and a zero vector to CreateWork, then
			// shrinks the result to half size.
			playerMiniCharaObj = CreateWork(_loader.Get<GameObject>(motionName), playerCharaRoot.transform, new Vector3(0,0,0));
			playerMiniCharaObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			_playerMiniCharacter = playerMiniCharaObj.AddComponent<MiniCharacterController>();
			// Setting the image name right after AddComponent works because the controller reads
			// it in its Start, which Unity runs later rather than inside AddComponent.
			_playerMiniCharacter.charaImageName = charaImageName;
			// Waits until the controller has finished or skipped its avatar image swap.
			while(_playerMiniCharacter.isLoading)
            {
                yield return 0;
            }
		}
		isLoading = false;

		initMotion();
	}

	/// <summary>
	/// ミニキャラのモーションを変更
	/// </summary>
	/// <param name="motion">Motion type.</param>
	/// <param name="times">Times play.</param>
	/// <param name="callback">Callback.</param>
	public void ChangeMotion(bool isEnemy, MiniCharacterController.MOTION_TYPE motion, MiniCharacterController.TIMES_PLAY times, MiniCharacterController.SS5MotionCallback callback = null) {
		MiniCharacterController chara = _playerMiniCharacter;
        // Requests for an enemy are ignored; only the player's mini character is driven here.
        if(isEnemy == true)
		{
			return;
		}
        
        if (chara == null)
		{
            return;
		}
        chara.ChangeMotion(motion, times, callback);
	}

	/// <summary>
	/// ミニキャラの表示・非表示を設定
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void SetMiniCharaActive( bool value )
	{
        if(_playerMiniCharacter != null)
        {
            _playerMiniCharacter.setDisplay( value );
        }
	}
}
