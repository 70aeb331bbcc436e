// The game's own page, missing from the first commit, written from its callers: the PvP battle's result
// (RES_ID_UIPAGERESULT_PVP, opened by UIPageResult_BackgroundLWF with UIScreenResult's sender). It hands pvp/endGame's
// award and rank information, the rank symbols before and after and its content root to the rating and rank view and
// plays its animation (a tournament's (pvpDiv 3): the award and tournament information to the rating view, no picture, as
// the rate-up effect dialog that hands it is not to be had); the next button goes back to my page.
using System.Collections;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIPageResult_PvP : UIPageAppBase
{
	[SerializeField]
	private UIObject_PvPResultRankAndRatingView _rankAndRatingView;

	[SerializeField]
	private UIObject_PvPResultRatingView _ratingView;

	private UIScreenResult.Sender _sender;
	private string _beforeRankResID;
	private string _afterRankResID;
	private bool _isTournament;

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<UIScreenResult.Sender>();
		_isTournament = _sender.endGameResultData.pvpDiv == (int)UIPageResult_StageMaker.PvPDiv.Tournament;
		if (_isTournament)
		{
			_ratingView.AwordInfo = _sender.endGameResultData.awardInfo;
			_ratingView.TournamentInfo = _sender.endGameResultData.tournamentInfo;
			yield break;
		}
		var rankInfo = _sender.endGameResultData.rankInfo;
		_beforeRankResID = "RES_ID_" + rankInfo.beforeRankInfo.rankFilePath;
		_afterRankResID = "RES_ID_" + rankInfo.afterRankInfo.rankFilePath;
		Loader.Request<SAResourceManager.SpritePair>(_beforeRankResID);
		Loader.Request<SAResourceManager.SpritePair>(_afterRankResID);
		yield return new WaitWhile(() => !Loader.IsLoadEnd);

		_rankAndRatingView.AwordInfo = _sender.endGameResultData.awardInfo;
		_rankAndRatingView.RankInfo = rankInfo;
		_rankAndRatingView.BeforeRankSpritePair = Loader.Get<SAResourceManager.SpritePair>(_beforeRankResID);
		_rankAndRatingView.AfterRankSpritePair = Loader.Get<SAResourceManager.SpritePair>(_afterRankResID);
		_rankAndRatingView.ContentRoot = ContentRoot;
	}

	protected override void OnShowEnd()
	{
		base.OnShowEnd();
		(_isTournament ? _ratingView.AnimationAsObservable() : _rankAndRatingView.AnimationAsObservable()).Subscribe().AddTo(this);
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
			case "ToNextButton":
				AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
				SAUISystemManager.setScreenChange("RES_ID_UISCREENMYPAGE");
				break;
		}
	}

	protected override void GNaviSetting()
	{
	}
}
