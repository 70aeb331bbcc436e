/*
 * Plays the gacha box opening animation. UIInit hides the GNavi and reads the creature info and
 * box image path from the content stack. When the LWF object reports that it has initialized, the
 * page swaps in textures chosen from the gacha result and starts the animation. UIInit keeps
 * yielding until the LWF object says initialization has ended, so page loading does not finish
 * before then.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;
using UniRx;

public class UIPageCommon_GachaBox : SAUIPageBase
{
    /// <summary> LWF管理用 </summary>
    [SerializeField]
    private LwfObject_GachaBox _lwfObject; 

    /// <summary> 初期化 </summary>
    protected override IEnumerator UIInit()
    {
        // 画面入ったときにGNaviは非表示
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);

        var cInfo = ContentRoot.Stack.get<GetCreatureInfo>();
        var boxImgFilePath = ContentRoot.Stack.get<string>("STACK_BOX_IMG_FILEPATH");

        _lwfObject.OnInitLWFAsObservable().Subscribe(_ =>
        {
            var gachaResult = ContentRoot.Stack.get<API_gacha_execute.result>();

            // gemとvimの最新値入れとく 
            SAManagerBase<AppGNaviStaticParam>.Instance.VimCount = gachaResult.CurrentVm;
            SAManagerBase<AppGNaviStaticParam>.Instance.GemCount = gachaResult.CurrentGem;

            for (int i = 0; i < gachaResult.gachaResult.Count; i++)
            {
                // RARE_RANK is divided by ten to pick the crystal icon, so rank 35 gives 3.
                // Crystal slots are numbered from 1 and follow result order.
                int rankNumber = gachaResult.gachaResult[i].charaInfo.RARE_RANK/10; 
                _lwfObject.switchTexture("lwf_GachaBox/lwf_GB_Crystal_" + (i + 1) + "_Rep", "RES_ID_I2020000" + rankNumber + "_ICON_GET", typeof(UIAtlas));
            }
            // Each of the four box parts takes a texture whose resource ID combines the stacked
            // box image path with a part suffix.
            _lwfObject.switchTexture("lwf_GachaBox/lwf_GB_GachaBox_blur_Rep", "RES_ID_I" + boxImgFilePath + "_BLUR", typeof(Texture2D));
            _lwfObject.switchTexture("lwf_GachaBox/lwf_GB_GachaBox_down_Rep", "RES_ID_I" + boxImgFilePath + "_BOX", typeof(Texture2D));
            _lwfObject.switchTexture("lwf_GachaBox/lwf_GB_GachaBox_Top_1_Rep", "RES_ID_I" + boxImgFilePath + "_CLOSE", typeof(Texture2D));
            _lwfObject.switchTexture("lwf_GachaBox/lwf_GB_GachaBox_Top_2_Rep", "RES_ID_I" + boxImgFilePath + "_OPEN", typeof(Texture2D));
            _lwfObject.SetUp(cInfo.UnitDataList.Count ,cInfo.UnitIndex);
 
        });
        while (!_lwfObject.IsInitialEnd)
        {
            yield return 0;
        }
        yield return 0;
    }

    /// <summary> ボタン押下時のコールバック </summary>
    protected override void UIButtonClicked(UIButton btn)
    {
    }

    /// <summary> ガチャBoxオープン </summary>
    public static void OpenLWF(SAUIContentManager cMng)
    {
        cMng.PageOpen("RES_ID_UIPAGECOMMON_GACHABOX");
    }
}
