// The game's own namespace, missing from the first commit: RankDisplay and UIPageWatching_Main open it (using CountAnimation) and take nothing from it.
namespace CountAnimation
{
}
