/*
 * Plays an LWF animation and connects it to resources, particles, sound effects, touch input and
 * texture swaps. Start installs loaders that fetch byte data and textures synchronously through
 * SAResourceManager, emits the init signal, then waits until _isInitEnd is true and no
 * switchTexture load is pending. After that it readies the resource, resolves the camera, forwards
 * root movie events to subjects, loads the file, binds named LWF events to particles and sounds,
 * plays the root from frame 1 and starts polling touches. Texture swaps and frame-scheduled sounds
 * share this state, and every material swap is deferred until isStartedLWF becomes true.
 */
using UnityEngine;
using System.Collections.Generic;
using LWF;
using UniRx;
using UniRx.Triggers;
using System.Linq;
using System;

namespace WeldaNex
{
/// <summary>
/// LWF（アニメーションデータ）を再生する。
/// </summary>
public abstract class SALWFObjectBase : LWFObject
{

	/// <summary>
	/// Target of both SetMovieEventHandler and GotoAndPlayMovie in Start, so the forwarded movie
	/// events and the playback both apply to the top-level movie.
	/// </summary>
	protected const string	ROOT_INSTANCE_NAME = "_root";			// ツリーのルートインスタンス

	/// <summary>
	/// Appended to "RES_ID_" to form the resource ID that Start readies; for example "Foo" gives
	/// "RES_ID_Foo", and lwfName is then taken from that ID's load info.
	/// </summary>
	protected abstract string	LWFName 		{ get; }				// LWFのリソース名（"RES_ID_"以降）

	// ★ 定数 ★ //

	private const float		PARTICLE_POS_X =  320.0f;				// パーティクルのX座標（Unity上）
	/// <summary>
	/// Together with PARTICLE_POS_X, the local position each listed particle is reset to when Start
	/// registers it, before any START event shows it.
	/// </summary>
	private const float		PARTICLE_POS_Y = -568.0f;				// パーティクルのY座標（Unity上）

	// ★ 変数 ★ //

	private int _textureReplaceRequestCount = 0;	// テクスチャ置換リクエスト数。置換リクエスト終了待ち時に必要
	/// <summary>
	/// Passed as the last argument to Load in LoadLWF; no member of this class changes it, so it
	/// stays true unless a subclass sets it.
	/// </summary>
	private bool _isUseAdditionalColor = true;

	/// <summary>
	/// Start's deferred load waits for this to be true together with IsTextureReplaceComplete; no
	/// line of this class sets it.
	/// </summary>
	protected bool				_isInitEnd			= false;	// 初期化が終了しているか
	/// <summary>
	/// Set only after playback has started and all events are bound; it gates IsInitialEnd and
	/// every deferred texture swap.
	/// </summary>
	private bool				isStartedLWF		= false;	// LWFファイルを読み込み出力済みか?

	[SerializeField]
	protected Camera  			lwfCamera;						// LWF描画用カメラ

	[SerializeField]
	protected List<GameObject> 	_particleList;					// 出力するパーティクルのリスト

	[SerializeField]
	protected List<string> 		_soundList;						// 再生する効果音のリスト（ここに名前を書くことに、効果音のイベントを受け取れる）

	/// <summary>
	/// 再生する効果音の予約データ
	/// </summary>
	private List<LWFSoundData> _playFrameSoundList = new List<LWFSoundData>();

	//
	// events
	//

	/// <summary>
	/// LWF初期化開始
	/// </summary>
	private Subject<Unit> _onInitLWF = new Subject<Unit>();
	/// <summary>
	/// Start emits once and then completes this subject, so an Rx Subject subscribed after that
	/// receives only OnCompleted.
	/// </summary>
	public IObservable<Unit> OnInitLWFAsObservable(){ return this._onInitLWF; }

	/// <summary>
	/// LWF再生開始イベント
	/// </summary>
	private Subject<Unit> _onPlayLWF = new Subject<Unit>();
	/// <summary>
	/// Emitted once and completed right after the root movie starts playing; subscribers added
	/// later see only completion.
	/// </summary>
	public IObservable<Unit> OnPlayLWFAsObservable(){ return this._onPlayLWF; }

