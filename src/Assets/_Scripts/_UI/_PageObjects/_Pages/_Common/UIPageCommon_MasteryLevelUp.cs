/*
 * Shows a mastery level-up popup. It loads the unit's cut-in texture and the sprites for the old
 * and new mastery levels, then shows the new-level sprite and plays the level-up sound once
 * loading ends. Deleting the page calls back to the caller through the Sender's optional Callback.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;

public class UIPageCommon_MasteryLevelUp : UIAnimatorPageAppBase
{
	public class Sender : SenderBase
	{
		public string UnitFilePath { get; private set; }
		public System.Action Callback { get; private set; }
		public int BeforeLevel { get; private set; }
		public int NextLevel { get; private set; }

		public Sender(string unitFilePath, int beforeLevel, int nextLevel, System.Action callback = null)
		{
			this.UnitFilePath = unitFilePath;
			this.BeforeLevel = beforeLevel;
			this.NextLevel = nextLevel;
			this.Callback = callback;
		}
	}

	[SerializeField]
	UITexture _mainTexture;

	[SerializeField]
	UISprite _sprMasteryLevel;

	SAResourceManager.SpritePair _spBefore;
	SAResourceManager.SpritePair _spNext;

	Sender _sender;

	protected override IEnumerator UIInit()
	{
		this._sender = this.GetSenderObject<Sender>();

		var mainTextureID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_CUTIN, this._sender.UnitFilePath, 0);
		this.Loader.Request<Texture2D>(mainTextureID);

		// Level icons are found by a two-digit ID. For example, level 3 gives
		// RES_ID_COMMONUI_ICO_MASTERY_03 and level 12 gives RES_ID_COMMONUI_ICO_MASTERY_12.
		var beforeLevelResID = string.Format("RES_ID_COMMONUI_ICO_MASTERY_{0:D2}", _sender.BeforeLevel);
		this.Loader.Request<SAResourceManager.SpritePair>(beforeLevelResID);
		var nextLevelResID = string.Format("RES_ID_COMMONUI_ICO_MASTERY_{0:D2}", _sender.NextLevel);
		this.Loader.Request<SAResourceManager.SpritePair>(nextLevelResID);

		// The setup runs once the loader finishes; the WaitWhile below keeps UIInit from ending
		// before that load completes.
		SAUtility.waitConditionsComplete(()=>this.Loader.IsLoadEnd, ()=>
		{
			this._mainTexture.mainTexture = this.Loader.Get<Texture2D>(mainTextureID);

			_spBefore = this.Loader.Get<SAResourceManager.SpritePair>(beforeLevelResID);
			_spNext = this.Loader.Get<SAResourceManager.SpritePair>(nextLevelResID);

			// Only the next-level sprite is put on the icon; the before-level sprite is loaded and
			// kept in _spBefore.
			_spNext.SetSprite(_sprMasteryLevel);

			SAAudioManager.Play("RES_ID_SE_UI_LEVEL_UP", false, 2f);
		});

		// 読み込み待ち
		yield return new WaitWhile(() => this.Loader.IsLoadEnd == false);
	}

	/// <summary>
	/// ページの初期化処理終了直前に呼ばれる処理を記述
	/// </summary>
	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

	/// <summary>
	/// 更新処理を記述
	/// このメソッドはメインスレッドから定期的に呼ばれ続ける
	/// </summary>
	protected override void UIUpdate()
	{
		base.UIUpdate();
	}

	/// <summary>
	/// ボタンが押された
	/// </summary>
	/// <param name="btn"></param>
	protected override void UIButtonClicked(UIButton btn)
	{
		switch(btn.name)
		{
		case "btClose":
			this.ContentRoot.BackPage();
			break;
		}
	}

	/// <summary>
	/// Does not call the base version, so only btClose gets a button sound from this page.
	/// </summary>
	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		switch(btn.name)
		{
		case "btClose":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2f);
			break;
		}
	}


	protected override void UIOnDelete()
	{
		// The callback runs when the page is deleted, and only if both the Sender and its callback
		// exist.
		if (_sender != null)
		if (_sender.Callback != null)
		{
			_sender.Callback();
		}

		base.UIOnDelete();
	}

	/// <summary>
	/// ページ終了処理
	/// </summary>
	protected override void GNaviSetting()
	{
		// Nothing to do.
	}
}
