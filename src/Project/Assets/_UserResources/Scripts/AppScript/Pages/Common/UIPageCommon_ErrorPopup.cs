/*
 * Shows a given message in labelContent and quits the application when the quit button handler is
 * called.
 */
using UnityEngine;
using WeldaNex;

public class UIPageCommon_ErrorPopup : MonoBehaviour 
{
    public UILabel labelContent;

    public void UIButtonQuitClicked()
    {
        UnityEngine.Debug.Log("Quited");
        Application.Quit();
    }

    protected void Start()
    {
    }

    public void SetMessage(string mess) 
    {
        labelContent.text = mess;
    }
}