	/// <summary>
	/// タッチ開始
	/// </summary>
	private Subject<Unit> _onTouchStart = new Subject<Unit>();
	/// <summary>
	/// SampleFrame(5) forwards at most the latest touch-start every 5 frames, so several starts
	/// within that window become one notification, delayed by up to 5 frames.
	/// </summary>
	public IObservable<Unit> OnTouchStartAsObservable(){ return this._onTouchStart.SampleFrame( 5 ); }

	/// <summary>
	/// タッチ終了
	/// </summary>
	private Subject<Unit> _onTouchEnd = new Subject<Unit>();
	/// <summary>
	/// Same 5-frame sampling as touch start, applied to touch-end signals.
	/// </summary>
	public IObservable<Unit> OnTouchEndAsObservable(){ return this._onTouchEnd.SampleFrame( 5 ); }

	/// <summary>
	/// LWMovieクラスイベントロード
	/// </summary>
	private Subject<Movie> _onMovieEventLoad = new Subject<Movie>();
	/// <summary>
	/// Forwards the root movie's load callback registered in Start; it is never completed.
	/// </summary>
	public IObservable<Movie> OnMovieEventLoadAsObservable(){ return this._onMovieEventLoad; }

	/// <summary>
	/// LWMovieクラスイベントロード後処理
	/// </summary>
	private Subject<Movie> _onMovieEventPostLoad = new Subject<Movie>();
	public IObservable<Movie> OnMovieEventPostLoadAsObservable(){ return this._onMovieEventPostLoad; }

	/// <summary>
	/// LWMovieクラスイベントアンロード
	/// </summary>
	private Subject<Movie> _onMovieEventUnload = new Subject<Movie>();
	public IObservable<Movie> OnMovieEventUnloadAsObservable(){ return this._onMovieEventUnload; }

	/// <summary>
	/// LWMovieクラスイベントエンターフレーム
	/// </summary>
	private Subject<Movie> _onMovieEventEnterFrame = new Subject<Movie>();
	/// <summary>
	/// Fires on each root enter-frame; the same handler also drives updateEnterFrame, which plays
	/// the frame-scheduled sounds.
	/// </summary>
	public IObservable<Movie> OnMovieEventEnterFrameAsObservable(){ return this._onMovieEventEnterFrame; }

	/// <summary>
	/// LWMovieクラスイベントアップデート
	/// </summary>
	private Subject<Movie> _onMovieEventUpdate = new Subject<Movie>();
	public IObservable<Movie> OnMovieEventUpdateAsObservable(){ return this._onMovieEventUpdate; }

	/// <summary>
	/// LWMovieクラスイベントレンダリング
	/// </summary>
	private Subject<Movie> _onMovieEventRender = new Subject<Movie>();
	public IObservable<Movie> OnMovieEventRenderAsObservable(){ return this._onMovieEventRender; }

	/// <summary>
	/// LWモーションのEndイベント
	/// </summary>
	private Subject<Unit> _onEndEvent = new Subject<Unit>();
	/// <summary>
	/// Emits on every "End" event and is never completed, so it can fire more than once if the
	/// animation reaches End again.
	/// </summary>
	public IObservable<Unit> OnEndEventAsObservable(){ return this._onEndEvent; }


	//
	// プロパティ
	//

	/// <summary>
	/// 初期化が終了しているか
	/// </summary>
	/// <value></value>
	public bool IsInitialEnd
	{
		// Reports isStartedLWF rather than _isInitEnd, so it turns true only after playback has
		// begun and the events are bound.
		get { return isStartedLWF; }
	}
	/// <summary>
	/// テクスチャ置換が完了しているか
	/// </summary>
	/// <value></value>
	protected bool IsTextureReplaceComplete
	{
		get
		{
			// Zero means every switchTexture(string, string, Type) load callback has returned,
			// whatever its outcome.
			return _textureReplaceRequestCount == 0;
		}
	}


