/*
 * Sends API calls as HTTP POST requests and turns each reply into a Header or a CallAPIException.
 * callAPICore builds the URL with createWwwUrl, which uses the long-polling host for whitelisted
 * paths. It builds the form with createWwwForm, which adds credentials and the stored token, and
 * then posts through ObservableWWW with a timeout. setWWWResultSub picks a binder from the reply's
 * CONTENT-TYPE using BinderDictionary and bindData, and maps header flags to an ERROR_CODE. For
 * maintenance-type codes it raises onCallApiFailed and loads the maintenance scene. On success the
 * new token is saved to prefs, the KPI manager and onCallApiCompleted are notified, and the Header
 * is emitted.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

namespace WeldaNex
{
	/// <summary>
	/// Generic over the concrete manager type, so each subclass stores its API token under its own
	/// prefs key (see APITokenKey).
	/// </summary>
	public abstract class SAWWWManagerBase<Manager> : SAManagerBase<Manager>
		where Manager : SAManagerBase<Manager>
	{
		/// <summary>
		/// Must be set before any call, because createWwwUrl and createWwwForm use it without a
		/// null check.
		/// </summary>
		public ISAUserInfo _userInfo;

		/// <summary>
		/// Raised from setWWWResultSub before the maintenance scene switch, for the maintenance,
		/// system error, unauthorized, account stop and one-time token timeout codes.
		/// </summary>
		public System.Action onCallApiFailed;
		/// <summary>
		/// Invoked only for successful calls, after the KPI manager, with the path, the caller's
		/// parameters and the resulting Header.
		/// </summary>
		public System.Action<string, Dictionary<string, string>, Header> onCallApiCompleted;

		/// <summary>
		/// Seconds passed to the Rx Timeout operator; the value is read each time a call is
		/// subscribed.
		/// </summary>
		public float _timeoutSec = 10f;


		private string _baseURL         = string.Empty;
		private string _baseLPURL       = string.Empty;
		private string apiTokenCache    = string.Empty;
		private string apiTokenKeyCache = string.Empty;


		/// <summary>
		/// Paths listed here go to the long-polling host, matched by exact string equality on
		/// apiPath.
		/// </summary>
		protected abstract List<string> ApiLongPolling_WhiteList { get; }

		protected SAWWWManagerBase()
		{
		}

		private string APITokenKey
		{
			get
			{
				if( SAUtility.IsNullOrEmpty( apiTokenKeyCache ) )
				{
					// A manager type named Foo stores its token under "Foo_API_TOKEN".
					apiTokenKeyCache = string.Format( "{0}_API_TOKEN", typeof(Manager).Name );
				}
				return apiTokenKeyCache;
			}
		}

		private string APIToken
		{
			get
			{
				// While the cache is empty, every access reads prefs again, until a non-empty
				// token is found.
				if( SAUtility.IsNullOrEmpty( apiTokenCache ) )
				{
					apiTokenCache = PrefsWrapper.GetString( APITokenKey );
				}
				return apiTokenCache;
			}
			set
			{
				apiTokenCache = value;
					// Write-through: the cache and prefs are updated together, so the token
					// survives restarts.
					PrefsWrapper.SetString( APITokenKey, apiTokenCache );
			}
		}

		private string BaseURL
		{
			get
			{
				// Read from SAGameSettings once and then cached for the lifetime of this instance.
				if( string.IsNullOrEmpty( _baseURL ) )
				{
					_baseURL = SAGameSettings.Instance.GetCurrentApiBaseURL();
				}
				return _baseURL;
			}
		}

		private string BaseLPURL
		{
			get
			{
				if( string.IsNullOrEmpty( _baseLPURL ) )
				{
					_baseLPURL = SAGameSettings.Instance.GetCurrentLongPollingApiBaseURL();
				}
					return _baseLPURL;
			}
		}

		private string createWwwUrl( string apiPath )
		{
			string host;
			if( ApiLongPolling_WhiteList.Contains( apiPath ) )
			{
				host = BaseLPURL;
			}
			else
			{
				host = BaseURL;
			}
			// For apiPath "user/get" the result is host + "user/get?id=<escaped encrypted
			// info>&opensocial_owner_id=<user id>"; only the encrypted info is URL-escaped.
			return host +
				apiPath +
				"?id=" + WWW.EscapeURL( _userInfo.getEncryptUserInfo() ) +
				"&opensocial_owner_id=" + _userInfo.getUserId();
		}

		// POSTで渡すデフォルトパラメータ
		private WWWForm createWwwForm( Dictionary<string, string> postData = null )
		{
			WWWForm form = new WWWForm();
			if( postData != null )
			{
				foreach( var kvp in postData )
				{
					form.AddField( kvp.Key, kvp.Value );
				}
			}
			// The fixed credential fields are appended after the caller's fields, and the token is
			// read through APIToken each time a form is built.
			form.AddField( "uid", _userInfo.getUserId() );
			form.AddField( "pass", _userInfo.getPassword() );
			form.AddField( "token", APIToken );
			form.AddField( "version", _userInfo.getAppVersion() );
			form.AddField( "os_div", "2" );

			return form;
		}

		private static Response<T> bindData<T>( byte[] responseBytes, Dictionary<string, string> responseHeader = null )
		{
			if( responseHeader == null )
			{
				return null;
			}

			// The key must be exactly "CONTENT-TYPE". Any missing piece makes bindData return
			// null, which setWWWResultSub reports as HEADER_FORMAT_ERROR.
			if( !responseHeader.ContainsKey( "CONTENT-TYPE" ) )
			{
				return null;
			}

			string contentType = responseHeader[ "CONTENT-TYPE" ];
			var bindDicCreate = BinderDictionary<T>();

			// The value must equal a dictionary key exactly, so "application/json; charset=utf-8"
			// does not match "application/json" and gives null.
			if( bindDicCreate == null || !bindDicCreate.ContainsKey( contentType ) )
			{
				return null;
			}

			var resHeader = new Dictionary<string, string>();

			// Only the two flags the binder needs are passed on, renamed "encrypt" and "compress";
			// any value other than "1" leaves them out.
			if( responseHeader.ContainsKey( "X-SA-ENCRYPT" ) && responseHeader[ "X-SA-ENCRYPT" ] == "1" )
			{
				resHeader[ "encrypt" ] = "1";
			}
			if( responseHeader.ContainsKey( "X-SA-CMP" ) && responseHeader[ "X-SA-CMP" ] == "1" )
			{
				resHeader[ "compress" ] = "1";
			}

			if( !bindDicCreate.ContainsKey( contentType ) )
			{
				return null;
			}
			var creator = bindDicCreate[ contentType ];
			var result = creator.BindData( responseBytes, resHeader );
			return result;
		}

		public static object findJsonObject( Dictionary<string, object> jsonData, string searchKey )
		{
			// "a/b/c" becomes ["a","b","c"], and each part selects a key one level deeper.
			List<string> searchList = new List<string>( searchKey.Split( '/' ) );
			object res = findJsonObjects_Sub( jsonData, searchList );
			return res;
		}

		private static object findJsonObjects_Sub( Dictionary<string, object> jsonData, List<string> keyList )
		{
			string searchKey = keyList[ 0 ];

			if (jsonData == null) return null;

			foreach( string key in jsonData.Keys )
			{
				if( !searchKey.Equals( key ) )
				{
					continue;
				}
				if( keyList.Count == 1 )
				{
					return jsonData[ key ];
				}
				else
				{
					// If the intermediate value is not a dictionary, the as-cast gives null and
					// the recursive call returns null.
					Dictionary<string, object> next = jsonData[ key ] as Dictionary<string, object>;
					List<string> nextList = keyList.GetRange( 1, keyList.Count - 1 );
					return findJsonObjects_Sub( next, nextList );
				}
			}
			return null;
		}

		private void setWWWResultSub<TAPIResult>( WWW www, out Header header )
		{
			header = new Header();

			Response<TAPIResult> res = null;

			// Checks run in order: transport error, empty body, unbindable response, then header
			// flags. The first match sets errorCode.
			if( !string.IsNullOrEmpty( www.error ) )
			{
				header.errorCode = (int)ERROR_CODE.WWW_CONNECT_ERROR;
			}
			else if( string.IsNullOrEmpty( www.text ) )
			{
				header.errorCode = (int)ERROR_CODE.WWW_RESPONSE_BLANK_ERROR;
			}
			else
			{
				res = bindData<TAPIResult>( www.bytes, www.responseHeaders );

				if( res == null || res.header == null )
				{
					header.errorCode = (int)ERROR_CODE.HEADER_FORMAT_ERROR;
				}
				else
				{
					// From here the server's own errorCode stays unless one of the flags below
					// overrides it.
					header = res.header;

					// Flags are ranked: with hasError 1 and isMaintenance "1" the code is
					// MESSAGE_ERROR, so no maintenance scene is loaded.
					if( header.hasError == 1 )
					{
						header.errorCode = (int)ERROR_CODE.MESSAGE_ERROR;
					}
					else if( header.isMaintenance == "1" )
					{
						header.errorCode = (int)ERROR_CODE.A_MAINTENANCE;
					}
					else if( header.hasSystemError == 1 )
					{
						header.errorCode = (int)ERROR_CODE.SYSTEM_ERROR_MESSAGE;
					}
					else if( header.authFlg == 0 )
					{
						header.errorCode = (int)ERROR_CODE.R_UNAUTHORIZED;
					}
				}
			}

			switch( header.errorCode )
			{
				// Raw headers and bytes are kept so Header.getResult can bind again later; when
				// TAPIResult is object, binding is left to getResult.
				case (int)ERROR_CODE.NO_ERROR:
					header._responseHeader = www.responseHeaders;
					header._responseBytes = www.bytes;
					if( res.result != null && typeof(TAPIResult) != typeof(object) )
					{
						header._bindResultObj = res.result;
					}
					break;
				// A_ACCOUNT_STOP_ERROR and R_ONETIME_TOKEN_TIMEOUT are never set locally, so they
				// arrive only as the server's errorCode.
				case (int)ERROR_CODE.A_ACCOUNT_STOP_ERROR:
				case (int)ERROR_CODE.A_MAINTENANCE:
				case (int)ERROR_CODE.SYSTEM_ERROR_MESSAGE:
				case (int)ERROR_CODE.R_UNAUTHORIZED:
				case (int)ERROR_CODE.R_ONETIME_TOKEN_TIMEOUT:
					SADebug.LogWarning("<WWW RESULT ERROR>メンテ中またはシステムエラーメッセージ表示\n");
					if (onCallApiFailed != null) {
						onCallApiFailed();
					}
					// The scene is not reloaded when it is already active; callAPICore also skips
					// new calls while that scene is active.
					if (SceneManager.GetActiveScene().name != "maintenance") {
						SystemErrorManager.Title   = header.errorTitle;
						SystemErrorManager.Message = header.errorMessage;
						SystemErrorManager.Url     = header.errorDetailUrl;
						SceneManager.LoadScene( "maintenance" );
					}
					break;
			}
		}
		/// <summary>
		/// Carries the ERROR_CODE to subscribers through OnError, so they can branch without
		/// parsing the message.
		/// </summary>
		public class CallAPIException : Exception
		{
			public ERROR_CODE ErrorCode { get; private set; }

			public CallAPIException( ERROR_CODE errorCode )
			{
				ErrorCode = errorCode;
			}

			public CallAPIException( string message, ERROR_CODE errorCode )
				: base( message )
			{
				ErrorCode = errorCode;
			}

			public CallAPIException( string message, Exception inner, ERROR_CODE errorCode )
				: base( message, inner )
			{
				ErrorCode = errorCode;
			}
		}

		/// <summary>
		/// Locally only 0, 100 to 106, 1001 and 3001 are assigned; every other value can only come
		/// from the server header.
		/// </summary>
		public enum ERROR_CODE
		{
			NO_ERROR                    = 0,
		
			WWW_CONNECT_ERROR           = 100,
			WWW_TIMEOUT_ERROR           = 101,
			WWW_RESPONSE_BLANK_ERROR    = 102,
			HEADER_FORMAT_ERROR         = 103,
			MESSAGE_ERROR               = 104,
			JSON_FORMAT_ERROR           = 105,
			SYSTEM_ERROR_MESSAGE        = 106,
		
			R_UNAUTHORIZED      = 1001,
			R_OVER_THRESHOLD    = 1002,
			R_BAD_STATUS        = 1003,
			R_BAD_REQUEST       = 1004,
			R_NOT_EXIST_DATA    = 1005,
			R_UNKNOWN_FORMAT    = 1006,
			R_UNDEFINED_API     = 1007,
			R_TIME_OUT          = 1008,
			R_ONETIME_TOKEN_TIMEOUT          = 1011,

			D_FAIL_TRANSACTION      = 2001,
			D_FAIL_QUERY            = 2002,
			D_FAIL_SELECT           = 2003,
			D_FAIL_UPDATE           = 2004,
			D_FAIL_INSERT           = 2005,
			D_FAIL_DELETE           = 2006,
			D_FAIL_UNIQUE_CONSTRAINT= 2007,
			D_FAIL_GET = 2008,
			D_FAIL_SET = 2009,
			D_FAIL_CLEAR = 2010,
			D_FAIL_REPLACE = 2011,
			D_FAIL_APPEND = 2012,
			D_FAIL_PREPEND = 2013,
			D_FAIL_CONNECTION = 2014,

			A_ACCOUNT_STOP_ERROR    = 3000,
			A_MAINTENANCE           = 3001,
			A_SHORTAGE_GEM          = 3002,
			A_SHORTAGE_POINT        = 3003,
			A_SHORTAGE_ITEM         = 3004,
			A_OUT_OF_PERIOD         = 3005,
			A_INVALID_STATUS        = 3006,
			A_OUT_OF_RANGE          = 3007,

			A_PVP_NOT_CANCEL        = 3100,
			A_PVP_TIMEOUT_FORMATION = 3101,
			A_PVP_TIMEOUT_CHOICE    = 3102,
			A_PVP_INVALID_CHOICE    = 3103,

			E_EXCEPTION                 = 9001,
		}

		/// <summary>
		/// The shape the binders fill. setWWWResultSub requires header, result holds the typed
		/// payload, and rh is not read here.
		/// </summary>
		public class Response<T>
		{
			public Header header = null;
			public T result = default(T);
			public string rh = null;
		}

		public class Header
		{
			public int hasSystemError   = 0;
			public int hasError         = 0;
			public string errorTitle    = null;
			public string errorMessage  = null;
			public int errorCode        = 0;
			public string errorDetailUrl= null;
			public int authFlg          = 0;
			public string token         = null;
			public int regenerateTokenFlg = 0;
			public string newToken      = null;
			public string time          = null;
			public string latestVersion = null;
			public string minimumVersion= null;
			public string requestUrl    = null;
			public int trkKpi           = 0;
			public string baseParam     = null;
			public string isMaintenance = null;

			public string DBVer         = null;

			public object _bindResultObj = null;
			public Dictionary<string, string> _responseHeader = null;
			public byte[] _responseBytes = null;

			/// <summary>
			/// Returns the object bound during the call when there is one. Otherwise it binds the
			/// stored bytes and headers as T, so a call made with TAPIResult object can be read as
			/// a concrete type later.
			/// </summary>
			public T getResult<T>()
			{
				if (_bindResultObj != null)
				{
					return (T) _bindResultObj;
				}
				Response<T> res = bindData<T>( _responseBytes, _responseHeader );
				if (res == null)
				{
					_bindResultObj = res;
					return (T)_bindResultObj;
				}
				return res.result;
			}
		}

		protected IObservable<Header> callAPICore<TAPIResult>( string apiPath, Dictionary<string, string> apiParam = null )
		{
			// Returns an empty observable that completes without emitting, so subscribers see
			// neither OnNext nor OnError.
			if( SceneManager.GetActiveScene().name == "maintenance" )
			{
				SADebug.LogWarning( "メンテナンスページです。API呼び出しをスキップします。\n" + apiPath );
				return Observable.Empty<Header>();
			}
			// The URL is fixed when callAPICore runs, while the form and token are rebuilt on each
			// subscription; every subscription sends its own request.
			string url = createWwwUrl( apiPath );

			Func<IObserver<Header>, IDisposable> OnSubscribe = ( observer ) =>
			{
				Dictionary<string, string> header = new Dictionary<string, string>();
				// Asks for the proto v1 format, but the reply's CONTENT-TYPE still decides which
				// binder is used.
				header[ "Accept" ] = "application/x-sa_proto_v1";

				WWWForm form = createWwwForm( apiParam );

				IDisposable sourceDisposable = null;
				sourceDisposable =
					ObservableWWW.PostWWW( url, form, header )
						.Timeout( TimeSpan.FromSeconds( _timeoutSec ) )
						.Subscribe(
						www =>
						{
							// A reply that is not finished is reported as a timeout instead of
							// being parsed.
							if (!www.isDone)
							{
								observer.OnError( new CallAPIException( "タイムアウトエラーが発生しました", ERROR_CODE.WWW_TIMEOUT_ERROR ) );
							}
							else
							{
								try
								{
									Header apiHeader = null;
									this.setWWWResultSub<TAPIResult>( www, out apiHeader );
									//どのAPIを呼んでもヘッダー内にNew tokenが含められている場合は更新
									if( !string.IsNullOrEmpty( apiHeader.newToken ) )
									{
										APIToken = apiHeader.newToken;
									}
									// Because the token is saved above, before this check, a
									// failed reply still refreshes it. On success the KPI manager
									// is notified, then onCallApiCompleted, then the Header is
									// emitted once and the stream completes.
									if( apiHeader.errorCode == (int)ERROR_CODE.NO_ERROR )
									{
										SAManagerBase<SAKpiManagerBase>.Instance.OnCallApiFinished( apiPath, apiParam, apiHeader );
										if( onCallApiCompleted != null )
										{
											onCallApiCompleted( apiPath, apiParam, apiHeader );
										}
										observer.OnNext( apiHeader );
										observer.OnCompleted();

									}
									else
									{
										sourceDisposable.Dispose();

										ERROR_CODE errorCode;
										// Enum.Parse accepts the numeric text: "3001" gives
										// A_MAINTENANCE, and an undefined number is kept as a raw
										// enum value without throwing.
										errorCode = (ERROR_CODE)System.Enum.Parse( typeof( ERROR_CODE ), apiHeader.errorCode.ToString() );
										observer.OnError(new CallAPIException("リザルトデータの取得に失敗しました" + apiHeader.errorCode.ToString(), errorCode));
									}
								}
								catch( Exception ex )
								{
									// Any exception thrown while processing, including from the
									// KPI manager or onCallApiCompleted handlers, is reported as
									// JSON_FORMAT_ERROR.
									sourceDisposable.Dispose();
									observer.OnError( new CallAPIException( "フォーマットエラーが発生しました",
										ex, ERROR_CODE.JSON_FORMAT_ERROR ) );
								}
							}
						},
						ex =>
						{
							sourceDisposable.Dispose();
							// The Timeout operator raises TimeoutException here when no reply
							// arrives within _timeoutSec.
							if( ex is TimeoutException )
							{
								observer.OnError( new CallAPIException( "タイムアウトエラーが発生しました",
									ex, ERROR_CODE.WWW_TIMEOUT_ERROR ) );
							}
							else
							{
								observer.OnError( new CallAPIException( "WWWエラーが発生しました",
									ex, ERROR_CODE.WWW_TIMEOUT_ERROR ) );
							}
						} );

				return sourceDisposable;
			};

			return Observable.Create( OnSubscribe );
		}

		//=============================================================================
		// バインダーディクショナリ作成
		//=============================================================================
		private static Dictionary<string, IDataBinder<Response<T>>> BinderDictionary<T>()
		{
			// A new dictionary is built on each call, and its keys are the exact content types
			// that bindData accepts.
			var dictionary = new Dictionary<string, IDataBinder<Response<T>>>
			{
				{
					"application/json",
					new BindToJson<Response<T>>()
				},
				{
					"application/x-msgpack",
					new BindToMsgBuff<Response<T>>()
				},
				{
					"application/x-sa_proto_v1",
					new BindToSaprotoV1<Response<T>>()
				}

			};
			return dictionary;
		}
	}
}
