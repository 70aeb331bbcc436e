/*
 * Manages a group of tabs and keeps one of them open. StartTabManagement hooks each tab button and
 * subscribes to each pair's reactive IsActiveTab flag. That flag shows or hides the tab's content
 * and selection marker and swaps its sprite and depth. Clicking a tab clears every other pair's
 * flag and sets its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using WeldaNex;

/// <summary>
/// タブ切り替えUI共通オブジェクト.
/// </summary>
public class UICommonObject_TabView : SACustomBehaviour {

    /// <summary>
    /// タブ要素.
    /// </summary>
    [Serializable]
    public class TabPair {

        /// <summary>
        /// タブボタン.
        /// </summary>
        public UIButton tabButton;

        /// <summary>
        /// タブボタンスプライト.
        /// </summary>
        public UISprite tabButtonSprite;

        /// <summary>
        /// 選択表示オブジェクト.
        /// </summary>
        public GameObject objSelected;

        /// <summary>
        /// 開かれるタブのGameObject.
        /// </summary>
        public GameObject tabObject;

        /// <summary>
        /// タブが選択中かどうかのプロパティ.
        /// </summary>
        private readonly BoolReactiveProperty isActiveTab = new BoolReactiveProperty(true);

        /// <summary>
        /// タブが選択中かどうか.
        /// </summary>
        public bool IsActiveTab {
            get {
                return this.isActiveTab.Value;
            }
            set {
                this.isActiveTab.Value = value;
            }
        }

        /// <summary>
        /// タブの開閉の変更通知用プロパティ.
        /// </summary>
        public IObservable<bool> OnChangeActiveTab {
            get {
                return this.isActiveTab;
            }
        }
    }

    [SerializeField]
    /// <summary>
    /// タブ要素リスト.
    /// </summary>
    List<TabPair> tabPairList;

    /// <summary>
    /// タブ管理の起動.
    /// </summary>
    /// <param name="enableSpritePair">開いているスプライトペア.</param>
    /// <param name="disableSpritePair">閉じているスプライトペア.</param>
    /// <param name="enableDepth">タブ開時のスプライトデプス.</param>
    /// <param name="disableStartDepth">タブ閉時のスプライトデプス開始位置.</param>
    public void StartTabManagement(SAResourceManager.SpritePair enableSpritePair,
                                   SAResourceManager.SpritePair disableSpritePair,
                                   int enableDepth,
                                   int disableStartDepth) {
        // Null when the list is empty, in which case the loop below wires nothing.
        TabPair firstTabPair = this.tabPairList.FirstOrDefault();
        this.tabPairList.Indexed().ForEach(indexedTabPair => {
            // Built once per tab, by reference, so each button knows its siblings.
            List<TabPair> otherTabPairList =
                    this.tabPairList.Where(tabPair2 => { return (tabPair2 != indexedTabPair.Value); }).ToList();
            indexedTabPair.Value.tabButton.onClick.Add(
                    new EventDelegate(() => {
                        // The sound plays only when switching to a tab that is not already open.
                        if (!indexedTabPair.Value.IsActiveTab) {
                            ///開いていないサブタブを開いた場合は効果音を再生する.
                            SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting");
                        }
                        otherTabPairList.ForEach(otherTabPair => {
                            otherTabPair.IsActiveTab = false;
                        });
                        indexedTabPair.Value.IsActiveTab = true;
                    }));
            // Subscribing fires at once with the current value; since every flag starts true, all
            // tabs first appear open.
            indexedTabPair.Value.OnChangeActiveTab.Subscribe(isActive => {
                indexedTabPair.Value.tabObject.SetActive(isActive);
                indexedTabPair.Value.objSelected.SetActive(isActive);
                SAUtility.chain(isActive ? enableSpritePair : disableSpritePair, spritePair => {
                    spritePair.SetSprite(indexedTabPair.Value.tabButtonSprite);
                    indexedTabPair.Value.tabButton.normalSprite = spritePair.SpriteName;
                });
                // Open tabs share enableDepth, while closed tabs get disableStartDepth minus their
                // index; a start of 10 gives depths 10, 9 and 8, so earlier tabs draw above later
                // ones.
                SAUtility.chain(isActive ? enableDepth : disableStartDepth - indexedTabPair.Index, depth => {
                    indexedTabPair.Value.tabButtonSprite.depth = depth;
                });
            });
            // Deferred through callLateNextFlame, this leaves only the first tab open; calling
            // StartTabManagement again would add a second click handler and subscription to every
            // tab.
            SAUtility.callLateNextFlame(() => {
                indexedTabPair.Value.IsActiveTab = (indexedTabPair.Value == firstTabPair);
            });
        });
    }
}
