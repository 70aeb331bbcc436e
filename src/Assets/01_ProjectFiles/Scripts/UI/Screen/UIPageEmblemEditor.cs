/*
 * Emblem editor page. It loads the part cell prefab and a scroll sprite, fetches the owned parts
 * and the current emblem from the server, and feeds them to the operation view. InitBehaviour,
 * passed to the load sequence, subscribes to layer-list changes. On each change it rebuilds the 3D
 * emblem and the info view, resets the owned parts' active and color state, and recomputes the
 * emblem ID to show or hide the navigation's discard-confirm dialog against the ID stored in
 * AppGNaviStaticParam. The decision button sends that ID to the server and stores it as the new
 * reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using WeldaNex;
using SpritePair = WeldaNex.SAResourceManager.SpritePair;

public class UIPageEmblemEditor : UIPageAppBase
{
    #region serialize members

    [SerializeField]
    private UIObject_OperationView _operationView;

    [SerializeField]
    private UIObject_Emblem _emblem;

    [SerializeField]
    private UIObject_EmblemInfoView _infoView;
    #endregion

    // 現在所持しているエンブレムパーツのリスト
    private List<EmblemParts_Editor> _partsList;

    /// <summary>
    /// Loading has to finish before the sequence starts, because InitBehaviour reads the cell
    /// prefab with Loader.Get.
    /// </summary>
    protected override IEnumerator UIInit()
    {
        Loader.Request<GameObject>("RES_ID_UIOBJECT_PARTSCELL");
        Loader.Request<SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01");

        // 読み込みの完了を待つ。
        yield return new WaitWhile(() => !Loader.IsLoadEnd);

        var initSequenceHandler = new LoadSequenceHandler(ContentRoot, InitBehaviour,
            new WebAPICallHandler<API_emblem_getEmblem.result>(
                new Dictionary<string, string>(),
                result =>
                {
                    // _partsList is shared with the change handler in InitBehaviour, which sets
                    // PartsIsActive and PartsSelectedColorType on these same instances.
                    _partsList = result.partsList.Select(parts => EmblemPartsMapper_Editor.ToEmblemParts_Editor(parts, Loader)).ToList();
                    var layerList = EmblemInfo.GetEmblemInfoListFromEmblemID(result.emblemData).Select(emblemInfo =>
                    {
                        // Each decoded layer is matched to the first owned part that has a color
                        // entry with that ITEM_CODE; a layer with no match stays null in the list.
                        var parts = _partsList.FirstOrDefault(partsInfo => partsInfo.PartsColorList != null && partsInfo.PartsColorList.Find(col => col.ITEM_CODE == emblemInfo.ItemCode) != null);
                        if (parts != null)
                        {
                            // Builds a new EmblemParts_Editor from the match, carrying the COLOR
                            // of the matched color entry.
                            parts = new EmblemParts_Editor(parts, parts.PartsColorList.Find(colInfo => colInfo.ITEM_CODE == emblemInfo.ItemCode).COLOR);
                        }

                        return parts;
                    }).ToList();

                    _operationView._loader = Loader;
                    _operationView.EditLayerInfoList = layerList;
                },
                ContentRoot
            )
        );

        initSequenceHandler.StartSequence();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void InitBehaviour()
    {
        // 初期状態は部品表示画面にする
        _operationView.ShowType = UIObject_OperationView.SHOW_SYPE.PARTS_SETTING_VIEW;

        // パーツセルにわたすプレハブ
        _operationView.PartsSettingView.CellPrefab = Loader.Get<GameObject>("RES_ID_UIOBJECT_PARTSCELL");

        // 編集対象部品変更時、3Dモデルと個別編集情報を更新する
        _operationView.OnChangeEditLayerInfoList.WhereNotNull().Subscribe(editLayerInfo =>
        {
            // 3Dモデルにわたすリストに編集部位を反映
            var model = new List<EmblemParts>();
            // The 3D model gets a fresh EmblemParts list built from every edited layer on each
            // change.
            foreach (var info in editLayerInfo)
            {
                model.Add(new EmblemParts(info.PartsDiv, info.CurrentPartResID, info.PartsName, info.CurrentPartItemCode, Loader));
            }
            _emblem.EmblemPartsList = model;
            _infoView.EmblemPartsList = editLayerInfo;

            // 一旦全部のパーツのActive状態をFalseに
            foreach (var part in _partsList)
            {
                // Clearing every part first means any part that was removed from the layer list
                // ends up inactive once the loop below runs.
                part.PartsIsActive = false;
            }

            // 今回編集した部位のActiveをTrueに
            foreach (var stPart in editLayerInfo)
            {
                // Layers are matched to owned parts by PartsItemCode; layers with no owned match
                // are skipped.
                var st = _partsList.Find(part => part.PartsItemCode == stPart.PartsItemCode);
                if (st != null)
                {
                    st.PartsSelectedColorType = stPart.PartsSelectedColorType;
                    st.PartsIsActive = true;

                    // PART_TYPE_TO_ID turns the part type into the index of its list view, whose
                    // color selector is then reset to the chosen color.
                    int partsId = EmblemParts.PART_TYPE_TO_ID[stPart.PartsType];
                    var partsSettingViewList = _operationView.PartsSettingView.PartsListViewList[partsId];
                    var colorSelector = partsSettingViewList.ColorSelector;

                    colorSelector.initColorList(st, st.PartsSelectedColorType);
                }

            }
            _operationView.PartsList = _partsList;

            var emblemID = EmblemInfo.GetEmblemIDFromEmblemInfoList(_emblem.EmblemPartsList.Select(parts => EmblemInfoMapper.ToEmblemInfo(parts)).ToList());

            // 最初のエンブレムから変わっていたらConfirmを出す
            var dec = AppGNaviStaticParam.Instance._emblemID != emblemID;
            // The confirm dialog stays on only while the current emblem ID differs from the stored
            // one, so reverting every edit hides it again.
            setConfirmState(dec);
        });
    }

    /// <summary>
    /// ボタンクリック処理
    /// </summary>
    /// <param name="btn">クリックされたボタン</param>
    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
            case "SwitchButton":
                // Toggles between the parts and layer views; any other ShowType leaves the view
                // unchanged.
                switch (_operationView.ShowType)
                {
                    case UIObject_OperationView.SHOW_SYPE.PARTS_SETTING_VIEW:
                        _operationView.ShowType = UIObject_OperationView.SHOW_SYPE.LAYER_SETTING_VIEW;
                        break;
                    case UIObject_OperationView.SHOW_SYPE.LAYER_SETTING_VIEW:
                        _operationView.ShowType = UIObject_OperationView.SHOW_SYPE.PARTS_SETTING_VIEW;
                        break;
                }
                break;
            case "DecisionButton":
                // The ID is derived from the emblem's current parts, the same way the change
                // handler computes it.
                var emblemID = EmblemInfo.GetEmblemIDFromEmblemInfoList(_emblem.EmblemPartsList.Select(parts => EmblemInfoMapper.ToEmblemInfo(parts)).ToList());
                var sequenceHendle = new LoadSequenceHandler(
                    ContentRoot,
                    () =>
                    {
                        // サーバー側でデータベースやマスタに適正値があるか調べてくれる
                        // 「エンブレム情報が更新されました。」というメッセージで「マイページに戻る」ボタンで遷移関数を呼ぶ。
                        UIPageCommon_OkDialog.openDialog(
                            ContentRoot,
                            "エンブレム保存完了",
                            "エンブレム情報が更新されました。",
                            false,
                            () =>
                            {
                                SAUISystemManager.setScreenChange("RES_ID_UIScreenMypage");
                            },
                            string.Empty);
                    },
                    new WebAPICallHandler<API_emblem_setEmblem.result>(
                        new Dictionary<string, string> { { "emblem_data", emblemID } },
                        result =>
                        {

                        },
                        ContentRoot
                    )
                );

                // The reference ID is updated before the request runs, so later confirm checks
                // compare against the saved emblem.
                AppGNaviStaticParam.Instance._emblemID = emblemID;

                sequenceHendle.StartSequence();
                break;
            case "BackButton":
                // エンブレム作成ページ以外から作成ページに遷移することは無いので「マイページから戻ったとき」の処理は無し
                SAUISystemManager.setScreenChange("RES_ID_UIScreenMypage");
                break;
        }
    }

    /// <summary>
    /// グローバルナビゲーション設定
    /// </summary>
    protected override void GNaviSetting()
    {
        AppGNaviStaticParam.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.LOWER_ONLY);

        // When the emblem or its parts list is not set yet, no comparison is possible and the
        // confirm dialog is hidden.
        if (_emblem != null && _emblem.EmblemPartsList != null)
        {
            var emblemID = EmblemInfo.GetEmblemIDFromEmblemInfoList(_emblem.EmblemPartsList.Select(parts => EmblemInfoMapper.ToEmblemInfo(parts)).ToList());

            // 最初のエンブレムから変わっていたらConfirmを出す
            var dec = AppGNaviStaticParam.Instance._emblemID != emblemID;
            setConfirmState(dec);
        }
        else
        {
            setConfirmState(false);
        }

        // 戻るボタンはマイページに戻ってくる
        AppGNaviStaticParam.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENMYPAGE");
    }

    /// <summary>
    /// グローバルナビゲーションのConfirm設定をする
    /// </summary>
    /// <param name="isEnableConfirm">変更を破棄するか</param>
    private void setConfirmState(bool isEnableConfirm)
    {
        if (isEnableConfirm)
        {
            // エンブレム作成ページに遷移した後に戻るボタンを押すと
            // ContentRoot消されるのでハードコードする
            AppGNaviStaticParam.Instance.SetConfirmDlgShow("確認", "このままページを移動すると変更は破棄されます。\nよろしいですか？\n\n[888888]※変更を反映させるには\n「決定」ボタンをタップしてください。[-]");
        }
        else
        {
            AppGNaviStaticParam.Instance.SetConfirmDlgHide();
        }
    }
}
