// The game's own namespace, missing from the first commit: UIPageArenaList opens it (using AppCommon.LocalResource) and takes nothing from it.
namespace AppCommon.LocalResource
{
}
