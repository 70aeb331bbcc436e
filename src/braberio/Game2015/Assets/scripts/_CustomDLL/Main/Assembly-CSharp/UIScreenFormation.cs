/*
 * On close, reads the last selected hero code from the shared stack. If it is present and not -1,
 * the screen calls the set-main-deck web API with that code and change_type 1 and waits for it.
 * Then it resets the global navigation info and runs the base close.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UniRx;

public class UIScreenFormation : SAUIScreenBase
{
	protected override IEnumerator CloseUI()
	{
		AppDebug.Log("CloseUI()");
		object objLastSelectHero = SAStackManager.get("STACK_LAST_SELECT_HERO");
		if (objLastSelectHero != null)
		{
			int heroCode = (int)objLastSelectHero;
			if (heroCode != -1)
			{
				yield return new LoadSequenceHandler(base.ContentRoot, new ILoadSequenceHandler[]
				{
					new WebAPICallHandler<API_chara_setMainDeck.result>(new Dictionary<string, string>
					{
						{
							"item_group_code",
							heroCode.ToString()
						},
						{
							"change_type",
							"1"
						}
					}, delegate
					{
						AppDebug.Log("メインヒーロー = [" + heroCode + "]");
					}, base.ContentRoot)
				}).AsObservable().ToAwaitableEnumerator();
			}
		}
		yield return SAManagerBase<AppGNaviStaticParam>.Instance.ResetGlobalInfo().ToAwaitableEnumerator();
		yield return base.CloseUI();
	}
}
