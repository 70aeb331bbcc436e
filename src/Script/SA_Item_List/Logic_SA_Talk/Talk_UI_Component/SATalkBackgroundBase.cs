/*
 * Holds two texture values for a talk background: Texture, which any caller can set, and
 * DisplayBackgroundTexture, which only derived classes set. Both are UniRx reactive properties
 * exposed as observables so other code can react to changes. Setup on start ties a Texture change
 * to ReGenerateCompositeDisposable and pushes each display value to the background UITexture.
 */
namespace WeldaNex
{
    using System;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// SATalk背景制御のベースクラス
    /// </summary>
    public abstract class SATalkBackgroundBase : SATalkSystemObjectBase
    {
        [SerializeField, Tooltip("背景表示用UITexture")]
        protected UITexture _backgoundTexture;
        
        [SerializeField, Tooltip("フェード用UITexture")]
        protected UITexture _fadeTexture;

        /// <summary>
        /// 背景表示用テクスチャ用のプロパティです.
        /// </summary>
        private ReactiveProperty<Texture2D> _textureProperty = new ReactiveProperty<Texture2D>();

        /// <summary>
        /// 背景に表示するテクスチャのプロパティです.
        /// </summary>
        private ReactiveProperty<Texture2D> _displayBackgroundTextureProperty = new ReactiveProperty<Texture2D>();

        /// <summary>
        /// 背景テクスチャ.
        /// </summary>
        public Texture2D Texture 
        {
            get { return _textureProperty.Value; }
            set { _textureProperty.Value = value; }
        }
    
        /// <summary>
        /// 背景テクスチャの変更通知用のObservableです
        /// </summary>
        public IObservable<Texture2D> OnChangeTextureObservable { get { return _textureProperty; } }

        /// <summary>
        /// 表示用背景テクスチャ
        /// </summary>
        public Texture2D DisplayBackgroundTexture
        {
            get { return _displayBackgroundTextureProperty.Value; }
            protected set { _displayBackgroundTextureProperty.Value = value; }
        }
    
        /// <summary>
        /// 表示用背景テクスチャの変更通知用のObservableです
        /// </summary>
        public IObservable<Texture2D> OnChangeDisplayBackgroundTextureObservable { get { return _displayBackgroundTextureProperty; } }

        /// <summary>
        /// 初期化処理を行います
        /// </summary>
        protected override void DelivedSetupOnStart()
        {
            // UniRx ReactiveProperty replays its current value to a new subscriber, so this
            // handler runs once at setup as well as on each later change.
            OnChangeTextureObservable.Subscribe(texture => ReGenerateCompositeDisposable());
        
            _displayBackgroundTextureProperty.Subscribe(texture =>
            {
                // Derived classes only assign DisplayBackgroundTexture; this subscription is what
                // copies it onto the UITexture, null included.
                _backgoundTexture.mainTexture = texture;
            });
        }
    }
}
