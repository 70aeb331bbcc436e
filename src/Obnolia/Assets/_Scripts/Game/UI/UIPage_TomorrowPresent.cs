/*
 * Page listing tomorrow's presents. UIInit loads the cell prefabs and the character sprite and
 * copies Sender.presentList. It appends one extra entry built from the current delivery rank and
 * creates a cell for each entry in the grid. deliveryInfoConversion turns the current rank's
 * delivery items into present item records titled "支給品". The info button opens an explanatory OK
 * dialog, and back closes the page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;

public class UIPageMyPage_TomorrowPresent : UIAnimatorPageAppBase
{

	//*************************************************************************
	//プレゼントページ
	//*************************************************************************

	[SerializeField]
	UIGrid _grid;
	[SerializeField]
	UIObject_TomorrowPresentCell _cell;
	[SerializeField]
	UILabel _charaText;
	[SerializeField]
	UISprite _charaSprite;

	public class Sender : SAUIContentBase.SenderBase {
		/// <summary>
		/// presentList holds the normal present entries, presentText is shown in the character's
		/// speech label, and deliveryInfo supplies the extra entry.
		/// </summary>
		public List<API_user_mainPage.presentInfo> presentList;
		public string presentText = string.Empty;
		public API_common.deliveryInfo deliveryInfo;
	}
	private const string CHARACTER_ID = "RES_ID_I90400003_TIPS";

    private Sender _sender;

    protected override IEnumerator UIInit()
    {
        _sender = GetSenderObject<Sender>();


		//セルリソースの読み込み
		Loader.Request("RES_ID_UIOBJECT_TOMORROWPRESENTCELL");
		Loader.Request("RES_ID_UIOBJECTMYPAGE_PRESENTCELL");
		Loader.Request<SAResourceManager.SpritePair>(CHARACTER_ID);

        while (!Loader.IsLoadEnd)
        {
            yield return 0;
        }

        // A copy is made so that appending the delivery entry leaves the Sender's list unchanged.
        List<API_user_mainPage.presentInfo> presentListClone = new List<API_user_mainPage.presentInfo>(_sender.presentList);

        // The converted delivery entry always comes last in the grid.
        presentListClone.Add(deliveryInfoConversion());

        Loader.Get<SAResourceManager.SpritePair>(CHARACTER_ID).SetSprite(_charaSprite);

		for (int cntLoop = 0; cntLoop < presentListClone.Count; cntLoop++){
			// Every entry, including the delivery one, uses the same cell prefab and gets the
			// loader in SetUp.
			GameObject gm = SACustomBehaviour.CreateWork(Loader.Get<GameObject>("RES_ID_UIOBJECT_TOMORROWPRESENTCELL"), _grid.transform);
			UIObject_TomorrowPresentCell cell = gm.GetComponent<UIObject_TomorrowPresentCell>();
			cell.SetUp(presentListClone[cntLoop],Loader);
		}

		_charaText.text = _sender.presentText;
		// repositionNow lays the newly created cells out in the grid.
		_grid.repositionNow = true;

        yield return 0;
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
			case "btBack":
				ContentRoot.BackPage();
				break;
			case "btInfo":
				UIPageCommon_OkDialog.openDialog(ContentRoot, "明日のプレゼント予定", "次の10:00以降に受け取り可能になるプレゼント\n一覧です。受取りタイミングによっては内容が\n更新されることがあります。\n※予告なく変更となる場合もございます。", false, null);
				break;
        }
    }

    /// <summary>
    /// グローバルナビの表示
    /// </summary>
    protected override void GNaviSetting()
    {
    }


	//プレゼント一覧をまとめる
	 private API_user_mainPage.presentInfo deliveryInfoConversion(){

        API_common.deliveryRankInfo currentInfo = null;

        // The last rank with CURRENT_FLG above 0 is used, and at least one must be flagged,
        // because currentInfo is read below.
        foreach (API_common.deliveryRankInfo rankInfo in _sender.deliveryInfo.deliveryRankList)
        {
            if (rankInfo.CURRENT_FLG > 0)
            {
                currentInfo = rankInfo;
            }
        }

        API_user_mainPage.presentInfo presentInfo = new API_user_mainPage.presentInfo();

        foreach (API_common.deliveryItemInfo itemInfo in currentInfo.deliveryItemList)
        {
            API_user_mainPage.presentItemInfo item = new API_user_mainPage.presentItemInfo();
            item.ITEM_CODE = itemInfo.ITEM_CODE;
            item.ITEM_NAME = itemInfo.ITEM_NAME;
            item.FILE_PATH = itemInfo.FILE_PATH;
            // The delivery AMOUNT becomes the present COUNT; the code, name and file path are
            // copied field by field.
            item.COUNT = itemInfo.AMOUNT;

            presentInfo.PRESENT_ITEM_LIST.Add(item);
        }

        presentInfo.PRESENT_TITLE = "支給品";
        // The current rank's name fills the grade text of the delivery entry.
        presentInfo.PRESENT_GRADE_TEXT = currentInfo.RANK_NAME;

        return presentInfo;
    }
}
