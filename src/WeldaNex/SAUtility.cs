// The game's own framework (WeldaNex): general helpers - waiting on conditions, late calls, chaining, components, encryption, files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UniRx;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// WeldaNexの汎用ユーティリティ
	/// </summary>
	public static class SAUtility
	{
		#region 文字列
		/// <summary>nullまたは空文字ならtrue</summary>
		public static bool IsNullOrEmpty(this string str)
		{
			return string.IsNullOrEmpty(str);
		}
		#endregion

		#region 条件待ち・遅延呼び出し
		/// <summary>
		/// 次のフレームから毎フレーム条件を調べ、満たされたら一度だけ通知する
		/// </summary>
		public static IObservable<Unit> waitConditionsCompleteObservable(Func<bool> condition)
		{
			// EveryUpdate first fires on the next update, so a condition that is already true now
			// still completes one frame later; Take(1) ends the stream after the first pass.
			return Observable.EveryUpdate()
				.Where(_ => condition())
				.Take(1)
				.AsUnitObservable();
		}

		/// <summary>
		/// 条件が満たされたらactionを一度だけ実行する
		/// </summary>
		public static IDisposable waitConditionsComplete(Func<bool> condition, Action action)
		{
			// Disposing the returned subscription before the condition holds cancels the action;
			// the same applies to the two late-call helpers below.
			return waitConditionsCompleteObservable(condition).Subscribe(_ => action());
		}

		/// <summary>次のフレームでactionを実行する</summary>
		public static IDisposable callLateNextFlame(Action action)
		{
			return Observable.NextFrame().Subscribe(_ => action());
		}

		/// <summary>second秒後にactionを実行する</summary>
		public static IDisposable callLateAfterSecond(float second, Action action)
		{
			return Observable.Timer(TimeSpan.FromSeconds(second)).Subscribe(_ => action());
		}
		#endregion

		#region チェーン
		/// <summary>
		/// 対象に処理を施してそのまま返す
		/// </summary>
		public static T chain<T>(this T target, Action<T> action)
		{
			// Runs the action and returns the same object, so a setup step can be written inline
			// within an expression.
			action(target);
			return target;
		}
		#endregion

		#region コンポーネント
		/// <summary>コンポーネントを取得し、なければ追加する</summary>
		public static T GetOrAddComponent<T>(this GameObject obj) where T : Component
		{
			var comp = obj.GetComponent<T>();
			if (comp == null)
			{
				comp = obj.AddComponent<T>();
			}
			return comp;
		}

		/// <summary>コンポーネントを取得し、なければ追加する</summary>
		public static T GetOrAddComponent<T>(this Component target) where T : Component
		{
			// Works on the component's GameObject, so a new component is added beside target.
			return GetOrAddComponent<T>(target.gameObject);
		}

		/// <summary>NGUIのイベント（OnClick、OnPress…）をObservableで受け取るリスナーを取得する</summary>
		public static SAUtil_NGUIEventListener NGUIEventListener(this Component target)
		{
			// Repeated calls return the same listener, because GetOrAddComponent only adds one
			// when none is present on the object.
			return GetOrAddComponent<SAUtil_NGUIEventListener>(target.gameObject);
		}

		/// <summary>NGUIのイベント（OnClick、OnPress…）をObservableで受け取るリスナーを取得する</summary>
		public static SAUtil_NGUIEventListener NGUIEventListener(this GameObject target)
		{
			return GetOrAddComponent<SAUtil_NGUIEventListener>(target);
		}
		#endregion

		#region 乱数
		/// <summary>
		/// Starts from the tick count, and each call increments it atomically, so two calls, even
		/// on different threads, get different seeds.
		/// </summary>
		static int _randomSeed = Environment.TickCount;

		/// <summary>スレッドごとに別の種で初期化した乱数</summary>
		public static System.Random GetThreadSafeRandom()
		{
			return new System.Random(System.Threading.Interlocked.Increment(ref _randomSeed));
		}
		#endregion

		#region 暗号化
		/// <summary>
		/// 文字列をAES-256で暗号化しBase64にする（鍵と初期ベクトルはSAGameSettingsから）
		/// </summary>
		public static string EncryptRJ256(string plainText)
		{
			using (var aes = CreateCipher())
			using (var encryptor = aes.CreateEncryptor())
			{
				// A null text is encrypted as an empty string.
				var plain = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
				// The cipher bytes are Base64 encoded so the result is plain text that
				// DecryptRJ256(string) can turn back.
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
			}
		}

		/// <summary>
		/// EncryptRJ256で暗号化したBase64文字列を戻す
		/// </summary>
		public static string DecryptRJ256(string cipherText)
		{
			// Null or empty input returns empty text without building a cipher.
			if (string.IsNullOrEmpty(cipherText))
			{
				return string.Empty;
			}
			// Base64 decoding and the UTF-8 step mirror EncryptRJ256, so only strings produced by
			// it round-trip.
			return Encoding.UTF8.GetString(DecryptRJ256(Convert.FromBase64String(cipherText)));
		}

		/// <summary>
		/// EncryptRJ256と同じ鍵でバイト列を復号する
		/// </summary>
		public static byte[] DecryptRJ256(byte[] cipher)
		{
			using (var aes = CreateCipher())
			using (var decryptor = aes.CreateDecryptor())
			{
				return decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
			}
		}

		static Aes CreateCipher()
		{
			var aes = Aes.Create();
			// CBC with PKCS7 padding; both directions build their cipher here, so their settings
			// always match.
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			// The key and IV are read from the game settings on every call, so a change to them
			// affects later calls only.
			aes.Key = FitKey(SAGameSettings.Instance.encryptKey, 32);
			aes.IV = FitKey(SAGameSettings.Instance.encryptIV, 16);
			return aes;
		}

		static byte[] FitKey(string key, int length)
		{
			var result = new byte[length];
			var bytes = Encoding.UTF8.GetBytes(key ?? string.Empty);
			// Copies at most length bytes and leaves the rest zero: a 40-byte key gives its first
			// 32 bytes, and a 20-byte key gives those 20 bytes followed by 12 zero bytes.
			Array.Copy(bytes, result, Math.Min(bytes.Length, length));
			return result;
		}
		#endregion

		#region JSON
		/// <summary>
		/// JSONのオブジェクトを文字列のディクショナリにする（値は文字列に変換）
		/// </summary>
		public static Dictionary<string, string> ParseJSONtoDictionary(string json)
		{
			var result = new Dictionary<string, string>();
			var data = LitJson.JsonMapper.ToObject(json);
			// JSON that is not an object, such as an array, yields an empty dictionary.
			if (data == null || !data.IsObject)
			{
				return result;
			}
			foreach (var key in data.Keys)
			{
				var value = data[key];
				// String values are stored as they are, while other values are stored as their
				// JSON text, so {"a":1,"b":"x"} gives a = "1" and b = "x".
				result[key] = value == null ? null : (value.IsString ? (string)value : value.ToJson());
			}
			return result;
		}
		#endregion

		#region パス・ファイル
		/// <summary>ローカルファイルをWWWで読むときのスキーム</summary>
		public static string LocalURLScheme
		{
			get { return "file://"; }
		}

		/// <summary>StreamingAssetsのURL（末尾に/）</summary>
		public static string StreamingAssetsURL
		{
			// Prefixes the file scheme and adds a trailing slash, so a file name can be appended
			// directly.
			get { return LocalURLScheme + Application.streamingAssetsPath + "/"; }
		}

		/// <summary>端末の機種名</summary>
		public static string DeviceModelName
		{
			get { return SystemInfo.deviceModel; }
		}

		/// <summary>
		/// urlの内容を取得しsavePathに保存する。保存後のWWWを通知する
		/// </summary>
		public static IObservable<WWW> copyByteDataAsObservable(string url, string savePath, Dictionary<string, string> headers, IProgress<float> progress)
		{
			return ObservableWWW.GetWWW(url, headers, progress)
				.Select(www =>
				{
					// Creates any missing folders in the save path first; a bare file name has no
					// directory part and skips this.
					var dir = Path.GetDirectoryName(savePath);
					if (!string.IsNullOrEmpty(dir))
					{
						Directory.CreateDirectory(dir);
					}
					// Overwrites any existing file, then passes the WWW on so the caller can still
					// read its data.
					File.WriteAllBytes(savePath, www.bytes);
					return www;
				});
		}
		#endregion
			#region テクスチャ
		/// <summary>
		/// 画面を次のフレームで撮影しTexture2Dにする
		/// </summary>
		public static IObservable<Texture2D> CaptureScreenshot()
		{
			// Waits until the end of the frame, after rendering, because ReadPixels copies from
			// the render target that is active at that point.
			return Observable.NextFrame(FrameCountType.EndOfFrame).Select(_ =>
			{
				// The texture takes the screen's size at the moment of capture and is filled from
				// the full screen rectangle.
				var texture = new Texture2D(Screen.width, Screen.height);
				texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
				texture.Apply();
				return texture;
			});
		}

		/// <summary>
		/// 背景の上に前景を重ねた一枚のテクスチャを、背景の大きさのレンダーテクスチャから作る
		/// </summary>
		public static Texture2D combineTextureFromRenderTexture(Texture2D background, Texture2D foreground)
		{
			var renderTexture = new RenderTexture(background.width, background.height, 24);
			// The active render texture is saved here and restored at the end, so later rendering
			// is not redirected into the temporary one.
			var previous = RenderTexture.active;
			RenderTexture.active = renderTexture;
			Graphics.Blit(background, renderTexture);
			GL.PushMatrix();
			// Bottom set to the height and top to 0 makes y run downward in pixel units, the
			// coordinates DrawTexture uses for the rectangle below.
			GL.LoadPixelMatrix(0, background.width, background.height, 0);
			// The foreground is stretched to cover the whole background size.
			Graphics.DrawTexture(new Rect(0, 0, background.width, background.height), foreground);
			GL.PopMatrix();
			var result = new Texture2D(background.width, background.height);
			result.ReadPixels(new Rect(0, 0, background.width, background.height), 0, 0);
			result.Apply();
			RenderTexture.active = previous;
			// The temporary render texture's memory is released once its pixels have been copied
			// into result.
			renderTexture.Release();
			return result;
		}
		#endregion
	}
}
