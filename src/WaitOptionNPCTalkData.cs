/*
 * Holds the content for the NPC talk shown while waiting for a match: the character's sprite
 * resource ID and name, the line shown on a successful match, and a read-only sequence of talk
 * bubbles. The constructor starts loading the character sprite through a resource loader.
 * GetCharacterSpritePairObservable later waits on that same loader before handing the sprite over.
 */
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UniRx;
using UnityEngine;

public class WaitOptionNPCTalkData : WaitOptionData_Base<WaitOptionNPCTalkData, UIObject_WaitOption_NPCTalkView> {
    #region Structs

    /// <summary> 吹き出し表示データ </summary>
    public class TalkData {
        /// <summary>
        /// Every value is fixed here; all setters are private, so a bubble does not change once
        /// built.
        /// </summary>
        public TalkData(string talkText, string answerYesText, string answerNoText, string yesButtonText, string noButtonText, int waitTime, bool isQuestion, int tipsCode = 0) {
            this.TalkText = talkText;
            this.AnswerYesText = answerYesText;
            this.AnswerNoText = answerNoText;
            this.YesButtonText = yesButtonText;
            this.NoButtonText = noButtonText;
            this.WaitTime = waitTime;
            this.IsQuestion = isQuestion;
            this.TipsCode = tipsCode;
        }

        /// <summary> 吹き出しに表示されるメッセージ </summary>
        public string TalkText {
            get;
            private set;
        }

        /// <summary> Yesボタン押下時のメッセージ </summary>
        public string AnswerYesText {
            get;
            private set;
        }

        /// <summary> Noボタン押下時のメッセージ </summary>
        public string AnswerNoText {
            get;
            private set;
        }

        /// <summary> Yesボタンに表示される文字列 </summary>
        public string YesButtonText {
            get;
            private set;
        }

        /// <summary> Noボタンに表示される文字列 </summary>
        public string NoButtonText {
            get;
            private set;
        }

        /// <summary> 吹き出しが表示終了してから次の吹き出しを表示するまでの待機時間 </summary>
        public int WaitTime {
            get;
            private set;
        }

        /// <summary> ボタンを表示させるか(質問タイプのウィンドウか) </summary>
        public bool IsQuestion {
            get;
            private set;
        }

        /// <summary>
        /// 0 unless the constructor was given a tipsCode.
        /// </summary>
        public int TipsCode {
            get;
            private set;
        }
    }

    #endregion
    #region field

    /// <summary>
    /// Either the loader passed to the constructor or a new one when that is null; the same
    /// instance both requests and returns the character sprite.
    /// </summary>
    private SAResourceLoadHelper _loader;

    #endregion
    #region constructors

    public WaitOptionNPCTalkData(string characterResID, string characterName, string matchingSuccessText, List<TalkData> talkDataList, SAResourceLoadHelper loader) {
        this.CharacterResID = characterResID;
        this.CharacterName = characterName;
        this.MatchingSuccessText = matchingSuccessText;
        // AsReadOnly wraps the caller's list rather than copying it, so later changes made through
        // that list still show here; a null list throws.
        this.TalkDataList = talkDataList.AsReadOnly();
        this._loader = loader ?? new SAResourceLoadHelper();

        // With a null or empty ID, no sprite is requested.
        if (!this.CharacterResID.IsNullOrEmpty()) {
            this._loader.Request<SAResourceManager.SpritePair>(this.CharacterResID);
        }
    }

    #endregion
    #region functions

    public string CharacterResID {
        get;
        private set;
    }

    public string CharacterName {
        get;
        private set;
    }

    public string MatchingSuccessText {
        get;
        private set;
    }

    public ReadOnlyCollection<TalkData> TalkDataList {
        get;
        private set;
    }

    public IObservable<SAResourceManager.SpritePair> GetCharacterSpritePairObservable() {
        // Polls until the loader reports CharacterResID as loaded, then emits the sprite pair from
        // the same loader.
        return SAUtility.waitConditionsCompleteObservable(() => this._loader.IsLoaded(this.CharacterResID))
            .Select(_ => this._loader.Get<SAResourceManager.SpritePair>(this.CharacterResID));
    }

    #endregion
}
