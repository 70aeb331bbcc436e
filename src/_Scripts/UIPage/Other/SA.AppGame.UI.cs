// The game's own namespace, missing from the first commit: UIPageOther_SkinList opens it (using SA.AppGame.UI) and takes
// nothing from it.
namespace SA.AppGame.UI
{
}
