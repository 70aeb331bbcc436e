/*
 * Holds a stage-maker field cell's sprites and lets callers show or hide its frame and its limited
 * marker; BackGroundCode is a plain value that callers store on the cell.
 */
using UnityEngine;
using UniRx;
using WeldaNex;
using WeldaNex.Server;

public class UIObject_StageMakerFieldCell : AppCustomBehaviour
{
    [SerializeField]
    private UISprite _fieldSprite;

    [SerializeField]
    private UISprite _limitedSprite;

    [SerializeField]
    private GameObject _frame;

    public UISprite FieldSprite
    {
        get
        {
            return _fieldSprite;
        }
    }

    public int BackGroundCode
    {
        get;
        set;
    }

    private UIButton _button;

    private void Start()
    {
        _button = this.GetComponent<UIButton>();
    }

    private void Update()
    {

    }

    /// <summary>
    /// Shows or hides the frame object; the cached UIButton is not changed here.
    /// </summary>
    public void SetButtonEnable(bool flg)
    {
        _frame.SetActive(flg);
    }

    public void SetLimitedFlg(bool flg)
    {
        _limitedSprite.gameObject.SetActive(flg);
    }

}