	/// <summary> 再生する効果音の予約データ LWFSoundData クラス </summary>
	protected class LWFSoundData
	{
		/// <summary>
		/// updateEnterFrame plays for PLAY and stops for any other value.
		/// </summary>
		public enum STATE
		{
			PLAY = 0,	// 再生
			STOP = 1,
		};

		/// <summary>
		/// Compared for equality with the root movie's currentFrame on each enter-frame.
		/// </summary>
		public int _playFrame;		// 再生するフレーム
		public string _soundResId;	// 再生する効果音リソースID
		public STATE _state;

		public LWFSoundData( int playFrame, string soundResId, STATE state = STATE.PLAY )
		{
			_playFrame = playFrame;
			_soundResId = soundResId;
			_state = state;
		}
	};

	/// <summary>
	/// フレームで再生するSEを予約する
	/// </summary>
	/// <param name="flame">再生するフレーム</param>
	/// <param name="resID">SEのリソースID</param>
	protected void AddFrameSound( int flame, string resID)
	{
		// Always schedules a PLAY entry; duplicates are not filtered, so the same frame and ID
		// added twice plays twice. Entries stay in the list and fire each time that frame is
		// entered.
		LWFSoundData sd = new LWFSoundData( flame, resID, LWFSoundData.STATE.PLAY );
		_playFrameSoundList.Add( sd );
	}

