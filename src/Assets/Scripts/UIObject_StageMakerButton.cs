/*
 * Stage-maker toggle button holding an inspector-set integer; callers switch it on, which also
 * returns that value, or off by swapping the NGUI button's normal sprite.
 */
using UnityEngine;
using UniRx;
using WeldaNex;
using WeldaNex.Server;

public class UIObject_StageMakerButton : AppCustomBehaviour
{
    [SerializeField]
    private int _value;

    public const string BUTTON_OFF = "StageMakerScreen_btn_04";
    public const string BUTTON_ON = "StageMakerScreen_btn_03";

    private UIButton _button;

    public UIButton Button
    {
        get
        {
            return _button;
        }
    }

    public int Value
    {
        get
        {
            return _value;
        }
    }

    private void Start ()
    {
        _button = this.GetComponent<UIButton>();
    }

    private void Update()
    {

    }

    /// <summary>
    /// Turns the button on and returns its value in one call; _button is only set in Start, so this
    /// must not run before then.
    /// </summary>
    public int GetValueButtonOn()
    {
        _button.normalSprite = BUTTON_ON;
        return _value;
    }

    public void SetButtonOff()
    {
        _button.normalSprite = BUTTON_OFF;
    }
}
