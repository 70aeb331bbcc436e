/*
 * Runs the first-boot flow as a forward-only step machine: a download notice, a blocking dialog
 * for preload bundles, the opening movie with a background download of the other bundles, the
 * registration page, then a boot tips page while the downloads finish, and finally the next
 * tutorial step. UpdateStep records the step and recurses past steps whose work is already done.
 * Each idle check from the page base runs the action for the current step and then advances the
 * step. WaitDownloadComplete sets the PlayerPrefs flag DOWNLOAD_COMPLETED to 1, and later boots
 * use that flag to skip the download steps.
 */
using WeldaNex;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;


//==============================================================================
//  UIPageRegist_Main.cs
//==============================================================================
//==============================================================================
/// <summary>
///  リリースストーリー前背景ページ
/// </summary>
//==============================================================================
public class UIPageRegist_Main : UIAnimatorPageAppBase
{
	/// <summary>
	/// Declared in flow order; UpdateStep only moves forward through these values.
	/// </summary>
	private enum STEP {
		START,
		DOWNLOAD_CONFIRM,
		DOWNLOAD_PRE,
		MOVIE,
		REGIST,
		DOWNLOAD_WAIT,
		DOWNLOAD_COMPLETE,
	} 
	[SerializeField] private TweenAlpha _bgAlphe;
	//進行ステップ
	private STEP _step;
	//バンドルアップデート
	private UIObjectBundleDownload _bundleDL;


	//----------------------------------------------------------------
	/// <summary> 初期化 </summary>
	//----------------------------------------------------------------
	protected override IEnumerator UIInit(){
		// If DOWNLOAD_COMPLETED is already 1, this lands on MOVIE at once and skips both download
		// dialogs.
		UpdateStep(STEP.DOWNLOAD_CONFIRM);
		yield return 0;
	}

	//----------------------------------------------------------------
	/// <summary> ナビボタン生成 </summary>
	//----------------------------------------------------------------
	protected override void GNaviSetting(){
	}

	//----------------------------------------------------------------
	/// <summary> UIクリック受信 </summary>
	//----------------------------------------------------------------
	override protected void UIButtonClicked(UIButton btn){
	}

	//----------------------------------------------------------------
	/// <summary> 他遷移リクエスト </summary>
	//----------------------------------------------------------------
	protected override bool OnStateIdle_OtherPageOpenCheck(){
		// Each case opens the page or dialog for the current step and then advances _step, so the
		// next idle check handles the following step.
		switch(_step){
		case STEP.DOWNLOAD_CONFIRM:
			UIPageCommon_OkDialog.openDialog(ContentRoot,
				"リソースファイルのダウンロード",
				"リソースファイルのダウンロードを行います\nWi-fiに接続することをお勧めします"
			);
			UpdateStep(STEP.DOWNLOAD_PRE);
			return true;
		case STEP.DOWNLOAD_PRE:
			UIMaskLoadingIndicator.IsLoadIndicatorEnable = false;
			// Bundles flagged IS_PRELOAD 1 that are not yet loaded go to the blocking dialog; the
			// load indicator is turned off here and turned back on only by WaitDownloadComplete.
			var list = UIObjectBundleDownload.GetUnloadInfoList(SADBParserBase<SADataParser_BundleInfo, SAParsedInfo_BundleInfo>.Instance.ParseSearchList("IS_PRELOAD","1"));
			UIPageCommon_BundleDownloadDialog.openDialog(ContentRoot,list);
			UpdateStep(STEP.MOVIE);
			return true;
		case STEP.MOVIE:
			_bgAlphe.PlayReverse();
			ContentRoot.PageOpen("RES_ID_UIPAGETUTORIAL_OPENING", true);
			//未ダウンロードファイルの取得
			if(PlayerPrefs.GetInt("DOWNLOAD_COMPLETED")==0){
				// Bundles flagged IS_PRELOAD 0 download in the background during the movie and
				// registration, through a component added to this page; DOWNLOAD_WAIT later hands
				// that component to the boot tips page.
				var downloadList = UIObjectBundleDownload.GetUnloadInfoList(SADBParserBase<SADataParser_BundleInfo, SAParsedInfo_BundleInfo>.Instance.ParseSearchList("IS_PRELOAD","0"));
				_bundleDL=gameObject.AddComponent<UIObjectBundleDownload>();
				_bundleDL.SetUP(downloadList);
				_bundleDL.StartDownload();


			}
			UpdateStep(STEP.REGIST);
			return true;
		case STEP.REGIST:
			ContentRoot.PageOpen("RES_ID_UIPAGETITLE_REGIST", true);
			UpdateStep(STEP.DOWNLOAD_WAIT);
			return true;
		case STEP.DOWNLOAD_WAIT:
			// The tips page gets the same downloader, and the background fades in again after the
			// fade-out started at MOVIE.
			var bootTipsSender=new UIPageCommon_BootTips.Sender(_bundleDL);
			ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_BOOTTIPS",bootTipsSender,true);
			_bgAlphe.PlayForward();
			StartCoroutine(WaitDownloadComplete());
			UpdateStep(STEP.DOWNLOAD_COMPLETE);
			return false;
		case STEP.DOWNLOAD_COMPLETE:
			AppTutorialManager.Instance.CallNextStep(ContentRoot);
			break;
		}
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	/// <summary>
	/// Recursion skips steps that are already satisfied. For example, with the flag at 1 and a
	/// stored user ID, UpdateStep(REGIST) moves on to DOWNLOAD_WAIT and then to DOWNLOAD_COMPLETE,
	/// which skips both registration and the tips page.
	/// </summary>
	private void UpdateStep(STEP step){
		_step=step;
		switch(_step){
		case STEP.DOWNLOAD_CONFIRM:
			if(PlayerPrefs.GetInt("DOWNLOAD_COMPLETED") == 1){
				UpdateStep(STEP.MOVIE);
			}
			break;
		case STEP.DOWNLOAD_PRE:
			break;
		case STEP.MOVIE:
			break;
		case STEP.REGIST:
			if(!string.IsNullOrEmpty(AccountManager.UserID)){
				UpdateStep(STEP.DOWNLOAD_WAIT);
			}
			break;
		case STEP.DOWNLOAD_WAIT:
			if(PlayerPrefs.GetInt("DOWNLOAD_COMPLETED") == 1){
				UpdateStep(STEP.DOWNLOAD_COMPLETE);
			}
			break;
		case STEP.DOWNLOAD_COMPLETE:
			break;
		}
	}


	/// <summary>
	/// Waits one frame and then until the content root is idle, requests every bundle, and polls
	/// IsComplete each frame. Only after that does it restore the indicator and set the completion
	/// flag.
	/// </summary>
	private IEnumerator WaitDownloadComplete(){
		yield return 0;
		while(!ContentRoot.IsStateIdle){
			yield return 0;
		}
		_bundleDL.DownloadRequestAll();
		while(!_bundleDL.IsComplete){
			yield return 0;
		}
		UIMaskLoadingIndicator.IsLoadIndicatorEnable = true;
		PlayerPrefs.SetInt("DOWNLOAD_COMPLETED", 1);
	}
}
