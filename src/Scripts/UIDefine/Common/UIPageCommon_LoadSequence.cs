/*
 * Plays the page's show and close animations through the Tweener on the same GameObject. UIInit
 * fetches the Tweener, ShowUI waits for sequence "Seq0" to finish and CloseUI waits for "Seq99".
 */
using UnityEngine;
using System.Collections;
using WeldaNex;

public class UIPageCommon_LoadSequence : SAUIPageBase {

    private Tweener _tweener;

	protected override IEnumerator UIInit()
	{
        _tweener = GetComponent<Tweener>();

        yield return null;
	}

	protected override void UIButtonClicked(UIButton btn)
	{

	}

    protected override IEnumerator ShowUI()
    {
        yield return StartCoroutine(_tweener.PlayAndEndWait("Seq0"));
    }

    protected override IEnumerator CloseUI()
    {
        yield return StartCoroutine(_tweener.PlayAndEndWait("Seq99"));
    }
}