	/// <summary>
	/// Start ⇒ 開始時に実行します
	/// </summary>
	protected void Start ()
	{
		//
		// LWFクラスで使用するローダー設定
		//
		SetLoader(
			delegate( string byteDataAssetName )
			{
				// テキストデータ
				string resID = SAResourceManager.GetResIDAtResName( byteDataAssetName );
				// Maps the asset name given by LWF to a resource ID and loads it synchronously as
				// a TextAsset.
				var asset = (TextAsset)SAResourceManager.Instance.synchronizedLoad(resID, typeof(TextAsset));
				if( asset == null )
				{
					SADebug.LogError("LWFデータのロードに失敗しました RES_ID="+resID );
				}
				return asset.bytes;
			},
			delegate( string textureAssetName )
			{
				// 画像リソースは SAResourceManager にも対応
				string resID = SAResourceManager.GetResIDAtResName( textureAssetName );
				// Textures are loaded the same way; the result is returned even when null, after
				// the error is logged.
				Texture2D tex = (Texture2D)SAResourceManager.Instance.synchronizedLoad(resID, typeof(Texture2D));
				if( tex == null )
				{
					SADebug.LogError("画像リソースのロードに失敗しました RES_ID="+resID );
				}
				return tex;
			}
		);

		//
		// 初期化開始
		this._onInitLWF.OnNext(Unit.Default);
		// Completing right after the single OnNext makes this a one-shot signal.
		this._onInitLWF.OnCompleted();

		// LWF初期化とテクスチャ置換の完了を待ってから、リソースの読み込みを行う
		SAUtility.waitConditionsCompleteObservable(() => (_isInitEnd && IsTextureReplaceComplete))
		.Subscribe( _ =>
		{
				//
				// リソースの読み込みを開始する
				//
				StartCoroutine( WeldaNex.SAResourceManager.Instance.synchronizedReady( "RES_ID_"+LWFName, delegate()
				{

					// 読み込んだアセットのbundleNameを保持
					lwfName = SAResourceManager.makeLoadInfo("RES_ID_"+LWFName)._resourceName;

					// An explicit camera from the inspector or SetCamera takes priority over the
					// name lookup.
					if( this.lwfCamera == null )
					{
						// lwfカメラオブジェクトを探す
						GameObject go = GameObject.Find("Camera(LWF)");
						if( go != null)
						{

							// GetComponent may return null, which the next check catches.
							this.lwfCamera = go.GetComponent<Camera>();
						}
					}

					if( this.lwfCamera == null)
					{
						// Only logged; loading continues and LoadLWF takes its null-camera branch.
						SADebug.Log("LWF描画用のcameraが取得できませんでした。");
					}
					//============================================================
					//
					// ★ルートに登録しているイベント ★
					SetMovieEventHandler(
						ROOT_INSTANCE_NAME,

						// ロード
						new Action<Movie>((Movie movie) =>{
							// The root handlers only forward into subjects, so subscribers get
							// these callbacks only once this deferred block has run.
							this._onMovieEventLoad.OnNext(movie);
						}),

						// ロード後
						new Action<Movie>((Movie movie) =>{
							this._onMovieEventPostLoad.OnNext(movie);
						}),

						// アンロード
						new Action<Movie>((Movie movie) =>{
							this._onMovieEventUnload.OnNext(movie);
						}),

						// エンターフレーム
						new Action<Movie>((Movie movie) =>{
							this._onMovieEventEnterFrame.OnNext(movie);
							// Sound scheduling is keyed on the root movie's current frame, not on
							// any child movie.
							updateEnterFrame(movie.currentFrame);
						}),

						// アップデート
						new Action<Movie>((Movie movie) =>{
							this._onMovieEventUpdate.OnNext(movie);
						}),

						// レンダリング
						new Action<Movie>((Movie movie) =>{
							this._onMovieEventRender.OnNext(movie);
						})
					);
					//
					//============================================================

					//
					// LWFを出力する
					LoadLWF(lwfCamera);

					// LWF　ロード終了
					SADebug.Log("スタートしました lwfファイル名="+lwfName);

					//
					// Event ⇒ Endになったら、終了を通知する
					//
					AddEventHandler( "End", new System.Action<LWF.Movie, LWF.Button>((LWF.Movie movie, LWF.Button button)=>
					{
						SADebug.Log("event:Endがコールされました");

						// Each time the LWF fires "End" (the name registered above), subscribers
						// are notified.
						this._onEndEvent.OnNext(Unit.Default);
					}));

					//
					// パーティクル用のイベントを登録する
					//
					if( _particleList != null)
					{
						// パーティクル
						_particleList.Where(particle => particle != null ).ForEach(particle => {
							// 最初は非表示にしておく
							particle.SetActive(false);

							// 座標を戻しておく
							particle.transform.localPosition = new Vector3( PARTICLE_POS_X, PARTICLE_POS_Y);

							// イベント
							SetEventHandler((particle.name+"_START"), new System.Action<LWF.Movie, LWF.Button>((LWF.Movie movie, LWF.Button button)=>
							{
								SADebug.Log("event:パーティクル「"+particle.name+"」が再生開始されました");
								// Shown while the animation is between its "_START" and "_END"
								// events; the lambda captures this particle instance.
								particle.SetActive( true );
							}));

							// The event name is built from the GameObject's name, so renaming a
							// particle changes which LWF event controls it.
							SetEventHandler((particle.name+"_END"), new System.Action<LWF.Movie, LWF.Button>((LWF.Movie movie, LWF.Button button)=>
							{
								SADebug.Log("event:パーティクル「"+particle.name+"」が再生終了しました");
								particle.SetActive( false );
							}));
						});
					}


					//
					// 効果音を再生するイベントを登録する
					//
					if( _soundList != null)
					{
						// 効果音
						_soundList.Where(sound => sound != null ).ForEach(sound => {
							// イベント
							SetEventHandler((sound+""), new System.Action<LWF.Movie, LWF.Button>((LWF.Movie movie, LWF.Button button)=>
							{
								SADebug.Log("event:効果音「"+sound+"」が再生開始されました");
								// The event name is the bare sound name, and the clip ID adds the
								// "RES_ID_" prefix.
								SAAudioManager.Play( "RES_ID_"+sound, false, 2.0f);
							}));

							// Stops the same "RES_ID_" clip when "<name>_END" fires.
							SetEventHandler((sound+"_END"), new System.Action<LWF.Movie, LWF.Button>((LWF.Movie movie, LWF.Button button)=>
							{
								SADebug.Log("event:効果音「"+sound+"」が再生終了しました");

								SAAudioManager.Stop( "RES_ID_"+sound, false, 2.0f);
							}));
						});
					}


					//
					// LWF ファイルを再生
					//
					GotoAndPlayMovie( ROOT_INSTANCE_NAME, 1, true);

					//
					// LWF再生開始通知
					this._onPlayLWF.OnNext(Unit.Default);
					// Completed right after the single OnNext, like the init signal.
					this._onPlayLWF.OnCompleted();

					// Setting this last lets the waiting _switchTexture and _swichTextureAtlas
					// calls run only after the file is loaded and its texture cache exists.
					isStartedLWF = true;


					// UpdateフレームでLWは常時タッチのチェックを行う.
					// SampleFrameで5フレームごとに通知を受け取れる（毎フレームだとタッチの差が出すぎてチープになる）
					this.UpdateAsObservable().Subscribe(__ => {

						// Subscribed once here, after playback starts; the two checks are
						// independent, so a start and an end can both be signalled in the same
						// frame.
						if (isTouchStart())
						{
							// タッチ開始(1フレーム毎に通知)
							this._onTouchStart.OnNext(Unit.Default);
						}

						if (isTouchEnd())
						{
							// タッチ終了(1フレーム毎に通知)
							this._onTouchEnd.OnNext(Unit.Default);
						}
					});
				}));
		});
	}

