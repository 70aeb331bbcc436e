/*
 * Stops all BGM and plays the opening movie full screen. Tutorial mode uses Hidden controls, which
 * show no controls and do not let input skip the movie. Once the page has shown, it waits until
 * touch is enabled, no open request is pending and the content root is idle. It then advances the
 * tutorial step in tutorial mode, or otherwise changes to the my page screen.
 */
using System.Collections;
using WeldaNex;
using WeldaNex.InternalSystem;
using UnityEngine;

public class UIPageTitle_OpeningMovie : SAUIPageBase
{
	public const float DISPLAY_TIME = 0f;

	private float _displayTime;
	public UIPageTitle_OpeningMovie()
	{
	}

	protected override IEnumerator UIInit()
	{
		SAAudioManager.StopAllAtType(AUDIO_TYPE.BGM, false);
		yield return null;
		FullScreenMovieControlMode controlMode = FullScreenMovieControlMode.CancelOnInput;
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
		{
			controlMode = FullScreenMovieControlMode.Hidden;
		}
		Handheld.PlayFullScreenMovie("opening_movie.mp4", Color.black, controlMode, FullScreenMovieScalingMode.AspectFit);
		yield return null;
	}

	protected override void OnShowEnd()
	{
		StartCoroutine(PageChangeWait());
		base.OnShowEnd();
	}

	private IEnumerator PageChangeWait()
	{
		while (_displayTime > 0.0 || !base.IsTouchEnable || SAUISystemManager.IsExecOpenReqest || !base.ContentRoot.IsStateIdle)
		{
			_displayTime -= Time.deltaTime;
			yield return null;
		}
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
		{
			SAManagerBase<AppTutorialManager>.Instance.CallNextStep(base.ContentRoot);
		}
		else
		{
			SAUISystemManager.setScreenChange("RES_ID_UIScreenMypage");
		}
	}

	protected override void UIButtonClicked(UIButton btn)
	{
	}
}
