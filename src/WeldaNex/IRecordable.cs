/*
 * Round-trips a T through a string: convert produces the string and revert rebuilds a T.
 */
namespace WeldaNex
{
	public interface IRecordable<T> where T : new()
	{
		string convert();
		T revert(string data);
	}
}