	/// <summary>
	/// LWFで使用するカメラを設定（基本的にCameraRootの下にあるCamera(LWF)を使用）
	/// </summary>
	/// <param name="cam"></param>
	public void SetCamera(Camera cam)
	{
		// Only takes effect if called before Start's deferred block reads lwfCamera; later calls
		// do not reload.
		lwfCamera = cam;
	}

	/// <summary>
	/// フレーム更新
	/// </summary>
	/// <param name="currentFrame">Current frame.</param>
	private void updateEnterFrame( int currentFrame )
	{
		// 現在のフレームと同じフレームで再生するサウンドがある場合
		_playFrameSoundList.Where( soundData => soundData._playFrame == currentFrame ).ForEach(delegate ( LWFSoundData soundData ) {
			// Every entry whose frame matches is handled, in list order.
			string resId = soundData._soundResId;
			SADebug.Log("サウンド再生：frame:"+currentFrame+", resId"+resId+"");

			// Entries added through AddFrameSound are always PLAY.
			if( soundData._state == LWFSoundData.STATE.PLAY )
			{
				// 再生
				SAAudioManager.Play( resId, false, 2.0f);
			} else {
				// 停止
				SAAudioManager.Stop( resId, false, 2.0f);
			}
		});
	}

	/// <summary>
	/// LWFファイルを読み込む
	/// </summary>
	/// <param name="targetCamera"></param>
	private void LoadLWF(Camera targetCamera = null )
	{
		// lwfファイルのあるフォルダ
		string dir = System.IO.Path.GetDirectoryName(lwfName);
		// GetDirectoryName of "a/b/c" is "a/b", giving "a/b/"; a bare name such as "c" yields "",
		// which is left without a slash.
		if( dir.Length > 0 )		// ディレクトリの一部が空でない場合は、末尾にスラッシュを追加する
		{
			dir+= "/";
		}

		// 描画メソッド変更
		if( Application.isEditor )
		{
			// Inside the editor the draw method is switched before Load; other platforms keep the
			// default.
			UseDrawMeshRenderer();
		}

		SADebug.Log("加算処理の使用 :"+_isUseAdditionalColor);
		// The two branches differ only in the camera argument; with a null camera both pass null.
		if(targetCamera == null)
		{
			Load( lwfName, dir, string.Empty, 0.0f, 1.0f, 0, null, true, _isUseAdditionalColor );
		} else
		{
			Load( lwfName, dir, string.Empty, 0.0f, 1.0f, 0, targetCamera, true, _isUseAdditionalColor );
		}
	}


