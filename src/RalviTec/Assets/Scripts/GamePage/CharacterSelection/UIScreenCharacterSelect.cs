/*
 * Closes the character selection screen only after the global info reset has finished, then runs
 * the base close.
 */
using System.Collections;
using WeldaNex;
using UniRx;

public class UIScreenCharacterSelect : SAUIScreenBase
{
    protected override IEnumerator CloseUI()
    {
        yield return SAManagerBase<AppGNaviStaticParam>.Instance.ResetGlobalInfo().ToAwaitableEnumerator();
        yield return base.CloseUI();
    }
}
