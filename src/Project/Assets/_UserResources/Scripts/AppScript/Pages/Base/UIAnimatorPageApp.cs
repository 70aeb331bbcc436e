/*
 * Page base that, when its GameObject has an Animator, drives a bShow bool through
 * SAUtil_AnimatorHelper. It holds the show and close sequences until the helper reports an
 * animation trigger. Pages without an Animator skip all of this and behave like UIPageAppBase.
 */
using System.Collections;
using UnityEngine;
using WeldaNex;

public abstract class UIAnimatorPageAppBase : UIPageAppBase
{
    protected UIAnimatorPageAppBase() { }

    SAUtil_AnimatorHelper _pageAnimatorHelper;
    bool _isPageAnimationEnd;
    bool _isAnimatorAttached = true;

    /// <summary>
    /// Resolves the helper lazily and adds one if none exists. A missing Animator is remembered in
    /// _isAnimatorAttached, so later reads return null without calling GetComponent again.
    /// </summary>
    SAUtil_AnimatorHelper AnimatorHelper
    {
        get
        {
            if(_pageAnimatorHelper != null)
            {
                return _pageAnimatorHelper;
            }
            
            if(!_isAnimatorAttached)
            {
                return null;
            }

            if(GetComponent<Animator>() == null)
            {
                _isAnimatorAttached = false;
                return null;
            }

            _pageAnimatorHelper = GetComponent<SAUtil_AnimatorHelper>();
            if(_pageAnimatorHelper == null)
            {
                _pageAnimatorHelper = gameObject.AddComponent<SAUtil_AnimatorHelper>();
            }
            
            // Any trigger the helper reports sets _isPageAnimationEnd, whatever the trigger value
            // is.
            _pageAnimatorHelper.setTriggerCallback(HelperAnimationCallback);
            return _pageAnimatorHelper;
        }
    }

    protected override void OnShowStart()
    {
        if(AnimatorHelper != null)
        {
            AnimatorHelper.setBool("bShow", true);
            AppSound.PlaySE(AppSound.SEID.DIALOG_OPEN);
        }

        base.OnShowStart();
    }

    protected override IEnumerator ShowUI()
    {
        if (AnimatorHelper != null)
        {
            while (!_isPageAnimationEnd)
            {
                yield return 0;
            }
        }

        yield return StartCoroutine(base.ShowUI());
    }

    protected override void OnCloseStart()
    {
        if(AnimatorHelper != null)
        {
            // Cleared before the hide animation starts, so CloseUI waits for a new trigger instead
            // of one left over from showing.
            _isPageAnimationEnd = false;

            AnimatorHelper.setBool("bShow", false);
            AppSound.PlaySE(AppSound.SEID.DIALOG_OPEN);
        }
        
        base.OnCloseStart();
    }

    protected override IEnumerator CloseUI()
    {
        if (AnimatorHelper != null)
        {
            while (!_isPageAnimationEnd)
            {
                yield return 0;
            }
        }
        
        yield return StartCoroutine(base.CloseUI());
    }

    void HelperAnimationCallback(SAUtil_AnimatorHelper.TRIGGER trigger)
    {
        _isPageAnimationEnd = true;
    }
}