	/** 
	 * パーティクルを生成する。
	 * 【引　数】 第一引数：設定したプレハブの名前、第二引数：座標、第三引数：親クラスの指定
	 * 【使用法】 作成したエフェクトクラス内でコールする
	 */
	public void setParticle(GameObject PrefabName, Vector3 pos, Transform parent)
	{
		// Clones the given prefab; the parameter is a GameObject despite its name.
		GameObject child =  GameObject.Instantiate(PrefabName) as GameObject;

		// Setting parent keeps the world position, so the localPosition set next is what places
		// the clone relative to the parent.
		child.transform.parent = parent;
		// pointの位置に配置
		child.transform.localPosition = pos;
	}

	/// <summary>
	/// タッチ開始か判定する
	/// </summary>
	/// <returns>The touch start.</returns>
	protected bool isTouchStart()
	{
		// タッチされているか
		bool tapping = false;

		// マウス入力をチェックする。
		if (Input.GetMouseButtonDown(0))
		{
			tapping = true;
		}

		// スマートフォンをチェックする。
		if (Input.touchCount > 0)
		{
			// Only the first touch is checked; a second finger starting alone is not counted.
			if (Input.GetTouch(0).phase == TouchPhase.Began )
			{
				tapping = true;
			}
		}
		// True if either the left mouse button or the first touch began this frame.
		return tapping;
	}

	/// <summary>
	/// タッチ終了か判定する
	/// </summary>
	/// <returns>The touch end.</returns>
	protected bool isTouchEnd()
	{
		// タッチされているか
		bool tapping = false;

		// マウス入力をチェックする。
		if (Input.GetMouseButtonUp(0))
		{
			tapping = true;
		}

		// スマートフォンをチェックする。
		if (Input.touchCount > 0)
		{
			// Only Ended counts; a Canceled touch does not signal a touch end.
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				tapping = true;
			}
		}
		return tapping;
	}

	/// <summary>
	/// 画像を置き換える
	/// </summary>
	/// <param name="targetTextureName">Target texture name.</param>
	/// <param name="resourceID">Resource I.</param>
	/// <param name="resType">必要に応じて型を指定.</param>
	public void switchTexture( string targetTextureName, string resourceID, Type resType = null )
	{
		// Load type mapping: null loads as Texture, and UIAtlas loads as GameObject (its atlas
		// component is read from the object in the callback).
		Type useResType = resType;
		if( resType == null )
		{
			// resTypeがnullなら　Textureを設定
			useResType = typeof(Texture);
		}
		if( resType == typeof(UIAtlas) )
		{
			useResType = typeof(GameObject);
		}

		// リクエストを貯める
		_textureReplaceRequestCount ++;

		// The counter rises before the asynchronous request, and the callback lowers it on every
		// path, including unsupported types. Start's wait therefore blocks until all callbacks
		// have returned, although the swaps they queue wait separately for isStartedLWF.
		SAResourceManager.GetObject( resourceID, useResType, delegate( string resId, object newObj )
		{
			//
			// --テクスチャ置換処理--//

			// 置き換えるオブジェクトが存在しない
			if( newObj == null )
			{
				SADebug.LogError("指定された置換先オブジェクトが存在しません 置換先画像のRES_ID="+resId );

				// リクエスト済みを減らす
				_textureReplaceRequestCount --;
				// The early return must lower the counter itself, or IsTextureReplaceComplete
				// would stay false and Start would never load.
				return;
			}

			// --- 仕様別対応 --- //
			if( (newObj is GameObject)
				&&
				(resType == typeof(UIAtlas))
			){
				// 処理分離
				UIAtlas targetTex2d = ((GameObject)newObj).GetComponent<UIAtlas>();
				// 置換処理を実行する
				_swichTextureAtlas( targetTextureName, targetTex2d, resId.Replace("RES_ID_","").ToLower() );
			}
			else if( newObj is Texture2D ){
				// 置換処理を実行する
				_switchTexture( targetTextureName, (Texture2D)newObj );
			}
			else if( newObj is Sprite ){
				// A Sprite contributes its whole texture; its rectangle within that texture is not
				// applied.
				Texture2D targetTex2d = ((Sprite)newObj).texture;
				// 置換処理を実行する
				_switchTexture( targetTextureName, targetTex2d );
			}
			else
			{
				SADebug.LogError("ロードされた置換元オブジェクトが、置換可能な形式ではありません 置換元Name="+targetTextureName+", クラス名="+newObj.GetType().FullName+"  (ResID="+resId+")");
			}

			// リクエスト済みを減らす
			_textureReplaceRequestCount --;
		});
	}


