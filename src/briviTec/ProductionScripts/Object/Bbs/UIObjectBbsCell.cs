/*
 * A comment cell for a bulletin board. SetData copies one API_common.BbsInfo record into its
 * labels and sprites and keeps the record. The delete button, the good button, the comment label
 * and the background are exposed so that outside code can wire them up and measure them.
 */
using static API_common;
using WeldaNex;
using UnityEngine;

/// <summary>
/// コメントセルを重複して出路する都合でUI系オブジェクトは持てない。
/// そのインターフェース用のデータクラス
/// </summary>
public class UIObjectBbsCell : SACustomBehaviour
{
    [SerializeField]
    private UILabel _labelUserName = null;
    [SerializeField]
    private UILabel _labelComment = null;
    [SerializeField]
    private UILabel _labelGoodCount = null;
    [SerializeField]
    private UILabel _labelGoodCountSelected = null;
    [SerializeField]
    private UIButton _buttonGood = null;
    [SerializeField]
    private UIButton _buttonDelete = null;
    [SerializeField]
    private UISprite _spGoodUnSelected = null;
    [SerializeField]
    private UISprite _spGoodSelected = null;
    [SerializeField]
    private UISprite _spBest = null;
    [SerializeField]
    private UIWidget _background = null;

    /// <summary>
    /// The constructor copies only USER_NAME. GoodCount and LabelComment keep their defaults.
    /// </summary>
    public class BbsCell
    {
        public int GoodCount;

        public string LabelUserName = string.Empty;

        public string LabelComment = string.Empty;

        public BbsCell(API_common.BbsInfo bbsInfo)
        {
            LabelUserName = bbsInfo.USER_NAME;
        }
    }

    private API_common.BbsInfo _cellInfo = null;

    public UILabel LabelComment
    {
        get { return _labelComment; }
    }

    public UIWidget Background
    {
        get { return _background; }
    }

    public UIButton BtnDelete
    {
        get { return _buttonDelete; }
    }

    public UIButton BtnGood
    {
        get { return _buttonGood; }
    }

    /// <summary>
    /// Setting this only stores the record. The labels change only through SetData.
    /// </summary>
    public API_common.BbsInfo CellInfo
    {
        get { return _cellInfo; }
        set { _cellInfo = value; }
    }

    void Start()
    {
    }

    /// <summary>
    /// Both good-count labels get the same number, because only one of them is meant to be visible,
    /// depending on the flag below. For either flag, exactly 1 means on and any other value means
    /// off. The background is always made active, whatever the data.
    /// </summary>
    public void SetData(API_common.BbsInfo bbsInfo)
    {
        this._cellInfo = bbsInfo;
        _labelUserName.text = bbsInfo.USER_NAME;
        _labelComment.text = bbsInfo.BODY;
        _labelGoodCount.text = bbsInfo.GOOD_COUNT.ToString();
        _labelGoodCountSelected.text = bbsInfo.GOOD_COUNT.ToString();
        if (bbsInfo.USER_GOOD_FLG == 1)
        {
            _spGoodUnSelected.gameObject.SetActive(false);
            _spGoodSelected.gameObject.SetActive(true);
        }
        else
        {
            _spGoodUnSelected.gameObject.SetActive(true);
            _spGoodSelected.gameObject.SetActive(false);

        }
        if (bbsInfo.BEST_FLG == 1)
        {
            _spBest.gameObject.SetActive(true);
        }
        else
        {
            _spBest.gameObject.SetActive(false);
        }
        _background.gameObject.SetActive(true);
    }
}
