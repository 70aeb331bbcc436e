// The framework's page navigation (SAUIContentManager through the game's AppUIContentManager), on the booted title screen.
using UnityEngine;
using WeldaNex;
using Xunit;

[Collection("Engine")]
public class PageNavigationTests
{
    const string Dialog = "RES_ID_UIPAGECOMMON_YESNODIALOG";

    [Fact]
    public void PagesOpenByResourceIdAndBackAndSwapDeleteTheOnesTheyReplace()
    {
        GameBoot.ToTitle();
        var pages = GameObject.Find("WeldaNexUIRoot_UI/GUIRootMain/UIScreenTitle/Pages").GetComponent<AppUIContentManager>();
        Assert.True(Engine.RunUntil(() => pages.IsStateIdle, 600));
        var title = GameObject.Find(GameBoot.TitlePage).GetComponent<SAUIContentBase>();

        // opened on the stack: instantiated under the content root, initialised and shown; the title page hidden
        Assert.True(pages.PageOpen(Dialog, true));
        Assert.True(Engine.RunUntil(() => pages.IsStateIdle, 600));
        var dialog = pages.TransParent.Find("UIPageCommon_YesNoDialog");
        Assert.NotNull(dialog);
        var dialogPage = dialog.GetComponent<UIPageCommon_YesNoDialog>();
        Assert.True(dialogPage.IsInitComplete);
        Assert.False(dialogPage.IsBusy);
        Assert.Same(pages, dialogPage.ContentRoot);
        // The title page is busy while hidden under the dialog. The implicit bool checks that it
        // still exists.
        Assert.True(title && title.IsBusy);

        // back: the dialog is closed and deleted, the title page shown again
        pages.BackPage();
        Assert.True(Engine.RunUntil(() => pages.IsStateIdle && !title.IsBusy, 600));
        // One more frame: Unity destroys objects at the end of a frame, so the closed page equals
        // null only after it.
        Engine.Step();
        Assert.True(dialogPage == null);
        // Back keeps the title page alive, unlike the swap below.
        Assert.True(title);

        // swap: the title page is closed and deleted, the new page current
        pages.SwapPage(Dialog);
        Assert.True(Engine.RunUntil(() => pages.IsStateIdle, 600));
        Engine.Step();
        // The swap destroys the page it replaces.
        Assert.True(title == null);
        var swapped = pages.TransParent.Find("UIPageCommon_YesNoDialog").GetComponent<SAUIContentBase>();
        Assert.True(pages.IsCurrent(swapped));
        Assert.False(swapped.IsBusy);
    }
}
