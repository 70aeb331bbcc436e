// The game's own namespace, missing from the first commit: the quest select pages and stage cells open it (using FormulaString) and take nothing from it.
namespace FormulaString
{
}
