// The game's own framework (WeldaNex): binds a MessagePack response body (decrypted and decompressed as its headers say) to T, by way of JSON and LitJson.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WeldaNex
{
	/// <summary>
	/// MessagePackのレスポンスをTにバインドする
	/// </summary>
	public class BindToMsgBuff<T> : IDataBinder<T>
	{
		/// <summary>
		/// Shares BindToJson's decrypt and decompress step, then turns the MessagePack bytes into
		/// JSON text so LitJson binds T by the same rules as a JSON response.
		/// </summary>
		public T BindData(byte[] inData, Dictionary<string, string> bindOption = null)
		{
			var body = BindToJson<T>.DecodeBody(inData, bindOption);
			return LitJson.JsonMapper.ToObject<T>(ToJson(body));
		}

		/// <summary>
		/// MessagePackのバイト列を同じ内容のJSON文字列にする
		/// </summary>
		public static string ToJson(byte[] data)
		{
			var builder = new StringBuilder();
			int pos = 0;
			// Only one top-level value is read from position 0, and any bytes after it are
			// ignored. A buffer that ends inside a value throws out of the array reads.
			ReadValue(data, ref pos, builder);
			return builder.ToString();
		}

		static void ReadValue(byte[] d, ref int p, StringBuilder sb)
		{
			byte b = d[p++];
			// The range tests come before the switch. A positive fixint is the byte itself: 0x05
			// gives 5. A negative fixint read as sbyte: 0xff gives -1.
			if (b <= 0x7f) { sb.Append(b); return; }
			if (b >= 0xe0) { sb.Append((sbyte)b); return; }
			// Fixmap and fixarray keep their count in the low four bits: 0x82 is a map of 2 pairs.
			// A fixstr keeps its length in the low five bits: 0xa3 is a 3-byte string.
			if (b >= 0x80 && b <= 0x8f) { ReadMap(d, ref p, sb, b & 0x0f); return; }
			if (b >= 0x90 && b <= 0x9f) { ReadArray(d, ref p, sb, b & 0x0f); return; }
			if (b >= 0xa0 && b <= 0xbf) { AppendString(sb, ReadString(d, ref p, b & 0x1f)); return; }
			switch (b)
			{
				case 0xc0: sb.Append("null"); return;
				case 0xc2: sb.Append("false"); return;
				case 0xc3: sb.Append("true"); return;
				// Binary data becomes a Base64 JSON string.
				case 0xc4: AppendString(sb, ReadBin(d, ref p, (int)ReadUInt(d, ref p, 1))); return;
				case 0xc5: AppendString(sb, ReadBin(d, ref p, (int)ReadUInt(d, ref p, 2))); return;
				case 0xc6: AppendString(sb, ReadBin(d, ref p, (int)ReadUInt(d, ref p, 4))); return;
				// Ext values, whether with an explicit length or the fixed sizes below, are
				// skipped and written as null.
				case 0xc7: SkipExt(d, ref p, (int)ReadUInt(d, ref p, 1), sb); return;
				case 0xc8: SkipExt(d, ref p, (int)ReadUInt(d, ref p, 2), sb); return;
				case 0xc9: SkipExt(d, ref p, (int)ReadUInt(d, ref p, 4), sb); return;
				case 0xca:
					{
						var bytes = ReadBigEndian(d, ref p, 4);
						// The "R" format with the invariant culture keeps the full value and
						// always writes '.' as the decimal point.
						sb.Append(BitConverter.ToSingle(bytes, 0).ToString("R", CultureInfo.InvariantCulture));
						return;
					}
				case 0xcb:
					{
						var bytes = ReadBigEndian(d, ref p, 8);
						sb.Append(BitConverter.ToDouble(bytes, 0).ToString("R", CultureInfo.InvariantCulture));
						return;
					}
				case 0xcc: sb.Append(ReadUInt(d, ref p, 1)); return;
				case 0xcd: sb.Append(ReadUInt(d, ref p, 2)); return;
				case 0xce: sb.Append(ReadUInt(d, ref p, 4)); return;
				case 0xcf: sb.Append(ReadUInt(d, ref p, 8)); return;
				// Signed ints are read unsigned and cast down, which keeps the two's-complement
				// value: d1 ff fe reads 0xfffe, and the cast to short gives -2.
				case 0xd0: sb.Append((sbyte)ReadUInt(d, ref p, 1)); return;
				case 0xd1: sb.Append((short)ReadUInt(d, ref p, 2)); return;
				case 0xd2: sb.Append((int)ReadUInt(d, ref p, 4)); return;
				case 0xd3: sb.Append((long)ReadUInt(d, ref p, 8)); return;
				case 0xd4: SkipExt(d, ref p, 1, sb); return;
				case 0xd5: SkipExt(d, ref p, 2, sb); return;
				case 0xd6: SkipExt(d, ref p, 4, sb); return;
				case 0xd7: SkipExt(d, ref p, 8, sb); return;
				case 0xd8: SkipExt(d, ref p, 16, sb); return;
				case 0xd9: AppendString(sb, ReadString(d, ref p, (int)ReadUInt(d, ref p, 1))); return;
				case 0xda: AppendString(sb, ReadString(d, ref p, (int)ReadUInt(d, ref p, 2))); return;
				case 0xdb: AppendString(sb, ReadString(d, ref p, (int)ReadUInt(d, ref p, 4))); return;
				case 0xdc: ReadArray(d, ref p, sb, (int)ReadUInt(d, ref p, 2)); return;
				case 0xdd: ReadArray(d, ref p, sb, (int)ReadUInt(d, ref p, 4)); return;
				case 0xde: ReadMap(d, ref p, sb, (int)ReadUInt(d, ref p, 2)); return;
				case 0xdf: ReadMap(d, ref p, sb, (int)ReadUInt(d, ref p, 4)); return;
			}
			// Every other byte is handled by a range or a case, so only 0xc1 reaches here.
			throw new FormatException("MessagePack: unknown format byte 0x" + b.ToString("x2"));
		}

		static void ReadArray(byte[] d, ref int p, StringBuilder sb, int count)
		{
			// Elements are read recursively and joined by commas; a count of 0 gives "[]".
			sb.Append('[');
			for (int i = 0; i < count; i++)
			{
				if (i > 0) sb.Append(',');
				ReadValue(d, ref p, sb);
			}
			sb.Append(']');
		}

		static void ReadMap(byte[] d, ref int p, StringBuilder sb, int count)
		{
			sb.Append('{');
			for (int i = 0; i < count; i++)
			{
				if (i > 0) sb.Append(',');
				// キーは文字列にする
				var key = new StringBuilder();
				// The key goes into its own builder so its JSON form can be checked before it is
				// written.
				ReadValue(d, ref p, key);
				var keyText = key.ToString();
				// JSON keys must be strings. A string key already comes out quoted, and any other
				// key is quoted as its text, so the integer key 1 becomes "1".
				if (keyText.Length > 0 && keyText[0] == '"')
				{
					sb.Append(keyText);
				}
				else
				{
					AppendString(sb, keyText);
				}
				sb.Append(':');
				ReadValue(d, ref p, sb);
			}
			sb.Append('}');
		}

		static ulong ReadUInt(byte[] d, ref int p, int size)
		{
			ulong value = 0;
			for (int i = 0; i < size; i++)
			{
				// Big-endian: bytes 01 02 with size 2 give 0x0102 = 258.
				value = (value << 8) | d[p++];
			}
			return value;
		}

		static byte[] ReadBigEndian(byte[] d, ref int p, int size)
		{
			var bytes = new byte[size];
			Array.Copy(d, p, bytes, 0, size);
			p += size;
			// BitConverter reads in host order, so the big-endian bytes are reversed on
			// little-endian machines.
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
			return bytes;
		}

		static string ReadString(byte[] d, ref int p, int length)
		{
			var text = Encoding.UTF8.GetString(d, p, length);
			p += length;
			return text;
		}

		static string ReadBin(byte[] d, ref int p, int length)
		{
			var text = Convert.ToBase64String(d, p, length);
			p += length;
			return text;
		}

		static void SkipExt(byte[] d, ref int p, int length, StringBuilder sb)
		{
			// 拡張型は型番号とデータを読み飛ばしnullにする
			p += 1 + length;
			sb.Append("null");
		}

		static void AppendString(StringBuilder sb, string text)
		{
			sb.Append('"');
			foreach (var c in text)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < 0x20)
						{
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}
	}
}
