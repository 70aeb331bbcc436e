/*
 * Wraps one AudioSource as a player whose state (PLAY, PAUSE, STOP, FADEIN, FADEOUT) is what
 * SAAudioManager reads to reuse, stop or destroy it. The player registers itself with the manager
 * on Awake and unregisters on OnDestroySafety, using a resource ID derived from its GameObject
 * name. Output volume is DefaultVolume × MixedVolumeFactor × FadeVolumeFactor: the manager sets
 * the mix factor, and the fade coroutines drive the fade factor. Update polls the source, so a
 * clip that ends on its own moves the state from PLAY to STOP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// オーディオプレイヤー。
	/// オーディオの再生は、シーケンシャルにプログラムから会長することをサポートします。
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class SAAudioPlayer : SACustomBehaviour
	{
		#region Private Constants

		/// <summary>
		/// Suffix appended to ResID to find a clip resource when neither the source nor _mainClip
		/// has one; ResID X gives X_SOUNDDATA.
		/// </summary>
		private const string SOUNDDATA_FOOTER = "_SOUNDDATA";

		#endregion Private Constants

		#region Private Instance Fields

		/// <summary>
		/// メインのBGMファイル
		/// </summary>
		[SerializeField]
		[Tooltip("AudioClip")]
		private AudioClip _mainClip;

		/// <summary>
		/// AUDIO_TYPE
		/// </summary>
		[SerializeField]
		[Tooltip("BGM, SE, VOICEの種別")]
		private AUDIO_TYPE _type;

		/// <summary>
		/// 3D設定かどうか
		/// </summary>
		private bool _is3DSound = false;

		/// <summary>
		/// 現在の再生状態
		/// </summary>
		private AUDIO_STATAS _states;

		/// <summary>
		/// フェードインのコルーチン
		/// </summary>
		private IEnumerator fadeInIEnumerator;

		/// <summary>
		/// フェードアウトのコルーチン
		/// </summary>
		private IEnumerator fadeOutIEnumerator;

		/// <summary>
		/// キャッシュ用AudioSource
		/// </summary>
		private AudioSource _cachedAudioSource;

		/// <summary>
		/// デフォルトのオーディオ音量　0～1表記
		/// </summary>
		[SerializeField]
		[Tooltip("デフォルト音量")]
		[Range(0, 1f)]
		private float _defaultVolume = 1;

		/// <summary>
		/// フェード時に音量調整を行う係数
		/// </summary>
		private float _fadeVolumeFactor = 1;

		/// <summary>
		/// ミックス時に音量調整を行う係数
		/// </summary>
		private float _mixedVolumeFactor = 1;

		#endregion Private Instance Fields

		#region Private Instance Constructors

		public SAAudioPlayer()
		{
		}

		#endregion Private Instance Constructors

		#region Public Instance Properties

		/// <summary>
		/// 3D設定かどうかを取得
		/// </summary>
		public bool Is3DSound { get { return this._is3DSound; } }

		/// <summary>
		/// リソースIDを取得
		/// </summary>
		public string ResID { get { return SAResourceManager.GetResIDAtResName(CacheGameObject.name.Replace("(Clone)", string.Empty)); } }

		/// <summary>
		/// メインのBGMファイル
		/// </summary>
		public AudioClip MainClip
		{
			get { return this._mainClip; }
			set { this._mainClip = value; }
		}

		/// <summary>
		/// AUDIO_TYPE
		/// </summary>
		public AUDIO_TYPE Type
		{
			get { return this._type; }
			set { this._type = value; }
		}

		/// <summary>
		/// 現在の再生状態
		/// </summary>
		public AUDIO_STATAS States
		{
			get { return this._states; }
			set { this._states = value; }
		}

		/// <summary>
		/// デフォルトのオーディオ音量　0～1表記
		/// </summary>
		public float DefaultVolume
		{
			get { return this._defaultVolume; }
			set { this._defaultVolume = value; }
		}

		/// <summary>
		/// フェード時に音量調整を行う係数
		/// </summary>
		public float FadeVolumeFactor
		{
			get { return this._fadeVolumeFactor; }
			set { this._fadeVolumeFactor = value; }
		}

		/// <summary>
		/// ミックス時に音量調整を行う係数
		/// </summary>
		public float MixedVolumeFactor
		{
			get { return this._mixedVolumeFactor; }
			set { this._mixedVolumeFactor = value; }
		}

		#endregion Public Instance Properties

		#region Public Static Methods

		/// <summary>
		/// 指定したAudioClipとAUDIO_TYPEでオーディオプレイヤーを生成する
		/// </summary>
		/// <param name="name">GameObject名</param>
		/// <param name="mainClip"></param>
		/// <param name="type"></param>
		/// <param name="defaultVolume"></param>
		/// <returns></returns>
		public static SAAudioPlayer Create(string name, AudioClip mainClip, AUDIO_TYPE type, float defaultVolume)
		{
			// AddComponent runs Awake at once, so the player registers under the ResID derived
			// from name before the clip, type and volume below are assigned.
			GameObject newObj = new GameObject(name);
			SAAudioPlayer player = newObj.AddComponent<SAAudioPlayer>();
			player._mainClip = mainClip;
			player._type = type;
			player._defaultVolume = defaultVolume;
			return player;
		}

		#endregion Public Static Methods

		#region Protected Instance Properties

		/// <summary>
		/// キャッシュ用AudioSource
		/// </summary>
		protected AudioSource CachedAudioSource
		{
			get
			{
				if (this._cachedAudioSource == null)
				{
					// Looked up once and cached; RequireComponent makes AddComponent add the
					// AudioSource as well.
					return this._cachedAudioSource = base.GetComponent<AudioSource>();
				}
				return this._cachedAudioSource;
			}
		}

		#endregion Protected Instance Properties

		#region Public Instance Methods

		/// <summary>
		/// オーディオ音量を更新
		/// </summary>
		/// <remarks>
		/// DefaultVolume * MixedVolumeFactor * FadeVolumeFactor で計算しています。
		/// </remarks>
		public virtual void UpdateVolume()
		{
			// Example: default 0.8, mix 0.42 and fade 0.5 give a source volume of 0.168.
			this.CachedAudioSource.volume = this.DefaultVolume * this.MixedVolumeFactor * this.FadeVolumeFactor;
		}

		/// <summary>
		/// オーディオを再生
		/// </summary>
		/// <param name="delay">再生開始するまでの時間 単位：ms[ミリ秒]</param>
		public virtual void Play(ulong delay = 0)
		{
			// Play, Pause and Stop each cancel any running fade first, so a fade coroutine never
			// overrides the state they set.
			this.StopFadeCorutine();
			this.PlayRoutine(delay);
		}

		/// <summary>
		/// オーディオを一時停止
		/// </summary>
		public virtual void Pause()
		{
			this.StopFadeCorutine();
			this.PauseRoutine();
		}

		/// <summary>
		/// オーディオを停止
		/// </summary>
		public virtual void Stop()
		{
			this.StopFadeCorutine();
			this.StopRoutine();
		}

		/// <summary>
		/// フェードインで再生
		/// </summary>
		/// <param name="fadeTime"></param>
		public virtual void FadeIn(float fadeTime)
		{
			this.StopFadeCorutine();

			// The enumerator is kept so StopFadeCorutine can cancel this exact coroutine later.
			this.fadeInIEnumerator = this.FadeInRoutine(fadeTime);
			base.StartCoroutine(this.fadeInIEnumerator);
		}

		/// <summary>
		/// フェードアウトで停止
		/// </summary>
		/// <param name="fadeTime"></param>
		public virtual void FadeOut(float fadeTime)
		{
			this.StopFadeCorutine();

			this.fadeOutIEnumerator = this.FadeOutRoutine(fadeTime);
			base.StartCoroutine(this.fadeOutIEnumerator);
		}

		#endregion Public Instance Methods

		private void Awake()
		{
            // Registers under the name-derived ResID as soon as the component wakes, so
            // instantiated prefabs and players made by Create are tracked without the manager
            // asking.
            SAAudioManager.Registration(this.ResID, this);
		}

		private void Update()
		{
			switch(States)
			{
				case AUDIO_STATAS.PLAY:
					// A clip that finishes on its own leaves the source not playing; switching to
					// STOP here lets the manager reuse or release the player. FADEIN and FADEOUT
					// are not polled.
					if(!CachedAudioSource.isPlaying)
					{
						this.StopRoutine();
					}
					break;
			}
		}

		#region Private Methods

		/// <summary>
		/// フェード用のコルーチンを止める
		/// </summary>
		private void StopFadeCorutine()
		{
			if (this.fadeInIEnumerator != null)
			{
				this.StopCoroutine(this.fadeInIEnumerator);
				this.fadeInIEnumerator = null;
			}

			if (this.fadeOutIEnumerator != null)
			{
				this.StopCoroutine(this.fadeOutIEnumerator);
				this.fadeOutIEnumerator = null;
			}
		}

		/// <summary>
		/// オーディオをプレイする
		/// </summary>
		/// <param name="delay">再生開始するまでの時間 単位：ms[ミリ秒]</param>
		private void PlayRoutine(ulong delay = 0)
		{
            // Clip resolution order: the source's own clip, then _mainClip, then a resource loaded
            // by ResID plus SOUNDDATA_FOOTER.
            if (CachedAudioSource.clip == null)
            {
                CachedAudioSource.clip = this._mainClip;
            }
			if (CachedAudioSource.clip == null)
			{
                // When the clip must be loaded, playback and the PLAY state begin only inside this
                // callback.
                SAResourceManager.GetObject(this.ResID + SOUNDDATA_FOOTER, (string resID, object obj) =>
                {
                    CachedAudioSource.clip = (AudioClip)obj;
                    PlaySubstantive(delay);
                });
            }
            else
            {
                PlaySubstantive(delay);
            }
        }

        private void PlaySubstantive(ulong delay)
        {
            // A direct play always resets the fade factor, so a leftover fade level cannot keep it
            // muted.
            this._fadeVolumeFactor = 1f;
            this.UpdateVolume();

            // 種類が設定されている場合でもBGMの場合はpriorityを下げる（低いほど優先される）
            if (this.Type == AUDIO_TYPE.BGM)
            {
                // AudioSource priority runs from 0 (highest) to 256, so BGM at 10 is preferred
                // over VOICE at 100 and other types at 200 when voices run short.
                this.CachedAudioSource.priority = 10;
            }
            else if (this.Type == AUDIO_TYPE.VOICE)
            {
                this.CachedAudioSource.priority = 100;
            }
            else
            {
                this.CachedAudioSource.priority = 200;
            }

            this.CachedAudioSource.Play(delay);
            this.States = AUDIO_STATAS.PLAY;
        }

        /// <summary>
        /// オーディオを一時停止させる
        /// </summary>
        private void PauseRoutine()
		{
			this.CachedAudioSource.Pause();
			this.States = AUDIO_STATAS.PAUSE;
		}

		/// <summary>
		/// オーディオを停止させる
		/// </summary>
		private void StopRoutine()
		{
			this.CachedAudioSource.Stop();
			this.States = AUDIO_STATAS.STOP;
		}

		/// <summary>
		/// フェードインのコルーチン
		/// </summary>
		private IEnumerator FadeInRoutine(float fadeTime)
		{
			// Playback starts at full fade factor, and the factor is set to 0 within the same
			// call.
			this.PlayRoutine();
			this.States = AUDIO_STATAS.FADEIN;

			float progress = 0.0f;
			FadeVolumeFactor = 0;
			this.UpdateVolume();

			while(progress < 1.0f)
			{
				// Progress grows by frame time over fadeTime. With fadeTime 2 at 60 fps each frame
				// adds about 0.0083, so the fade takes about 120 frames, and Lerp clamps any
				// overshoot to 1.
				progress += Time.deltaTime / fadeTime;
				FadeVolumeFactor = Mathf.Lerp(0, 1, progress);
				this.UpdateVolume();
				yield return 0;
			}
			FadeVolumeFactor = 1;
			this.UpdateVolume();
			this.States = AUDIO_STATAS.PLAY;
			// Clearing the stored enumerator at the end leaves StopFadeCorutine nothing to cancel.
			this.fadeInIEnumerator = null;
		}

		/// <summary>
		/// フェードアウトのコルーチン
		/// </summary>
		private IEnumerator FadeOutRoutine(float fadeTime)
		{
			// A source that is not playing is marked STOP at once, which also ends the wait in the
			// manager's StopRoutine.
			if (!this.CachedAudioSource.isPlaying)
			{
				this.States = AUDIO_STATAS.STOP;
				yield break;
			}

			this.States = AUDIO_STATAS.FADEOUT;

			float progress = 0.0f;
			FadeVolumeFactor = 1;
			this.UpdateVolume();

			while(progress < 1.0f)
			{
				progress += Time.deltaTime / fadeTime;
				FadeVolumeFactor = Mathf.Lerp(1, 0, progress);
				this.UpdateVolume();
				yield return 0;
			}

			FadeVolumeFactor = 0;
			this.UpdateVolume();
			// The source is stopped only after its volume has reached 0.
			this.StopRoutine();
			this.States = AUDIO_STATAS.STOP;
			this.fadeOutIEnumerator = null;
		}

		#endregion Private Methods

		/// <summary>
		/// オブジェクトの破棄が安全に行われる時に呼び出されます。
		/// </summary>
		protected override void OnDestroySafety()
		{
			// Mirrors the Awake registration with the same name-derived ResID, removing this
			// player from the manager's list.
			SAAudioManager.ReleaseRegistration(this.ResID, this);
		}
	}
}
