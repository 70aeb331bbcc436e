// The game's own interface, missing from the first commit, written from its callers: a cell that ScrollCellGenerator
// places in a scroll view and fills with one value of its list.
using UnityEngine;

public interface IScrollableCell<T>
{
	Transform GetTransform();
	T GetValue();
	void SetValue(T value);
}
