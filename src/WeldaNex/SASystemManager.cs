// The game's own framework (WeldaNex): the system manager at the root of the boot scene; reports when the app is ready and fetches the version info.
using System;
using UniRx;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// アプリの中核マネージャの基底。初期化完了とバージョン情報を提供する
	/// </summary>
	public abstract class SASystemManager : SAManagerBase<SASystemManager>
	{
		/// <summary>
		/// サーバーから取得するバージョン情報
		/// </summary>
		[Serializable]
		public class VersionInfo
		{
			/// <summary>マスターDBのバージョン</summary>
			public string DBVer;
			/// <summary>メインプロジェクトのバンドルシグネチャ</summary>
			public string MainProjBundleSigneture;
			/// <summary>リソースプロジェクトのバンドルシグネチャ</summary>
			public string ResProjBundleSigneture;
		}

		/// <summary>初期化が完了したか（派生クラスが立てる）</summary>
		protected bool _isInit = false;

		/// <summary>
		/// システムの初期化が完了しているか
		/// </summary>
		public static bool IsInit
		{
			get
			{
				// A missing instance reads as not initialized rather than throwing.
				var inst = Instance;
				return inst != null && inst._isInit;
			}
		}

		/// <summary>
		/// バージョン情報をサーバーから取得する（SAGameSettingsのバージョン情報URLをGETし、JSONをVersionInfoにする）
		/// </summary>
		public IObservable<VersionInfo> GetVersionInfoObservable()
		{
			// Defer reads the URL when the stream is subscribed, not when this method is called,
			// and each subscription sends a new request.
			return Observable.Defer(() =>
			{
				var url = SAGameSettings.Instance.GetCurrentVersionInfoURL();
				SADebug.Log("バージョン情報取得 : " + url);
				return ObservableWWW.GetWWW(url)
					.Select(www =>
					{
						if (!string.IsNullOrEmpty(www.error))
						{
							// Thrown inside Select, this ends the stream with OnError carrying the
							// GET_VERSION_INFO code.
							throw new SASystemException("バージョン情報の取得に失敗しました : " + www.error, (int)SASystemException.ERROR_CODE.GET_VERSION_INFO);
						}
						return LitJson.JsonMapper.ToObject<VersionInfo>(www.text);
					});
			});
		}
	}
}
