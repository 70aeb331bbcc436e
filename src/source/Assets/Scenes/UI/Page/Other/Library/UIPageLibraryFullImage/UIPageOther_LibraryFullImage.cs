/*
 * Shows a full-size unit image over a fixed background, with a share button and a size slider.
 * UIInit reads the Sender, requests both textures, waits for loading, then assigns them, so clicks
 * and slider changes act on the loaded page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPageOther_LibraryFullImage : UIAnimatorPageAppBase
{
	[SerializeField]UITexture _mainTexture;
	[SerializeField]UITexture _bgTexture;
	[SerializeField]GameObject _btnShare;
	Sender _sender;
	public class Sender : WeldaNex.SAUIContentBase.SenderBase
	{
		public string FILE_PATH { get; set; }
		public string ShareMessage { get; set; }
	}


	bool _isActiceShareButton;

	/// <summary>状態を初期化中</summary>
	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();

		Loader.Request<Texture2D>("RES_ID_TWITTER_CREATURE_BG");
		// The same resource ID is rebuilt at assignment, so both calls must use identical
		// arguments.
		Loader.Request<Texture2D>(AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_FULL,_sender.FILE_PATH,0));
		yield return Loader.LoadWait();

		_bgTexture.mainTexture = Loader.Get<Texture2D>("RES_ID_TWITTER_CREATURE_BG");

		_mainTexture.mainTexture = Loader.Get<Texture2D>(AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_FULL,_sender.FILE_PATH,0));
		// Sets the texture's native size until UpdateSlider overrides it.
		_mainTexture.MakePixelPerfect();

		_isActiceShareButton = true;
		_btnShare.SetActive(_isActiceShareButton);
	}

	/// <summary>戻るキーからページ終了できるかを判定</summary>
	protected override void GNaviSetting()
	{
		
	}

	/// <summary>ボタン押下後に即時実行する処理</summary>
	/// <param name="btn">押下したボタンオブジェクト</param>
	protected override void UIButtonClicked(UIButton btn)
	{
		switch(btn.name)
		{
			case "btClose":
				{
					ContentRoot.BackPage();
				}
				break;
				
			case "btnShare":
				
				// Shares Sender.ShareMessage.
				UIPageCommon_ShareDialog.openDialog(ContentRoot,_btnShare,_sender.ShareMessage, null );
				break;
		}
	}

	public void UpdateSlider(float value)
	{
		// The width is scaled from a 1024 base and forced square: a value of 0 gives 512, and 0.5
		// gives 1024.
		float size = ((float)1024) *  (value + 0.5f);

		_mainTexture.width = (int)size;
		_mainTexture.height = (int)size;
	}
}