	/// <summary>
	/// Dispatches on the exact runtime type via GetType() ==, so a subclass of UISprite, Texture2D
	/// or Sprite falls to the error branch.
	/// </summary>
	public void switchTexture( string targetTextureName, object imageObj )
	{
		Type targetType = imageObj.GetType();

		if( targetType == typeof(UISprite) ){
			UISprite targetNormal = (UISprite)imageObj;
			if( targetNormal != null)
			{
				UIAtlas atlas = targetNormal.atlas;
				// A UISprite swap uses its atlas and sprite name, so only that sprite's region is
				// shown through the UV offset and scale.
				_swichTextureAtlas( targetTextureName, atlas, targetNormal.spriteName );
			}
		} else if( targetType == typeof(Texture2D) ){
			Texture2D targetTex2d = (Texture2D)imageObj;
			if( targetTex2d != null)
			{
				_switchTexture( targetTextureName, targetTex2d );
			}
		} else if( targetType == typeof(Sprite) ){
			Sprite targetTex2d = (Sprite)imageObj;
			if( targetTex2d != null)
			{
				_switchTexture( targetTextureName, targetTex2d.texture );
			}
		} else {
			SADebug.LogError("指定したオブジェクトは対応していません。");
		}
	}

	/// <summary>
	/// Same type dispatch as the load callback above, for an object the caller already has; it does
	/// not touch the request counter, so Start does not wait for it.
	/// </summary>
	public void switchTextureWithObj( string targetTextureName, string resId, Type resType, object newObj )
	{
		//
		// --テクスチャ置換処理--//

		// 置き換えるオブジェクトが存在しない
		if( newObj == null )
		{
			SADebug.LogError("指定された置換先オブジェクトが存在しません 置換先画像のRES_ID="+resId );
			return;
		}

		// --- 仕様別対応 --- //
		if( (newObj is GameObject)
			&&
			(resType == typeof(UIAtlas))
		){
			// 処理分離
			UIAtlas targetTex2d = ((GameObject)newObj).GetComponent<UIAtlas>();
			// 置換処理を実行する
			_swichTextureAtlas( targetTextureName, targetTex2d, resId.Replace("RES_ID_","").ToLower() );
			// For atlases the sprite name is the resource ID with "RES_ID_" removed and
			// lowercased, e.g. "RES_ID_Icon_A" gives "icon_a".
			return;
		}
		if( newObj is Texture2D ){
			// 置換処理を実行する
			_switchTexture( targetTextureName, (Texture2D)newObj );
			return;
		}

		if( newObj is Sprite ){
			Texture2D targetTex2d = ((Sprite)newObj).texture;
			// 置換処理を実行する
			_switchTexture( targetTextureName, targetTex2d );
			return;
		}

		SADebug.LogError("ロードされた置換元オブジェクトが、置換可能な形式ではありません 置換元Name="+targetTextureName+", クラス名="+newObj.GetType().FullName+"  (ResID="+resId+")");
	}

