/*
 * Keeps a registry of audio players keyed by upper-cased resource ID, creates or reuses them on
 * play requests, and combines ducking with per-type MASTER, GAME and OPTION volumes into each
 * player's mix factor. Play requests are throttled per ID and then resolved to one of three
 * players: a stopped registered player, a new player built from a given clip, or an instance of a
 * cached or freshly loaded prefab. That player is handed to PlayRoutine as a coroutine. Only one
 * BGM is tracked as current, and starting another fades out or stops the previous one. PlayRoutine
 * and StopRoutine both call Update first, which re-applies volumes and destroys every stopped
 * player not waiting to start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// 音声管理クラス
	/// </summary>
	public class SAAudioManager : SAManagerBase<SAAudioManager>
	{
		#region Public Constants

		/// <summary>
		/// Fade duration in seconds used when a caller turns fading on without passing its own
		/// time.
		/// </summary>
		public const float DefaultFadeTime = 2.0f;
		/// <summary>
		/// Target ducking factor, also reused in UpdateDucking as the interpolation step applied on
		/// each pass.
		/// </summary>
		public const float DuckingVolumeFactor = 0.2f;

		/// <summary>
		/// 全てのSEに共通する間隔時間設定
		/// </summary>
		public const float AUDIO_PLAY_WAIT_TIME = 0.02f;

		#endregion Public Constants

		#region Public Enumerations

		/// <summary>
		/// 音量設定
		/// </summary>
		public enum VOLUME
		{
			/// <summary>
			/// マスター
			/// </summary>
			MASTER	= 0,
			
			/// <summary>
			/// ゲーム中の音量設定
			/// </summary>
			GAME	= 1,
			
			/// <summary>
			/// オプション画面の音量設定
			/// </summary>
			OPTION	= 2,
		}

		#endregion Public Enumerations

		#region Public Structures

		/// <summary>
		/// 音量制御用のクラス
		/// </summary>
		public class AudioData
		{
			/// <summary>
			/// SAAudioPlayer
			/// </summary>
			public SAAudioPlayer _audioPlayer;
			
			/// <summary>
			/// ダッキング用の係数
			/// </summary>
			public float _duckingFactor = 1;
			
			/// <summary>
			/// ミキサー用の係数
			/// </summary>
			public float _mixerFactor = 1;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="audioPlayer"></param>
			public AudioData(SAAudioPlayer audioPlayer)
			{
				_audioPlayer	= audioPlayer;
				// Both factors start at 1, so a new player is neither ducked nor mixed down until
				// UpdateDucking runs.
				_duckingFactor	= 1;
				_mixerFactor	= 1;
			}
		}

		#endregion Public Structures

		#region Private Instance Fields

		/// <summary>
		/// 現在のBGM用のSAAudioPlayer
		/// </summary>
		private SAAudioPlayer _currentBGMPlayer = null;

		/// <summary>
		/// リソースキャッシュ用テーブル
		/// Key		: リソースID
		/// Value	: リソースデータ
		/// </summary>
		private Dictionary<string, GameObject> _audioPrefabTable = new Dictionary<string, GameObject>();

		/// <summary>
		/// リソースキャッシュ用テーブル
		/// Key		: リソースID
		/// Value	: SAAudioPlayer
		/// </summary>
		private Dictionary<string, List<AudioData>> _audioPlayerTable = new Dictionary<string, List<AudioData>>();

		/// <summary>
		/// AUDIO_TYPE事のダッキング状態の管理テーブル
		/// </summary>
		private Dictionary<AUDIO_TYPE, bool> _audioDuckingTable = new Dictionary<AUDIO_TYPE, bool>();

		/// <summary>
		/// AUDIO_TYPE事のVolumeの管理テーブル
		/// </summary>
		private Dictionary<AUDIO_TYPE, float[]> _typeVolumeTable = new Dictionary<AUDIO_TYPE, float[]>()
		{
			{AUDIO_TYPE.BGM,	new float[]	{1, 1, 1}},
			{AUDIO_TYPE.SE,		new float[]	{1, 1, 1}},
			{AUDIO_TYPE.VOICE,	new float[]	{1, 1, 1}}
		};

		/// <summary>
		/// 全てのオーディオの「前回再生リクエストされた時刻」を記録しておくテーブル
		/// </summary>
		private Dictionary<string, float> _audioPlayRequestTimeTable = new Dictionary<string, float>();

		/// <summary>
		/// 再生リクエスト中（再生開始前）のSAAudioPlayer
		/// </summary>
		private HashSet<SAAudioPlayer> _playRequestPlayers = new HashSet<SAAudioPlayer>();

		#endregion Private Instance Fields

		#region Private Instance Constructors

		public SAAudioManager()
		{
		}

		#endregion Private Instance Constructors

		#region Public Static Methods

		/// <summary>
		/// 指定したAUDIO_TYPEのマスター音量を設定する
		/// </summary>
		/// <param name="type"></param>
		/// <param name="volume"></param>
		public static void SetMasterVolumeAtType(AUDIO_TYPE type, float volume)
		{
			// The value is clamped to 0..1, and Update re-applies volumes at once; that call also
			// runs ReleaseCache, which destroys idle stopped players.
			Instance._typeVolumeTable[type][(int)VOLUME.MASTER] = Mathf.Clamp(volume, 0, 1);
			Instance.Update();
		}

		/// <summary>
		/// 指定したAUDIO_TYPEのゲーム中の音量を設定する
		/// </summary>
		/// <param name="type"></param>
		/// <param name="volume"></param>
		public static void SetVolumeAtType(AUDIO_TYPE type, float volume)
		{
			// Same flow as the master setter but writes the GAME slot; UpdateDucking multiplies
			// all three slots together.
			Instance._typeVolumeTable[type][(int)VOLUME.GAME] = Mathf.Clamp(volume, 0, 1);
			Instance.Update();
		}

		/// <summary>
		/// 指定したAUDIO_TYPEのオプション画面の音量を設定する
		/// </summary>
		/// <param name="type"></param>
		/// <param name="volume"></param>
		public static void SetVolumeAtTypeOptionSetting(AUDIO_TYPE type, float volume)
		{
			// The OPTION slot takes the value as passed and is multiplied in with MASTER and GAME.
			Instance._typeVolumeTable[type][(int)VOLUME.OPTION] = volume;
			Instance.Update();
		}


		/// <summary>
		/// 現在リソースIDを取得する
		/// </summary>
		/// <returns></returns>
		public static string GetCurrentBGMResID()
		{
			// Returns an empty string rather than null when no BGM is current, so the comparisons
			// in Play and PlayRoutine need no null check.
			return Instance._currentBGMPlayer == null ? string.Empty : Instance._currentBGMPlayer.ResID;
		}

		/// <summary>
		/// 現在のBGM用のSAAudioPlayerを取得する
		/// </summary>
		/// <returns></returns>
		private static SAAudioPlayer GetCurrentBGMPlayer()
		{
			return Instance._currentBGMPlayer;
		}

		/// <summary>
		/// このマネージャーでSAAudioPlayerを管理できるように登録を行います。
		/// </summary>
		/// <param name="resID"></param>
		/// <param name="audioPlayer"></param>
		public static AudioData Registration(string resID, SAAudioPlayer audioPlayer)
		{
			// Keys are upper-cased here and in every public entry point, so "bgm01" and "BGM01"
			// share one list.
			resID = resID.ToUpper();
			if(!Instance._audioPlayerTable.Keys.Contains(resID))
			{
				Instance._audioPlayerTable.Add(resID, new List<AudioData>());
			}

			// A player already in the list is not added twice; its existing AudioData is returned,
			// so each player keeps a single set of factors.
			if(!Instance._audioPlayerTable[resID].Select(d => d._audioPlayer).Contains(audioPlayer))
			{
				AudioData data		= new AudioData(audioPlayer);
				Instance._audioPlayerTable[resID].Add(data);
				return data;
			}
			return Instance._audioPlayerTable[resID].FirstOrDefault(d => d._audioPlayer.Equals(audioPlayer));
		}

		/// <summary>
		/// このマネージャーの登録を解除する
		/// </summary>
		/// <param name="resID"></param>
		/// <param name="audioPlayer"></param>
		public static void ReleaseRegistration(string resID, SAAudioPlayer audioPlayer)
		{
			resID = resID.ToUpper();
			if(!Instance._audioPlayerTable.Keys.Contains(resID))
			{
				return;
			}

			// Removes only the first entry for this player; an unknown ID is ignored, and an
			// emptied list stays in the table.
			for(int i = 0; i < Instance._audioPlayerTable[resID].Count; i++)
			{
				AudioData data = Instance._audioPlayerTable[resID].ElementAt(i);
				if(data._audioPlayer.Equals(audioPlayer))
				{
					Instance._audioPlayerTable[resID].RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// 指定したIDのAudioを再生
		/// </summary>
		public static void Play(string resID, bool useFade = false, float fadeTime = DefaultFadeTime)
		{
			resID = resID.ToUpper();
			float now = Time.time;

			// 全てのSEに共通する間隔時間設定
			if (Instance._audioPlayRequestTimeTable.ContainsKey(resID) &&
				now - Instance._audioPlayRequestTimeTable[resID] < AUDIO_PLAY_WAIT_TIME)
			{
				return;
			}
			// Only accepted requests refresh the timestamp. For requests at 1.000 s and 1.015 s,
			// the second is dropped (0.015 < 0.02), while one at 1.021 s passes because it is
			// measured from 1.000 s.
			Instance._audioPlayRequestTimeTable[resID] = now;

			// A request for the ID of the current BGM is dropped, so asking again for the playing
			// track does not restart it.
			if (GetCurrentBGMResID() != resID)
			{
				// The callback may run now, for a reused player or a cached prefab, or whenever
				// SAResourceManager delivers the object; if loading fails it never fires and
				// nothing plays.
				Instance.CreateAudioPlayer(resID, (id, player) =>
				{
					Instance.StartCoroutine(Instance.PlayRoutine(player, useFade, fadeTime));
				});
			}
		}

		/// <summary>
		/// 指定した AudioClip を指定した AUDIO_TYPE として再生
		/// </summary>
		public static void Play(string resID, AudioClip clip, AUDIO_TYPE type, float defaultVolume, bool useFade = false, float fadeTime = DefaultFadeTime)
		{

			resID = resID.ToUpper();
			float now = Time.time;

			// 全てのSEに共通する間隔時間設定
			if (Instance._audioPlayRequestTimeTable.ContainsKey(resID) &&
				now - Instance._audioPlayRequestTimeTable[resID] < AUDIO_PLAY_WAIT_TIME)
			{
				return;
			}
			Instance._audioPlayRequestTimeTable[resID] = now;

			if (GetCurrentBGMResID() != resID)
			{
				// Same throttling as the other overload, but a missing player is built directly
				// from the given clip, type and default volume instead of being loaded.
				Instance.CreateAudioPlayer(resID, clip, type, defaultVolume, (id, player) =>
				{
					Instance.StartCoroutine(Instance.PlayRoutine(player, useFade, fadeTime));
				});
			}
		}

		/// <summary>
		/// 指定したIDのAudioを停止
		/// </summary>
		public static void Stop(string resID, bool useFade = false, float fadeTime = DefaultFadeTime)
		{
			resID = resID.ToUpper();

			if(!Instance._audioPlayerTable.Keys.Contains(resID))
			{
				return;
			}

			// The list is copied because each StopRoutine runs up to its first yield immediately,
			// and its Update can unregister players from this very list.
			List<AudioData> data = new List<AudioData>(Instance._audioPlayerTable[resID]);
			foreach(AudioData d in data)
			{
				Instance.StartCoroutine(Instance.StopRoutine(d._audioPlayer, useFade, fadeTime));
			}
		}

		/// <summary>
		/// 指定したタイプのIDを全て停止
		/// </summary>
		public static void StopAllAtType(AUDIO_TYPE type, bool useFade = false, float fadeTime = DefaultFadeTime)
		{
			foreach(var kvp in Instance._audioPlayerTable)
			{
				// The type of a whole ID is judged from its first registered player; empty lists
				// are skipped.
				AudioData d = kvp.Value.FirstOrDefault();
				if(d == null || d._audioPlayer.Type != type)
				{
					continue;
				}
				foreach(SAAudioPlayer p in kvp.Value.Select(p => p._audioPlayer).ToList())		// foreachの中にListを入れて変更するとバグるんでListにして回収
				{
					Instance.StartCoroutine(Instance.StopRoutine(p, useFade, fadeTime));
				}
			}
		}

		/// <summary>
		/// 全てのオーディオを停止
		/// </summary>
		public static void StopAll(bool useFade = false, float fadeTime = DefaultFadeTime)
		{
			foreach(var kvp in Instance._audioPlayerTable.Values)
			{
				foreach(SAAudioPlayer p in kvp.Select(p => p._audioPlayer).ToList())			// foreachの中にListを入れて変更するとバグるんでListにして回収
				{
					Instance.StartCoroutine(Instance.StopRoutine(p, useFade, fadeTime));
				}
			}
		}

		/// <summary>
		/// ミュートを開始
		/// </summary>
		public static void MuteOn()
		{
			// AudioListener.volume is global, so muting sits on top of every per-player factor and
			// leaves those factors untouched.
			AudioListener.volume = 0;
		}

		/// <summary>
		/// ミュートを解除
		/// </summary>
		public static void MuteOff()
		{
			AudioListener.volume = 1;
		}
		
		/// <summary>
		/// ダッキングを開始
		/// </summary>
		public static void DuckingOn(AUDIO_TYPE type)
		{
			// Only records the flag; the ducking factor moves toward DuckingVolumeFactor step by
			// step each time UpdateDucking runs.
			Instance._audioDuckingTable[type] = true;
		}

		/// <summary>
		/// ダッキングを解除
		/// </summary>
		public static void DuckingOff(AUDIO_TYPE type)
		{
			Instance._audioDuckingTable[type] = false;
		}

		/// <summary>
		/// 現在使用していないオーディオキャッシュを削除
		/// </summary>
		public static void ReleaseCache()
		{
			// The prefab cache is dropped wholesale, so the next prefab-based play loads again
			// through SAResourceManager.
			Instance._audioPrefabTable = new Dictionary<string, GameObject>();
			// Deletions are collected first and applied afterwards, because ReleaseRegistration
			// removes entries from the lists being enumerated.
			List<KeyValuePair<string, AudioData>> deleteData = new List<KeyValuePair<string, AudioData>>();
			foreach (var kvp in Instance._audioPlayerTable)
			{
				foreach (AudioData d in kvp.Value)
				{
					// Players that are playing, paused or fading are kept, as are players queued
					// in PlayRoutine but not yet started.
					if (d._audioPlayer.States != AUDIO_STATAS.STOP || Instance._playRequestPlayers.Contains(d._audioPlayer))
					{
						continue;
					}

					deleteData.Add(new KeyValuePair<string, AudioData>(kvp.Key, d));
				}
			}

			foreach (KeyValuePair<string, AudioData> pair in deleteData)
			{
				ReleaseRegistration(pair.Key, pair.Value._audioPlayer);
				// Destroying the GameObject removes the player itself; it was unregistered on the
				// line above.
				Destroy(pair.Value._audioPlayer.gameObject);
			}
		}

		#endregion Public Static Methods

		#region Private Instance Methods

		private System.Collections.IEnumerator PlayRoutine(SAAudioPlayer audioPlayer, bool useFade, float fadeTime)
		{
			// Marking the player as requested before Update matters, because Update runs
			// ReleaseCache, which would otherwise destroy this still-stopped player.
			_playRequestPlayers.Add(audioPlayer);
			Update();

			switch (audioPlayer.Type)
			{
				case AUDIO_TYPE.BGM:
					// A second request for the current BGM ends here without touching either
					// player.
					if(audioPlayer.ResID == GetCurrentBGMResID())
					{
						_playRequestPlayers.Remove(audioPlayer);
						yield break;
					}

					// The current BGM is switched before any wait, so a request arriving during
					// the fade already sees the new track as current.
					SAAudioPlayer oldAudioPlayer = _currentBGMPlayer;
					_currentBGMPlayer = audioPlayer;
					if(oldAudioPlayer != null)
					{
						if(useFade)
						{
							oldAudioPlayer.FadeOut(fadeTime);
							// The new BGM starts after 80% of the fade. With fadeTime 2 it begins
							// at 1.6 s, while the old track keeps fading for another 0.4 s.
							yield return new WaitForSeconds(fadeTime * 0.8f);
						}
						else
						{
							oldAudioPlayer.Stop();
						}
					}

					if(audioPlayer != null)
					{
						// If another BGM request replaced the current player during the wait, this
						// one is stopped instead of started.
						if(_currentBGMPlayer == audioPlayer)
						{
							audioPlayer.Play();
						}
						else
						{
							audioPlayer.Stop();
						}
					}
					break;

				default:
					// Non-BGM players are never tracked as current and may overlap freely.
					if(useFade)
					{
						audioPlayer.FadeIn(fadeTime);
					}
					else
					{
						audioPlayer.Play();
					}
					break;
			}
			_playRequestPlayers.Remove(audioPlayer);
		}

		private System.Collections.IEnumerator StopRoutine(SAAudioPlayer audioPlayer, bool useFade, float fadeTime)
		{
			Update();

			// An already stopped player exits early, without clearing the current BGM reference.
			if(audioPlayer.States == AUDIO_STATAS.STOP)
			{
				yield break;
			}

			if(useFade)
			{
				audioPlayer.FadeOut(fadeTime);
				// Waits frame by frame until the player's own fade-out reports STOP.
				while(audioPlayer.States != AUDIO_STATAS.STOP)
				{
					yield return 0;
				}
			}
			else
			{
				audioPlayer.Stop();
			}

			// Clearing the reference lets a later Play request for the same BGM ID pass the check
			// in Play.
			if(audioPlayer == Instance._currentBGMPlayer)
			{
				Instance._currentBGMPlayer = null;
			}
		}

		/// <summary>
		/// 指定したAudioClipと、指定したAUDIO_TYPE でオーディアプレイヤーを作ります。
		/// </summary>
		/// <param name="resID"></param>
		/// <param name="clip"></param>
		/// <param name="type"></param>
		/// <param name="defaultVolume"></param>
		/// <param name="callback"></param>
		private void CreateAudioPlayer(string resID, AudioClip clip, AUDIO_TYPE type, float defaultVolume, System.Action<string, SAAudioPlayer> callback)
		{
			// Reuses the first registered player for this ID that is in STOP; only when none
			// exists is a new GameObject built from the clip.
			if (Instance._audioPlayerTable.Keys.Contains(resID))
			{
				var data = Instance._audioPlayerTable[resID].FirstOrDefault(a => a._audioPlayer.States == AUDIO_STATAS.STOP);
				if (data != null)
				{
					SAAudioPlayer audio = data._audioPlayer;
					if (audio != null)
					{
						if (callback != null)
						{
							callback(resID, audio);
						}
						return ;
					}
				}
			}

			SAAudioPlayer player = SAAudioPlayer.Create(resID, clip, type, defaultVolume);
			// The player is parented under the manager's transform, then registered under the
			// upper-cased ID used for every lookup.
			player.CacheTransform.parent = Instance.CacheTransform;
			Registration(resID, player);
			if (callback != null)
			{
				callback(resID, player);
			}
		}

		/// <summary>
		/// 指定したリソースIDでオーディアプレイヤーを作ります。
		/// </summary>
		/// <param name="resID"></param>
		/// <param name="callback"></param>
		private void CreateAudioPlayer(string resID, System.Action<string, SAAudioPlayer> callback)
		{
			// 指定したリソースIDが登録されている場合
			if (Instance._audioPlayerTable.Keys.Contains(resID))
			{
				// Same reuse rule as the clip overload: the first stopped player for the ID is
				// handed back.
				var data = Instance._audioPlayerTable[resID].FirstOrDefault(a => a._audioPlayer.States == AUDIO_STATAS.STOP);
				if (data != null)
				{
					SAAudioPlayer audio = data._audioPlayer;
					if (audio != null)
					{
						if (callback != null)
						{
							callback(resID, audio);
						}
						return ;
					}
				}
			}
			// 指定したリソースIDがキャッシュされているか、検査します。
			LoadAudioPlayer(resID, (id, resource) =>
			{
				// This checks the prefab table rather than the resource argument, so a failed load
				// leaves the table without the ID and ends without calling back.
				if (Instance._audioPrefabTable.ContainsKey(resID))
				{
					GameObject newObj = GameObject.Instantiate(Instance._audioPrefabTable[resID]);
					SAAudioPlayer player = newObj.GetComponent<SAAudioPlayer>();
					// A prefab lacking SAAudioPlayer is logged and left unregistered, and the
					// callback still runs, receiving null.
					if (player == null)
					{
						SADebug.LogError("指定されたGameObjectにSAAudioPlayerコンポーネントが存在しません id=" + resID);
					}
					else
					{
						player.CacheTransform.parent = Instance.CacheTransform;
						Registration(resID, player);
					}
					if (callback != null)
					{
						callback(resID, player);
					}
				}
			});
		}

		/// <summary>
		/// Serves prefabs from _audioPrefabTable synchronously when present; otherwise it asks
		/// SAResourceManager and stores a non-null result under the ID before calling back.
		/// </summary>
		private void LoadAudioPlayer(string resID, System.Action<string, UnityEngine.Object> callback)
		{
			// キャッシュテーブルに存在した場合
			if (Instance._audioPrefabTable.Keys.Contains(resID))
			{
				if (callback != null)
				{
					callback(resID, Instance._audioPrefabTable[resID]);
				}
				return ;
			}
			// リソースマネージャーを使って指定したIDのリソースをロードする
			SAResourceManager.GetObject(resID, (id, newObj) =>
			{
				// On failure the error is logged, and the callback still runs with null.
				if (newObj == null)
				{
					SADebug.LogError("BGMデータが入ったGameObjectをロード出来ませんでした id=" + id);
				}
				else
				{
					// キャッシュテーブルに登録
					if (!Instance._audioPrefabTable.ContainsKey(resID) && newObj != null)
					{
						Instance._audioPrefabTable.Add(resID, (GameObject)newObj);
					}
				}
				if (callback != null)
				{
					callback(resID, (UnityEngine.Object)newObj);
				}
			});
		}

		/// <summary>
		/// Shared refresh step: volumes are recomputed first, then stopped, unrequested players are
		/// destroyed.
		/// </summary>
		private void Update()
		{
			UpdateDucking();
			ReleaseCache();
		}

		private void UpdateDucking()
		{
			foreach(List<AudioData> dataList in Instance._audioPlayerTable.Values)
			{
				foreach(AudioData data in dataList)
				{
					// A type seen for the first time defaults to not ducked.
					if(!_audioDuckingTable.Keys.Contains(data._audioPlayer.Type))
					{
						_audioDuckingTable[data._audioPlayer.Type] = false;
					}

					if(_audioDuckingTable[data._audioPlayer.Type])
					{
						// Each call moves the factor 20% of the way to its target. While ducking,
						// 1 becomes 0.84 and then 0.712; after ducking ends, 0.2 climbs back to
						// 0.36 and onward toward 1.
						data._duckingFactor = Mathf.Lerp(data._duckingFactor, DuckingVolumeFactor, DuckingVolumeFactor);
					}
					else
					{
						data._duckingFactor = Mathf.Lerp(data._duckingFactor, 1, DuckingVolumeFactor);
					}

					// The mix factor is ducking × mixer × MASTER × GAME × OPTION, for example 0.84
					// × 1 × 0.5 × 1 × 1 = 0.42; UpdateVolume then multiplies it by the player's
					// default and fade volumes.
					data._audioPlayer.MixedVolumeFactor = data._duckingFactor * data._mixerFactor;

					// A type without an entry in _typeVolumeTable makes this lookup throw
					// KeyNotFoundException.
					float[] volumeFactor = _typeVolumeTable[data._audioPlayer.Type];
					foreach(float factor in volumeFactor)
					{
						data._audioPlayer.MixedVolumeFactor *= factor;
					}
					data._audioPlayer.UpdateVolume();
				}
			}
		}

		#endregion Private Instance Methods
	}
}
