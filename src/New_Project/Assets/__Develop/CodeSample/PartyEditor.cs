// The game's own namespace, missing from the first commit: UIPageStageMaker_CreateOtherOption opens it (using PartyEditor) and takes nothing from it.
namespace PartyEditor
{
}
