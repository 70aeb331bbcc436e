/*
 * Shows a swipeable set of tutorial tip cards chosen by the MODE passed in a Sender. UIInit maps
 * the mode to a list of rows in a fixed tips table, loads the cell prefab and each row's texture,
 * and fills a scroll grid with one cell per row. With several cards, a centre-on-child callback
 * keeps the arrows, the current card and the Next button in step. Arrow buttons move one card from
 * the current one, and Next either advances the tutorial or closes the page depending on the mode.
 * Show and close play tweener states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;

/// <summary>
/// Class UIPageTutorial_TipsDisp.
/// </summary>
public class UIPageTutorial_TipsDisp : UIPageAppBase
{
    /// <summary>Enum MODE</summary>
    public enum MODE
    {
        TIPS_ALL,               //!< 基礎説明
        TIPS_TUTORIAL_0020_01,  //!< チュートリアル説明移動について
        TIPS_TUTORIAL_0020_02,  //!< チュートリアル説明攻撃について
        TIPS_TUTORIAL_0020_03,  //!< チュートリアル説明属性について
        TIPS_TUTORIAL_0040,     //!< チュートリアル説明召喚について
    };
    #region Sender
    /// <summary>Class Sender.</summary>
    public class Sender : SAUIContentBase.SenderBase
    {
        /// <summary> コンストラクタ </summary>
        public Sender(MODE tipsMode) { this._tipsMode = tipsMode; }
        /// <summary>説明モード(TipsID)</summary>
        public MODE TipsModeID { get { return this._tipsMode; } }

        /// <summary>
        /// A Sender created through its constructor always carries the passed mode; this initial
        /// value is replaced there.
        /// </summary>
        private MODE _tipsMode = MODE.TIPS_ALL;
    }
    #endregion

    #region UI変数宣言
    [SerializeField]
    private UnityEngine.GameObject _leftArrow;    //!< 左矢印オブジェクト
    [SerializeField]
    private UnityEngine.GameObject _rightArrow;    //!< 右矢印オブジェクト
    #endregion

    #region ユーザー変数
    private UITemplate_ScrollGridBase _scrollGrid;    //!< ScrollGridオブジェクト
    private bool _complete = false; //!< 終了判定
    private Tweener _tweener;       //!< Tweenerオブジェクト
    private Sender _sender;

    /// <summary>
    /// One entry per displayed card, in display order; indexes into this list drive the arrows and
    /// the Next button.
    /// </summary>
    private List<UnityEngine.GameObject> _goList;//!< CenterOnChild用のListオブジェクト

    UICenterOnChild _contenOnChildComponent;
    /// <summary>
    /// Set by the centring callback; it stays null until that callback has run at least once.
    /// </summary>
    private UnityEngine.GameObject _centerObject;

    #endregion

    #region プロパティ
    /// <summary>Gets a value indicating whether this instance is complete.</summary>
    /// <value><c>true</c> if this instance is complete; otherwise, <c>false</c>.</value>
    public bool IsComplete { get { return _complete; } }
    #endregion

    #region ユーザー関数定義

    /// <summary>初期化</summary>
    protected override IEnumerator UIInit()
    {
        //Senderから表示内容（モード）を取得する
        _sender = GetSenderObject<Sender>();
        // Columns are texture resource ID, title and body text; rows are selected through
        // tipsModeList.
        _tweener = GetComponent<Tweener>();
        //ResourcesIdのリスト配置

        string[,] tipsDataList = new string[,] {
      { "RES_ID_TUTORIALSCREEN_TIPS_01", "移動について", "[00FFFF]１ターン[-]にどれか[00FFFF]１ユニット[-]を\n[00FFFF]移動[-]させることができます"},
      { "RES_ID_TUTORIALSCREEN_TIPS_02", "攻撃について", "[00FFFF]ユニット[-]の標準の[00FFFF]攻撃[-]は\n正面にいる[00FFFF]敵１ユニット[-]にヒットします"},
      { "RES_ID_TUTORIALSCREEN_TIPS_03", "属性について", "[00FFFF]攻撃[-]のダメージは[00FFFF]\n相手ユニット[-]の[00FFFF]属性[-]との関係で\n変化します"},
      { "RES_ID_TUTORIALSCREEN_TIPS_04", "召喚について", "[00FFFF]ユニット[-]がすべての[00FFFF]マス[-]を[00FFFF]移動[-]すると\n[00FF00]「ガーディアン召喚」[-]が発生します"},
      { "RES_ID_TUTORIALSCREEN_TIPS_05", "突撃について", "[00FFFF]味方のユニット[-]が\n指定したマスに全員で[00FFFF]攻撃[-]を行います\n[00FFFF]突撃[-]が成功すれば[00ffff]突撃ゲージ[-]は\n[00FF00]100％のまま[-]になります"}
    };

        // Rows follow MODE ordinal order, so (int)TipsModeID picks the row directly;
        // TIPS_TUTORIAL_0020_01 (ordinal 1) shows table rows 0, 1 and 2 as three cards. A new MODE
        // value needs a matching row here.
        int[][] tipsModeList = new int[][] {
      new int[] {0,1,2,3,4},
      new int[] {0,1,2},
      new int[] {3},
      new int[] {4},
      new int[] {0,1,2,3,4}
    };
        // All resources are only queued here; the wait below covers the prefab and every texture.
        Loader.Request("RES_ID_UIObjectTutorial_TipsDispCell");    //表示Gocell読み込み
        int[] indexArray = tipsModeList[(int)_sender.TipsModeID];
        for (int i = 0; i < indexArray.Length; i++)
        {
            Loader.Request<Texture>(tipsDataList[indexArray[i], 0]);
        }

        while (Loader.IsLoadEnd == false)
        {
            yield return 0;
        }
        _scrollGrid = this.GetComponentInChildren<UITemplate_ScrollGridBase>();
        // The grid creates as many cells as there are selected rows, and each cell is filled with
        // its row's data.
        _goList = _scrollGrid.Setup(Loader.Get<GameObject>("RES_ID_UIObjectTutorial_TipsDispCell"), indexArray.GetLength(0));
        int dataIndex = 0;
        foreach (GameObject go in _goList)
        {
            UIObjectTutorial_TipsDispCell cell = go.GetComponent<UIObjectTutorial_TipsDispCell>();
            // Cells receive a 1-based position and the total count, such as 2 of 3.
            cell.Setup(
                Loader.Get<Texture>(tipsDataList[indexArray[dataIndex], 0]),
                tipsDataList[indexArray[dataIndex], 1],
                tipsDataList[indexArray[dataIndex], 2],
                dataIndex + 1,
                _goList.Count);
            dataIndex++;
        }
        // One frame passes before resetting the grid position, after the cells are in place.
        yield return 0;
        _scrollGrid.ResetPosition();
        if (_goList.Count > 1)
        {
            // For TIPS_TUTORIAL_0040, Next stays hidden until the last card is centred, so all
            // five cards have to be viewed first.
            if (_sender.TipsModeID == MODE.TIPS_TUTORIAL_0040)
            {
                setButtonActive("btNext",false);
            }
            _leftArrow.SetActive(false);
            _rightArrow.SetActive(true);
            //センタリング時の処理を設定する
            _contenOnChildComponent = _scrollGrid.GetComponentInChildren<UICenterOnChild>();
            _contenOnChildComponent.onCenter =
                obj =>
                {
                    // The left arrow hides on the first card and the right arrow on the last; with
                    // three cards, centring index 1 shows both.
                    int index = _goList.IndexOf(obj);
                    if (index == (_goList.Count - 1))
                    {
                        setButtonActive("btNext",true);
                    }
                    _leftArrow.SetActive(index != 0);
                    _rightArrow.SetActive(index != (_goList.Count - 1));
                    AppSound.PlaySE(AppSound.SEID.DIALOG_OPEN);
                    _centerObject = obj;
                };
            // Jumps to the first card without scrolling, starting the arrow state from the first
            // card.
            _contenOnChildComponent.CenterOnDirect(_goList[0].transform);
        }
        else
        {
            // A single card needs no navigation, so both arrows stay hidden and the open sound is
            // played directly.
            _leftArrow.SetActive(false);
            _rightArrow.SetActive(false);
            AppSound.PlaySE(AppSound.SEID.DIALOG_OPEN);
        }
    }

    /// <summary>表示更新（出現）</summary>
    protected override IEnumerator ShowUI()
    {
        yield return StartCoroutine(_tweener.PlayAndEndWait("state0"));
    }

    /// <summary>表示更新（退場）</summary>
    protected override IEnumerator CloseUI()
    {
        yield return StartCoroutine(_tweener.PlayAndEndWait("state99"));
    }

    /// <summary>UIボタンのクリック時処理</summary>
    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
            case "btNext":
                // TIPS_ALL and TIPS_TUTORIAL_0040 move the tutorial on; the other modes return to
                // the page that opened the tips.
                switch (_sender.TipsModeID)
                {
                    case MODE.TIPS_ALL:
                    case MODE.TIPS_TUTORIAL_0040:
                        SAManagerBase<AppTutorialManager>.Instance.CallNextStep(ContentRoot);
                        break;
                    default:
                        ContentRoot.BackPage();
                        break;
                }
                break;
            case "btLeftArrow":
                {
                    // With no card centred yet, IndexOf gives -1, so the left arrow does nothing.
                    int index = _goList.IndexOf(_centerObject);
                    if (index > 0)
                    {
                        _contenOnChildComponent.CenterOn(_goList[index - 1].transform);
                    }
                }
                break;
            case "btRightArrow":
                {
                    // With no card centred yet, index -1 passes the check and the right arrow
                    // centres the first card.
                    int index = _goList.IndexOf(_centerObject);
                    if (index < (_goList.Count - 1))
                    {
                        _contenOnChildComponent.CenterOn(_goList[index + 1].transform);
                    }
                }
                break;
        }
    }

    protected override void GNaviSetting() { }
    #endregion

}
