/*
 * Plays the season-result animation and closes itself when it ends. UIInit loads the present cell
 * and the rank and character sprites, activates the LWF object once loads finish, and waits for
 * its initialisation. A separate coroutine then waits for the animation to complete and the page
 * to be idle before going back.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;
using UniRx;

public class UIPageCommon_SeasonResult : SAUIPageBase
{
	public class Sender : SenderBase
	{
		/// <summary>前シーズン情報</summary>
		public API_user_mainPage.seasonInfo lastSeasonInfo;
		/// <summary>現シーズン情報</summary>
		public API_user_mainPage.seasonInfo currentSeasonInfo;
	}

	const string RES_ID_PRESENT_CELL = "RES_ID_UIOBJECTMYPAGE_PRESENTCELL";

	[SerializeField]
	private LwfObject_SeasonResult _lwfObject;

	Sender _sender;

	/// <summary>
	/// ページの初期化処理記述
	/// </summary>
	protected override IEnumerator UIInit()
	{
		_lwfObject.gameObject.SetActive(false);

		this._sender = this.GetSenderObject<Sender>();

		Loader.Request<GameObject>(RES_ID_PRESENT_CELL);
		if (_sender.lastSeasonInfo != null
			&& !string.IsNullOrEmpty(_sender.lastSeasonInfo.RANK_FILE_PATH))
		{
			// Sprite IDs are built by prefixing the file path with RES_ID_. The rank sprite is
			// requested only when last-season info with a rank path exists.
			Loader.Request<SAResourceManager.SpritePair>("RES_ID_" + _sender.lastSeasonInfo.RANK_FILE_PATH);
		}
		if (!string.IsNullOrEmpty(_sender.currentSeasonInfo.CHARA_FILE_PATH))
		{
			Loader.Request<SAResourceManager.SpritePair>("RES_ID_" + _sender.currentSeasonInfo.CHARA_FILE_PATH);
		}

		while (!Loader.IsLoadEnd)
		{
			yield return 0;
		}

		// Setup is attached to the LWF init event before the object is activated below.
		_lwfObject.OnInitLWFAsObservable().Subscribe(_ =>
		{
			_lwfObject.SetUp(_sender.lastSeasonInfo, _sender.currentSeasonInfo, Loader);
		});

		_lwfObject.ContentManager = ContentRoot;

		_lwfObject.gameObject.SetActive(true);

		// LWF初期化待ち
		while (_lwfObject.IsInitialEnd == false)
		{
			yield return 0;
		}

		// Runs in its own coroutine so UIInit can end while the animation is still playing.
		StartCoroutine(WaitLwfComplete());

		yield return 0;
	}

	protected override void UIButtonClicked(UIButton btn)
	{
	}

	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		_lwfObject.setLWFEnable(true);

		return base.OnStateIdle_OtherPageOpenCheck();
	}

	private IEnumerator WaitLwfComplete()
	{
		//終了まで待つ
		while (!_lwfObject.IsComplete)
		{
			yield return 0;
		}

		while (IsBusy)
		{
			yield return 0;
		}
		CompleteLWF();

		_lwfObject.gameObject.SetActive(false);
		yield break;
	}

	/// <summary>
	/// 終了する時に呼ぶ
	/// </summary>
	public void CompleteLWF()
	{
		//終了処理
		AppDebug.Log("CompleteLWF()");
		//閉じる
		ContentRoot.BackPage();
	}
}
