/*
 * Keeps a UILabel's text and outline colours in step with whether the UIButton on its parent
 * transform is enabled. Start caches the button and label and applies the colours once. Update
 * then compares the button's enabled flag with the cached IsActive each frame and reapplies only
 * when it changes. The palette comes from _outLineColor, which the OutLineColor setter changes
 * without reapplying, so after Start a new value shows only at the next enabled-state change.
 */
using UnityEngine;

public class UILabelColorSetter : MonoBehaviour
{
    [SerializeField]
    private COLOR_CODE_LIST.COLOR _outLineColor;

    private UIButton _button;

    private UILabel _label;
    /// <summary>
    /// Last seen enabled state of the parent button; it stays false when there is no button, so the
    /// off colours are used.
    /// </summary>
    private bool IsActive;

    public COLOR_CODE_LIST.COLOR OutLineColor
    {
        set { _outLineColor = value; }
    }

    private void Start()
    {
        // The button must sit on the direct parent; if it is absent, Update does nothing and the
        // colours set here are never changed.
        _button = transform.parent.GetComponent<UIButton>();
        if (_button != null)
            IsActive = _button.isEnabled;

        _label = GetComponent<UILabel>();
        SetLabelColor();
    }

    private void Update()
    {
        if (_button == null)
            return;

        if (IsActive != _button.isEnabled)
        {
            IsActive = _button.isEnabled;
            SetLabelColor();
        }
    }

    private void SetLabelColor()
    {
        // Without a UILabel nothing is set, and a colour value with no case below also leaves the
        // label as it is.
        if (_label != null)
            switch (_outLineColor)
            {
                case COLOR_CODE_LIST.COLOR.BLUE:
                    if (IsActive)
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_ON;
                        _label.effectColor = COLOR_CODE_LIST.BLUE_BUTTON_LABEL_OUT_LINE_ON;
                    }
                    else
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_OFF;
                        _label.effectColor = COLOR_CODE_LIST.BLUE_BUTTON_LABEL_OUT_LINE_OFF;
                    }

                    break;

                case COLOR_CODE_LIST.COLOR.PINK:
                    if (IsActive)
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_ON;
                        _label.effectColor = COLOR_CODE_LIST.PINK_BUTTON_LABEL_OUT_LINE_ON;
                    }
                    else
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_OFF;
                        _label.effectColor = COLOR_CODE_LIST.PINK_BUTTON_LABEL_OUT_LINE_OFF;
                    }

                    break;

                case COLOR_CODE_LIST.COLOR.ORANGE:
                    if (IsActive)
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_ON;
                        _label.effectColor = COLOR_CODE_LIST.ORANGE_BUTTON_LABEL_OUT_LINE_ON;
                    }
                    else
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_OFF;
                        _label.effectColor = COLOR_CODE_LIST.ORANGE_BUTTON_LABEL_OUT_LINE_OFF;
                    }

                    break;

                // Reverse of ORANGE: the enabled button gets the off centre and outline colours,
                // the disabled button the on ones.
                case COLOR_CODE_LIST.COLOR.ORANGE_REVERSE:
                    if (IsActive)
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_OFF;
                        _label.effectColor = COLOR_CODE_LIST.ORANGE_BUTTON_LABEL_OUT_LINE_OFF;
                    }
                    else
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_ON;
                        _label.effectColor = COLOR_CODE_LIST.ORANGE_BUTTON_LABEL_OUT_LINE_ON;
                    }

                    break;

                // The centre colour is the on colour in both states; only the outline swaps, off
                // when enabled and on when disabled.
                case COLOR_CODE_LIST.COLOR.ORANGE_NEW_TAB:
                    if (IsActive)
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_ON;
                        _label.effectColor = COLOR_CODE_LIST.ORANGE_BUTTON_LABEL_OUT_LINE_OFF;
                    }
                    else
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_ON;
                        _label.effectColor = COLOR_CODE_LIST.ORANGE_BUTTON_LABEL_OUT_LINE_ON;
                    }

                    break;

                // The centre colour is the off colour in both states; only the outline varies, off
                // when enabled and on when disabled.
                case COLOR_CODE_LIST.COLOR.GREY:
                    if (IsActive)
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_OFF;
                        _label.effectColor = COLOR_CODE_LIST.GREY_BUTTON_LABEL_OUT_LINE_OFF;
                    }
                    else
                    {
                        _label.color = COLOR_CODE_LIST.LABEL_CENTER_OFF;
                        _label.effectColor = COLOR_CODE_LIST.GREY_BUTTON_LABEL_OUT_LINE_ON;
                    }

                    break;
            }
    }
}
