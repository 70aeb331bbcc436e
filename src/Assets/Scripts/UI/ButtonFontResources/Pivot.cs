// The game's own definition, missing from the first commit, written from its callers: the end of the scroll view at
// which ScrollCellGenerator puts its first cell (left or bottom, right or top).
public enum Pivot
{
	LeftOrBottom,
	RightOrTop,
}
