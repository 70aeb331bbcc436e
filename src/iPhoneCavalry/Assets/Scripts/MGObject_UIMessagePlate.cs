/*
 * Sets a message plate's text and exposes its animator helper through Heloer, so callers can drive
 * or listen to the plate's animation.
 */
using UnityEngine;

public class MGObject_UIMessagePlate : MonoBehaviour
{
    [SerializeField] private UILabel label;
    [SerializeField] private SAUtil_AnimatorHelper helper;

    public SAUtil_AnimatorHelper Heloer
    {
        get { return this.helper; }
    }

    public void SetMessage(string text)
    {
        this.label.text = text;
    }

  
}
