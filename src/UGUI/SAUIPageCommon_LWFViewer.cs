/*
 * Hosts an LWF animation object as a UI page. Initialization mirrors the page horizontally from a
 * reactive flag and hands the page to an optional sender callback. It can also close the page when
 * the animation raises its End event, and then it waits frame by frame until the animation reports
 * that playback has started. Close returns to the previous page through the content root, which is
 * both the auto-close path and the button-facing entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LWF;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace WeldaNex
{
public class SAUIPageCommon_LWFViewer : WeldaNex.SAUIPageBase
{
	/// <summary> 表示するLWFオブジェクト</summary>
	[SerializeField] private SALWFObjectBase lwfObject;
	///<summary>画像の左右反転 </summary>
	[SerializeField] private BoolReactiveProperty _isReverse = new BoolReactiveProperty(false);
	// LWF終了イベントでページを閉じる
	[SerializeField] private bool autoClose = true;

	/// <summary>
	/// LWFオブジェクトのターゲットクラスを取得する
	/// </summary>
	/// <returns>The LF wob ject.</returns>
	public T GetLFWObject<T>() where T : SALWFObjectBase
	{
		// The 'as' cast yields null when the field is unset or holds a different subclass, and
		// both cases end in the exception below rather than returning null.
		T target = this.lwfObject as T;
		if( null != target )
		{
			return target;
		}
		throw new Exception("LWFオブジェクトの取得に失敗しました");
	}

	/// <summary>
	/// Ininializes the async.
	/// </summary>
	/// <returns>The async.</returns>
	protected override IEnumerator UIInit()
	{
		//============================================//
		this._isReverse.Subscribe(isReverse =>
		{
			// The negation makes true give -1 and false give 1, so setting the flag to true
			// produces localScale (-1, 1, 1) and mirrors the page.
			isReverse = !isReverse;
			var flipScaleX = isReverse? 1: -1;
			transform.localScale = new Vector3(flipScaleX, 1, 1);
		});

		//
		// LWF初期化開始
		Sender sender = this.GetSenderObject<Sender> ();
		if (null != sender)
		{
			if (null != sender._onLWFViewerInitEnd)
			{
				sender._onLWFViewerInitEnd (this);
			}
		}

		if( this.autoClose == true)
		{
			// This is subscribed before the wait loop, so the handler is already in place by the
			// time the animation can reach End.
			this.lwfObject.OnEndEventAsObservable()
				.Subscribe( _ =>
				{
					this.Close();
				});
		}

		// LWFの初期化が終わるまで待つ
		while( lwfObject.IsInitialEnd == false)
		{
			yield return 0;
		}

		 yield return 0;
	}
	// 即座に閉じる
	// ボタン呼び出し用
	public virtual void Close()
	{
		if(ContentRoot != null)
		{
			ContentRoot.BackPage();
		}
	}
	//ボタンクリック
	protected override void UIButtonClicked( UIButton btn )
	{
	}

	public class Sender : SAUIContentBase.SenderBase
	{
		/// <summary> LWFの初期化後に呼ばれる </summary>
		public Action<SAUIPageCommon_LWFViewer>		_onLWFViewerInitEnd;
	}
}
}
