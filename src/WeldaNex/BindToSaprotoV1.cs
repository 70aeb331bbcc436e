// The game's own framework (WeldaNex): binds a response in the framework's own protocol (application/x-sa_proto_v1): the body, decrypted and decompressed as its headers say, is JSON or MessagePack.
using System.Collections.Generic;
using System.Text;

namespace WeldaNex
{
	/// <summary>
	/// SAプロトコルv1のレスポンスをTにバインドする（本文はJSONまたはMessagePack）
	/// </summary>
	public class BindToSaprotoV1<T> : IDataBinder<T>
	{
		public T BindData(byte[] inData, Dictionary<string, string> bindOption = null)
		{
			var body = BindToJson<T>.DecodeBody(inData, bindOption);
			string json = IsJsonText(body) ? Encoding.UTF8.GetString(body).TrimStart('\uFEFF') : BindToMsgBuff<T>.ToJson(body);
			return LitJson.JsonMapper.ToObject<T>(json);
		}

		/// <summary>
		/// JSON when the first byte that is not whitespace or a UTF-8 BOM byte is '{' or '['; an
		/// empty or all-blank body goes to MessagePack.
		/// </summary>
		static bool IsJsonText(byte[] body)
		{
			foreach (var b in body)
			{
				if (b == ' ' || b == '\t' || b == '\r' || b == '\n' || b == 0xef || b == 0xbb || b == 0xbf)
				{
					continue;
				}
				return b == '{' || b == '[';
			}
			return false;
		}
	}
}
