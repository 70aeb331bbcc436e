/*
 * Age selection page opened from UIPageGem with a Sender holding the age list. It labels three
 * buttons from that list and confirms the pick in a Yes/No dialog. It then sends the choice to the
 * server, stores the age division and its purchase limit globally, and goes back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class UIPageGem_CheckAge : UIAnimatorPageAppBase
{
    [SerializeField]
    private UILabel _labelBtnAge1;
    [SerializeField]
    private UILabel _labelBtnAge2;
    [SerializeField]
    private UILabel _labelBtnAge3;
    [SerializeField]
    private UILabel _labelAge1;
    [SerializeField]
    private UILabel _labelAge2;
    [SerializeField]
    private UILabel _labelAge3;

    private UIPageGem.Sender _sender = new UIPageGem.Sender();

    private int _selectedAgeRange;

    protected override IEnumerator UIInit()
    {
        // Expects a non-null sender whose AgeInfoList has at least three entries, indexed 0 to 2
        // directly.
        _sender = this.GetSenderObject<UIPageGem.Sender>();

        _labelAge1.text = _sender.AgeInfoList[0].LimitText;
        _labelAge2.text = _sender.AgeInfoList[1].LimitText;
        _labelAge3.text = _sender.AgeInfoList[2].LimitText;

        _labelBtnAge1.text = _sender.AgeInfoList[0].ButtonTitle;
        _labelBtnAge2.text = _sender.AgeInfoList[1].ButtonTitle;
        _labelBtnAge3.text = _sender.AgeInfoList[2].ButtonTitle;

        yield return 0;
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        switch(btn.name)
        {
            case "btnAge1":
            case "btnAge2":
            case "btnAge3":
                // The number is taken from the button name, so "btnAge2" gives 2, used both as
                // age_div and as a 1-based list index.
                setAgeReconfirm(int.Parse(btn.name.Replace("btnAge", string.Empty)));
                break;
        }
    }

    private void setAgeReconfirm(int ageDiv)
    {
        UIPageCommon_YesNoDialog.openDialog(
            ContentRoot,
            "年齢確認",
            "以下の選択で\n間違いありませんか？\n\n[FFFF00FF]" + _sender.AgeInfoList[ageDiv - 1].ButtonTitle + "[-]",
            string.Empty, (isOk) => {
                // Only a Yes answer sends the choice to the server.
                if(isOk)
                {
                    setAge(ageDiv);
                }
            },
            string.Empty, string.Empty, null);
    }

    private void setAge(int ageDiv)
    {

        var loadsequence = new LoadSequenceHandler(ContentRoot, new List<ILoadSequenceHandler>{
            new WebAPICallHandler <API_shop_setAge.result>(new Dictionary<string, string>{
                {"age_div", ageDiv.ToString()},
            }, (result) => {
                // Updated only after the server call succeeds, so ItemPurchase in UIPageGem then
                // checks against this division.
                AccountManager.UserAgeDiv = ageDiv;
                foreach (API_shop_getList.AgeInfo item in _sender.AgeInfoList)
				{
					// The limit comes from the entry whose AGE_DIV equals the choice; with no such
					// entry PurchaseLimit stays unchanged.
					if(ageDiv == item.AGE_DIV)
					{
						SAManagerBase<AppGNaviStaticParam>.Instance.PurchaseLimit = item.PurchaseMaxAmount;
						break;
					}
				}

                SAUtility.waitConditionsComplete(
                    () => ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle,
                    () => {
                        ContentRoot.BackPage();
                    }
                );
			}, ContentRoot)
		});

        loadsequence.StartSequence();

    }

    #region 画面遷移

    // 自分自身以外に対しての画面遷移があるとき
    protected override void GNaviSetting () {
	}
	#endregion
}
