/*
 * Switches a two-state button between an on look and an off look, each a sprite plus label, and
 * keeps the state in _isOn. Press flips the state with a sound, while SetOn, SetOff and SetBool
 * set it silently. _isOn starts true, but the visuals match it only after one of these has run.
 */
using UnityEngine;
using WeldaNex;

/// <summary>
/// 編成 中央のボタンのオンオフ
/// </summary>
public class UIObjectFormation_ButtonOnOff : SACustomBehaviour
{
    [SerializeField]
    private UISprite _spriteOn;
    [SerializeField]
    private UISprite _spriteOff;
    [SerializeField]
    private UILabel _labelOn;
    [SerializeField]
    private UILabel _labelOff;
    [SerializeField]
    private GameObject _parentObject; //表示非表示をするときに操作するオブジェクト

    private bool _isOn = true;

    public GameObject ParentObject
    {
        get			
        {
            return _parentObject;
        }
    }

    public bool isOn
    {
        get			
        {
            return _isOn;
        }
    }

    void Start()
    {

    }

    /// <summary>
    /// 選択されたアクティブ状態を反転させる
    /// </summary>
    public void Press()
    {
        // Turning off plays the back/close sound; turning on plays the selecting sound.
        if(_isOn)
        {
            SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2.0f);
            SetOff();
        }
        else
        {
            SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2.0f);
            SetOn();
        }
    }

    public void SetOn()
    {
        _isOn = true;
        // Points the UIButton's tween at the sprite now shown; a UIButton must be on this
        // GameObject.
        GetComponent<UIButton>().tweenTarget = _spriteOn.gameObject;
        _spriteOn.gameObject.SetActive(true);
        _labelOn.gameObject.SetActive(true);
        _spriteOff.gameObject.SetActive(false);
        _labelOff.gameObject.SetActive(false);
    }

    public void SetOff()
    {
        _isOn = false;
        GetComponent<UIButton>().tweenTarget = _spriteOff.gameObject;
        _spriteOn.gameObject.SetActive(false);
        _labelOn.gameObject.SetActive(false);
        _spriteOff.gameObject.SetActive(true);
        _labelOff.gameObject.SetActive(true);
    }

    public void SetBool(bool value)
    {
        if(value)
            SetOn();
        else
            SetOff();
    }
}
