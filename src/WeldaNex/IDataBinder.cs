/*
 * Turns a raw byte array, with optional string-keyed options, into a value of T.
 */
namespace WeldaNex
{
	public interface IDataBinder<T> {
		T BindData(byte[] inData, System.Collections.Generic.Dictionary<string, string> bindOption=null);
	}
}
