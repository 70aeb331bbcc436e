// The game's own namespace, missing from the first commit: UIObject_ResultCreatureCell opens it (using SAFramework) and takes nothing from it.
namespace SAFramework
{
}
