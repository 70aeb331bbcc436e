// The game's own framework (WeldaNex): binds a JSON response body (decrypted and decompressed as its headers say) to T through LitJson.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace WeldaNex
{
	/// <summary>
	/// JSONのレスポンスをTにバインドする
	/// </summary>
	public class BindToJson<T> : IDataBinder<T>
	{
		/// <summary>
		/// Decodes the body, reads it as UTF-8 and maps the text onto T with LitJson.
		/// </summary>
		public T BindData(byte[] inData, Dictionary<string, string> bindOption = null)
		{
			var body = DecodeBody(inData, bindOption);
			// TrimStart drops a byte-order mark that the UTF-8 decode can leave as the first
			// character, so the text begins at the JSON itself.
			return LitJson.JsonMapper.ToObject<T>(Encoding.UTF8.GetString(body).TrimStart('\uFEFF'));
		}

		/// <summary>
		/// オプション（encrypt=1: 暗号化、compress=1: 圧縮）に従い本文を元に戻す
		/// </summary>
		public static byte[] DecodeBody(byte[] inData, Dictionary<string, string> bindOption)
		{
			var data = inData ?? new byte[0];
			// Decryption runs before decompression. Each step runs only when its option is exactly
			// "1", so a null table, a missing key or "0" leaves the bytes as they are.
			if (IsOn(bindOption, "encrypt"))
			{
				data = SAUtility.DecryptRJ256(data);
			}
			if (IsOn(bindOption, "compress"))
			{
				data = Decompress(data);
			}
			return data;
		}

		static bool IsOn(Dictionary<string, string> option, string key)
		{
			string value;
			return option != null && option.TryGetValue(key, out value) && value == "1";
		}

		static byte[] Decompress(byte[] data)
		{
			// A body starting with the gzip header bytes 1f 8b goes through GZipStream; any other
			// body is read as raw deflate.
			var isGZip = data.Length >= 2 && data[0] == 0x1f && data[1] == 0x8b;
			using (var input = new MemoryStream(data))
			using (var output = new MemoryStream())
			{
				Stream unzip = isGZip ? (Stream)new GZipStream(input, CompressionMode.Decompress) : new DeflateStream(input, CompressionMode.Decompress);
				using (unzip)
				{
					unzip.CopyTo(output);
				}
				return output.ToArray();
			}
		}
	}
}
