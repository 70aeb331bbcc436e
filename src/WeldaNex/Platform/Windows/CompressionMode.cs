namespace Unity.IO.Compression
{
	/// <summary>モードを圧縮または解凍のいずれかとして指定します</summary>
	/// <filterpriority>2</filterpriority>
	public enum CompressionMode
	{
		/// <summary>基になるストリームを解凍します。</summary>
		/// <filterpriority>2</filterpriority>
		Decompress,
		/// <summary>基になるストリームを圧縮します。</summary>
		/// <filterpriority>2</filterpriority>
		Compress
	}
}