	/// <summary>
	/// 画像を置き換える
	/// </summary>
	/// <param name="targetTextureName">対象のテクスチャを格納しているクラスファイル名 (.lwfファイル内で記載している) </param>
	/// <param name="newTexture">置き換える新しいテクスチャ</param>
	private void _switchTexture ( string targetTextureName, Texture2D newTexture )
	{
		// Queued until isStartedLWF is true, so a request made before loading takes effect only
		// after playback begins.
		SAUtility.waitConditionsComplete(() => isStartedLWF,
			()=>{
				//
				Dictionary<string,LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext>> cache =  LWF.UnityRenderer.ResourceCache.SharedInstance().textureCache;
				if( cache == null )
				{
					SADebug.LogError(" textureCacheが取得できない為、画像置換できません srcName="+targetTextureName );
					return;
				}
				// On a miss, every cached key is appended to the error to help find the right
				// name.
				if( cache.ContainsKey( targetTextureName ) == false )
				{
					string cacheNameList = System.Environment.NewLine+"キャッシュファイル一覧:"+System.Environment.NewLine;
					foreach (string cacheKey in cache.Keys)
					{
						cacheNameList +=cacheKey+System.Environment.NewLine;
					}

					SADebug.LogError(" textureCacheに指定された名前の画像がキャッシュされていない為、画像置換できません srcName="+targetTextureName+cacheNameList);
					return;
				}

				// 取得
				LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext> cacheItem = cache[ targetTextureName ];
				LWF.UnityRenderer.TextureContext texCont = cacheItem.Entity();

				// Outside the editor the previous texture is unloaded before the reference is
				// replaced.
				if( Application.isEditor == false)
				{
					// エディタ上でない場合は、テクスチャのメモリを開放
					Resources.UnloadAsset( texCont.material.mainTexture );
				}

				// 置換する
				texCont.material.mainTexture = newTexture;

				// The final ContainsKey check is only logged.
				SADebug.Log ("switchTexture 画像置換しました cache.ContainsKey("+ targetTextureName+") -> " + newTexture.name +" = " + cache.ContainsKey(targetTextureName));
			}
		);
	}

	/// <summary>
	/// UIAtlasからオフセット、スケールをとって、画像置き換え
	/// </summary>
	/// <param name="targetTextureName">Target texture name.</param>
	/// <param name="atlas">置き換えに使うアトラス</param>
	/// <param name="spriteName">アトラス内のスプライト名</param>
	private void _swichTextureAtlas ( string targetTextureName, UIAtlas atlas, string spriteName )
	{
		//
		Action invoke = delegate ()
		{
			// Unlike _switchTexture, a null cache or a missing key here does nothing and logs
			// nothing.
			Dictionary<string,LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext>> cache =  LWF.UnityRenderer.ResourceCache.SharedInstance().textureCache;
			if( null != cache && cache.ContainsKey( targetTextureName ) )
			{
				// 取得
				LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext> cacheItem = cache[ targetTextureName ];
				LWF.UnityRenderer.TextureContext texCont = cacheItem.Entity();

				// A missing sprite logs and returns before the old texture is unloaded, so the
				// material is left unchanged.
				UISpriteData sprite =  atlas.GetSprite( spriteName );
				if(sprite == null)
				{
					SADebug.LogError("spriteDataが取得できませんでした atlasName="+atlas.name+", spriteName="+spriteName);
					return;
				}

				if( Application.isEditor == false)
				{
					// エディタ上でない場合は、テクスチャのメモリを開放
					Resources.UnloadAsset( texCont.material.mainTexture );
				}

				//
				Vector2 atlasTexSize = new Vector2((float)atlas.texture.width,(float)atlas.texture.height);

				// 置換先の画像を直接UVに反映する
				texCont.material.mainTexture = atlas.texture;

				// 指定した画像のUV情報を渡す
				Vector2 offset = new Vector2(sprite.x / atlasTexSize.x,( (atlasTexSize.y - sprite.y - sprite.height) / atlasTexSize.y ) );
				// The offset formula treats sprite.y as measured from the top and flips it to UV
				// space starting at the bottom. For a 1024x512 atlas and a sprite at x=256, y=128,
				// 128x64: offset=(0.25, (512-128-64)/512=0.625), scale=(0.125, 0.125).
				Vector2 scale = new Vector2( sprite.width / atlasTexSize.x, sprite.height / atlasTexSize.y );

				// オフセットとスケールを適用させる
				texCont.material.SetTextureOffset( "_MainTex", offset);
				// Both are set on "_MainTex", the property whose texture was replaced above.
				texCont.material.SetTextureScale( "_MainTex", scale );
				return;
			}
		};

		// Deferred like _switchTexture until isStartedLWF is true.
		SAUtility.waitConditionsComplete(() => isStartedLWF, invoke);
	}
}
}
