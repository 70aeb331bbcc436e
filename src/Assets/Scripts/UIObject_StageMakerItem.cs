/*
 * Stage-maker item with an item code and a check mark. Each setCheck call flips the checked state
 * and shows the mark to match, while setButtonEnable turns the cached NGUI button on or off.
 */
using UnityEngine;
using UniRx;
using WeldaNex;
using WeldaNex.Server;

public class UIObject_StageMakerItem : AppCustomBehaviour
{
    [SerializeField]
    private UISprite _itemSprite;

    [SerializeField]
    private GameObject _checkSprite;

    [SerializeField]
    private int _itemCode;

    private UIButton _button;

    private bool _isCheck;

    public bool IsCheck
    {
        get
        {
            return _isCheck;
        }
    }

    public UISprite ItemSprite
    {
        get
        {
            return _itemSprite;
        }
    }

    public int ItemCode
    {
        get
        {
            return _itemCode;
        }
        set
        {
            _itemCode = value;
        }
    }

    private void Start()
    {
        _button = this.GetComponent<UIButton>();
    }

    private void Update()
    {

    }

    public void setCheck()
    {
        // Flips rather than sets, so two calls restore the first state.
        _isCheck = !_isCheck;
        _checkSprite.SetActive(_isCheck);
    }

    public void setButtonEnable(bool flg)
    {
        // Uses _button cached in Start, so this must not run before Start.
        _button.isEnabled = flg;
    }
}
