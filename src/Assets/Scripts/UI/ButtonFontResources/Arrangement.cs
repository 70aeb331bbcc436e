// The game's own definition, missing from the first commit, written from its callers: the direction in which
// ScrollCellGenerator lines its cells up (the direction the list scrolls).
public enum Arrangement
{
	Horizontal,
	Vertical,
}
