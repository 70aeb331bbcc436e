// The game's own namespace, missing from the first commit: the stage maker pages open it (using StageMakerAPI) and take nothing from it.
namespace StageMakerAPI
{
}
