/*
 * Dialog that shows the supply ranks. UIInit finds the current rank in
 * DeliveryInfo.deliveryRankList, shows its name, and loads the banner and character sprites. It
 * then clones one cell per rank under the grid and removes the template. The scroll panel stays
 * hidden while this layout runs; OnShowEnd shows it and moves the scroll bar to the current rank.
 * Tapping the banner swaps to the premium page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;

public class UIPageMypageDialog_SuppliedProductInfo : UIAnimatorPageAppBase
{
	//*************************************************************************
	//支給品のトップバナーピクチャを押してのページコールバックの継承
	//*************************************************************************

	public class Sender : SAUIContentBase.SenderBase {
		public API_common.deliveryInfo DeliveryInfo { get; set; }
	}
	[SerializeField]
	UILabel _labelCurrentGrade;
	[SerializeField]
	UIObject_SuppliedProductCell _cellObject;
	[SerializeField]
	UIScrollBar _scrollBar;
	[SerializeField]
	UIPanel _scrollPanel;
	[SerializeField]
	UIGrid _cellRoot;
	[SerializeField]
	UISprite _banner;

	[SerializeField]
	UISprite _charaSprite;

	[SerializeField]
	UILabel _labelCharaText;
	//----------------------------------------------
	private const string CHARACTER_ID = "RES_ID_I90400003_TIPS";

    private Sender _sender;
    /// <summary>
    /// Index of the current rank in deliveryRankList; OnShowEnd reads it to place the scroll bar.
    /// </summary>
    private int currentNo = 0;
    protected override IEnumerator UIInit()
    {
        _sender = GetSenderObject<Sender>();

		API_common.deliveryRankInfo currentInfo = null;
		// An empty informationText keeps the text already set on the label.
		_labelCharaText.text = (_sender.DeliveryInfo.informationText.IsNullOrEmpty()) ? _labelCharaText.text : _sender.DeliveryInfo.informationText;
		List<API_common.deliveryRankInfo> rankInfoList = _sender.DeliveryInfo.deliveryRankList;

		// The last entry with CURRENT_FLG above 0 wins. At least one entry must be flagged,
		// because currentInfo is read right after the loop.
		for (int cntLoop = 0; cntLoop < rankInfoList.Count; cntLoop++)
		{
			if (rankInfoList[cntLoop].CURRENT_FLG > 0){
				currentNo = cntLoop;
				currentInfo = rankInfoList[cntLoop];
			}
		
		}
		_labelCurrentGrade.text = currentInfo.RANK_NAME;

		// The path is upper-cased and prefixed, so a path "abc" becomes "RES_ID_ABC".
		string banner_name = "RES_ID_" + _sender.DeliveryInfo.deliveryBannerFilePath.ToUpper();
		Loader.Request<SAResourceManager.SpritePair>(banner_name);

		Loader.Request<SAResourceManager.SpritePair>(CHARACTER_ID);

        while (!Loader.IsLoadEnd)
        {
            yield return 0;
        }

		//バナーピクチャ
		Loader.Get<SAResourceManager.SpritePair>(banner_name).SetSprite(_banner);
		_banner.MakePixelPerfect();

		Loader.Get<SAResourceManager.SpritePair>(CHARACTER_ID).SetSprite(_charaSprite);
		//セルリソースの読み込み
		foreach (API_common.deliveryRankInfo ranks in rankInfoList)
		{
			GameObject cell = SACustomBehaviour.CreateWork(_cellObject.gameObject, _cellRoot.transform);
			UIObject_SuppliedProductCell cellTRN = cell.GetComponent<UIObject_SuppliedProductCell>();
			// Each cell fills itself in its own coroutine; UIInit does not wait for these.
			StartCoroutine(cellTRN.SetSuppliedProductCell(ranks, Loader));
		}

		// The template is destroyed only after every clone has been made from it.
		Destroy(_cellObject.gameObject);
		// Unity's Destroy takes effect at the end of the frame, so waiting one frame lets the
		// template leave the grid before the grid is repositioned.
		yield return 0;
		_cellRoot.repositionNow = true;

		// The list stays invisible until OnShowEnd sets alpha back to 1.
		_scrollPanel.alpha = 0;

		yield return 0;
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
			case "CloseButton":
				ContentRoot.BackPage();
				break;
			case "Texture_banner":
			case "Sprite_banner":
				(ContentRoot as SAUIOverFrameManager).SwapPage("RES_ID_UIPAGEGEM_PREMIUM");
				break;

        }
    }

    /// <summary>
    /// グローバルナビの表示
    /// </summary>
    protected override void GNaviSetting()
    {
    }

	protected override void OnShowEnd()
	{
		//alpha大きくしてスクロールを見えるようにする
		_scrollPanel.alpha = 1;
		
		//スクロールバーの現在位置にセル番号をセット
		_scrollBar.value = (float)currentNo / (float)_sender.DeliveryInfo.deliveryRankList.Count;
	}
}
