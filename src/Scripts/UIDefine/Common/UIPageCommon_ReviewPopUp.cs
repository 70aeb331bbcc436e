/*
 * Shows a review prompt with an image loaded in UIInit. btReview opens the store page and closes
 * the prompt. btContact opens the inquiry web view on top and leaves the prompt open. btClose just
 * closes the prompt.
 */
using UnityEngine;
using System.Collections;

public class UIPageCommon_ReviewPopUp : UIAnimatorPageAppBase
{
    [SerializeField] private UITexture _mainImage;

    private bool _closeFlag;

    protected override IEnumerator UIInit()
    {
        Loader.Request<Texture>("RES_ID_REVIEW_MAIN_IMAGE");
        yield return Loader.LoadWait();
        _mainImage.mainTexture = Loader.Get<Texture>("RES_ID_REVIEW_MAIN_IMAGE");

        yield return 0;
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
            case "btReview":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gameapp");
                ContentRoot.BackPage();
                break;

            case "btContact":
                UIPageCommon_WebViewDialog.openDialog(ContentRoot, URL_LIST.GetURL(URL_DEF.INQUIRY), null);
                break;

            case "btClose":
                ContentRoot.BackPage();
                break;
        }
    }

    /// <summary>
    /// Adds nothing to the base check and returns its result unchanged.
    /// </summary>
    protected override bool OnStateIdle_OtherPageOpenCheck()
    {
        return base.OnStateIdle_OtherPageOpenCheck();
    }

    protected override void GNaviSetting() { }
}
