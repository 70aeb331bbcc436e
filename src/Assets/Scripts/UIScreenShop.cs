/*
 * Shop screen that sets the stack's last page division to -1 before base initialisation runs.
 */
using System.Collections.Generic;
using System.Collections;
using WeldaNex;
using WeldaNex.Server;

public class UIScreenShop : SAUIScreenBase
{
    protected override IEnumerator UIInit ()
    {
        ContentRoot.Stack.set("STACK_LAST_PAGE_DIV", -1);
        yield return base.UIInit();
    }
}
