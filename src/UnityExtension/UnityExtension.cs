// The game's own namespace, missing from the first commit: the battle's objects open it (using UnityExtension) and take nothing from it.
namespace UnityExtension
{
}
