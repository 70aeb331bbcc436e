// The game's own framework (WeldaNex): the base of a character shown in a talk: its ID, image, place and the command of each step.
namespace WeldaNex
{
    using System;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// トークに登場するキャラクターの基底
    /// </summary>
    public abstract class SATalkCharacterBase : SATalkSystemObjectBase
    {
        [SerializeField, Tooltip("キャラクター表示用UITexture")]
        protected UITexture _charaTexture;

        /// <summary>キャラクターID</summary>
        public int CharaID { get; private set; }

        /// <summary>
        /// ステップのキャラクター情報を反映する（画像、位置とコマンド）
        /// </summary>
        public IObservable<Unit> ApplyCharaInfo(SATalkData.SATalkChara chara)
        {
            CharaID = chara.CharaID;
            if (!string.IsNullOrEmpty(chara.Image))
            {
                SAResourceManager.SetTextureAsObservable("RES_ID_" + chara.Image.ToUpper(), _charaTexture).Subscribe();
            }
            float x;
            if (float.TryParse(chara.Position, out x))
            {
                var pos = CacheTransform.localPosition;
                CacheTransform.localPosition = new Vector3(x, pos.y, pos.z);
            }
            return ExecuteCharacterCommandObservable(chara.CharaCommand);
        }

        protected override void DelivedSetupOnStart()
        {
            CurrentState = STATE.WAIT;
        }

        /// <summary>
        /// キャラクターのコマンド（jump、fadeinなど）を実行する
        /// </summary>
        protected abstract IObservable<Unit> ExecuteCharacterCommandObservable(string command);
    }
}
