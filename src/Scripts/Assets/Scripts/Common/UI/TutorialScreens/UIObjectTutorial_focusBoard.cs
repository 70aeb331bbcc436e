/*
 * Shows a tutorial highlight over a battle field panel, optionally with an animated arrow and
 * finger pointing to a second panel. Callers use one of the Setup overloads, which either resolve
 * panel indexes to positions through MGManager.StageInfo or take positions directly. All three
 * funnel into SetupMain for sprites, placement and looping iTween motion. The isUsed flag and
 * isSame let an owning page reuse a matching board across steps or discard it, and Update keeps a
 * single-panel board following its panel each frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Class UIObjectTutorial_focusBoard.
/// </summary>
public class UIObjectTutorial_focusBoard : MonoBehaviour
{
    #region UI変数宣言
    [SerializeField] private Transform _basePanel;      //!< 基点パネル
    [SerializeField] private Transform _fingerObject;   //!< 指オブジェクト
    [SerializeField] private GameObject _arrowLarge;    //!< 大矢印オブジェクト
    [SerializeField] private UISprite _arrowSmall;      //!< 小矢印オブジェクト
    [SerializeField] private Transform _arrowRoot;      //!< 矢印ルートオブジェクト

    [SerializeField] private UISprite _sprtTargetPanel; //!< 注目パネル
    [SerializeField] private UISprite _sprtBasePanel;   //!< 基点パネル
    [SerializeField] private UISprite _sprtArrowLarge;  //!< 大矢印オブジェクト
    [SerializeField] private UISprite _sprtArrowSmall;  //!< 小矢印オブジェクト

    #endregion

    #region ユーザー変数宣言
    /// <summary>
    /// Chooses the enemy or player sprite set in SetupMain and is compared in isSame.
    /// </summary>
    private bool _isEnemy;
    /// <summary>
    /// Cleared by every Setup and by ReUse; an owning page can set it to mark the board as a
    /// candidate for removal.
    /// </summary>
    private bool _isUsed = false;

    //パネル位置情報
    private int _targetPanelIndex = -1;
    /// <summary>
    /// Both indexes stay -1 for the position-based overloads; a negative base index means no arrow
    /// target, and Update then treats the board as following the target panel.
    /// </summary>
    private int _basePanelIndex = -1;

    #endregion

    #region プロパティ
    /// <summary>Gets and Sets the is used.</summary>
    /// <value>The is used.</value>
    public bool isUsed { set { _isUsed = value; } get { return _isUsed; } }
    #endregion

    #region ユーザー関数定義

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        if (MGManager.Instance != null)
        {
            // Only single-panel boards are repositioned here; a board with an arrow keeps the
            // position given at setup, because its base offset was computed from that start point.
            if (_basePanelIndex < 0)
            {
                Vector3 panelpos = MGManager.StageInfo.getFieldPosNgui(_targetPanelIndex, _isEnemy);
                transform.localPosition = panelpos;
            }
        }
        // The large arrow's local x is animated from 0 toward the arrow length, so matching the
        // small sprite's width to it stretches the arrow body behind the moving head.
        _arrowSmall.width = (int)_arrowLarge.transform.localPosition.x;

    }

  /// <summary>
  /// 初期化主処理関数
  /// </summary>
  /// <param name="isEnemy"></param>
  /// <param name="startPos"></param>
  /// <param name="useEndPos"></param>
  /// <param name="endPos"></param>
  private void SetupMain(bool isEnemy, Vector3 startPos, bool useEndPos, Vector3 endPos)
    {
        _isEnemy = isEnemy;

        if (_isEnemy)
        {
            _sprtTargetPanel.spriteName = "TutorialScreen_bg_02_02";
            _sprtBasePanel.spriteName = "TutorialScreen_bg_02_01";
            _sprtArrowLarge.spriteName = "TutorialScreen_deco_arrow_02_01";
            _sprtArrowSmall.spriteName = "TutorialScreen_deco_arrow_02_02";
        }
        else
        {
            _sprtTargetPanel.spriteName = "TutorialScreen_bg_01_02";
            _sprtBasePanel.spriteName = "TutorialScreen_bg_01_01";
            _sprtArrowLarge.spriteName = "TutorialScreen_deco_arrow_01_01";
            _sprtArrowSmall.spriteName = "TutorialScreen_deco_arrow_01_02";
        }
        transform.localPosition = startPos;

        // The finger stays hidden only for an enemy board that has an arrow; in every other case
        // it is shown.
        _fingerObject.gameObject.SetActive(!isEnemy || !useEndPos); 
        if (useEndPos == true)
        {
            _basePanel.localPosition = endPos;
            _basePanel.gameObject.SetActive(true);

            _arrowRoot.gameObject.SetActive(true);
            Vector3 startVec = new Vector3(0.0f, 0.0f, 0.0f);
            // The end point is relative to this board, so the start is the origin. The rotation
            // turns the arrow's default +x direction toward the end point: for an end point of (0,
            // 100), Atan2(0, 100) is 0, giving 90 degrees (pointing up); for (100, 0), Atan2(-100,
            // 0) is -90 degrees, giving 0 (pointing right).
            Vector3 endVec = _basePanel.localPosition;
            // X, Y入れ替え（左から伸びるデフォ画像を下から伸びるように修正）
            _arrowRoot.localRotation = Quaternion.Euler(0, 0, 180 * Mathf.Atan2(startVec.x - endVec.x, endVec.y - startVec.y) / Mathf.PI + 90);

            Hashtable args;
            args = new Hashtable();
            // The arrow head travels along the rotated root's x axis for the full distance; an end
            // point of (30, 40) gives a travel of 50, looping each second.
            args.Add("x", (endVec - startVec).magnitude);   //移動先X
            args.Add("islocal", true);                      //ローカル座標の移動に合わせる
            args.Add("time", 1);                            //時間
            args.Add("loopType", "loop");                   //動き方
            args.Add("easeType", iTween.EaseType.easeInOutSine);

            iTween.MoveTo(_arrowLarge.gameObject, args);

            // The finger moves to the base panel's position over the same one-second looping ease,
            // so it stays in step with the arrow head.
            args = new Hashtable();
            args.Add("x", _basePanel.localPosition.x);      //移動先X
            args.Add("y", _basePanel.localPosition.y);      //移動先Y
            args.Add("islocal", true);                      //ローカル座標の移動に合わせる
            args.Add("time", 1);                            //時間
            args.Add("loopType", "loop");                   //動き方
            args.Add("easeType", iTween.EaseType.easeInOutSine);

            iTween.MoveTo(_fingerObject.gameObject, args);
        }
        else
        {
            // Without an end point both the base panel and the arrow are hidden, leaving only the
            // highlighted target panel and the finger.
            _basePanel.gameObject.SetActive(false);
            _arrowRoot.gameObject.SetActive(false);
        }

        _isUsed = false;
    }

    /// <summary>
    /// 初期化関数
    /// </summary>
    /// <param name="isEnemy"></param>
    /// <param name="targetIndex"></param>
    /// <param name="baseIndex"></param>
    public void Setup(bool isEnemy, int targetIndex, int baseIndex)
    {
        _targetPanelIndex = targetIndex;
        // Indexes are stored before the manager check, so isSame matches these values even when no
        // position could be set up.
        _basePanelIndex = baseIndex;
        if (MGManager.Instance == null)
        {
            return;
        }

        //位置設定
        Vector3 targetPos = MGManager.StageInfo.getFieldPosNgui(targetIndex, isEnemy);
        if (baseIndex >= 0)
        {
            // The base position is made relative to the target, because the target position
            // becomes this board's own position and the base panel is placed by local position.
            Vector3 basePos = MGManager.StageInfo.getFieldPosNgui(baseIndex, isEnemy) - targetPos;
            SetupMain(isEnemy, targetPos, true, basePos);
        }else
        {
            SetupMain(isEnemy, targetPos, false, Vector3.zero);
        }
        
        //状態設定
        _isUsed = false;
    }

    /// <summary>
    /// 初期化関数(ポイント位置決め打ち)
    /// </summary>
    /// <param name="isEnemy"></param>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    public void Setup(bool isEnemy, Vector3 startPos, Vector3 endPos)
    {
        // Resetting to -1 means isSame only matches these boards for a point of -1 and from of -1.
        _targetPanelIndex = -1;
        _basePanelIndex = -1;
        SetupMain(isEnemy, startPos, true, endPos);
        //状態設定
        _isUsed = false;
    }

    /// <summary>
    /// 初期化関数(ポイント位置決め打ち)
    /// </summary>
    /// <param name="isEnemy"></param>
    /// <param name="startPos"></param>
    public void Setup(bool isEnemy, Vector3 startPos)
    {
        _targetPanelIndex = -1;
        _basePanelIndex = -1;
        SetupMain(isEnemy, startPos, false, Vector3.zero);
        //状態設定
        _isUsed = false;
    }

    /// <summary>
    /// 再利用する
    /// </summary>
    public void ReUse()
    {
        // Keeps the board alive through the owner's next cleanup pass without re-running the setup
        // or restarting its tweens.
        _isUsed = false;
    }

    /// <summary>
    /// 座標差分が同じ
    /// 今回表示物が前回のものと同じか？
    /// </summary>
    /// <param name="isEnemy"></param>
    /// <param name="point"></param>
    /// <param name="from"></param>
    /// <returns></returns>
    public bool isSame(bool isEnemy, int point, int from)
    {
        // All three values must match exactly; a from of -1 only matches a board set up without a
        // base panel.
        if(_isEnemy != isEnemy){return false;}   //本体がエネミーと一致するか？
        if(_targetPanelIndex != point){return false;}
        if(_basePanelIndex != from){return false;}
        return true;
    }

    #endregion
}
