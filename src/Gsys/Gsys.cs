// The game's own namespace, missing from the first commit: UIPageHeroesQuestSelectNew opens it (using Gsys) and takes nothing from it.
namespace Gsys
{
}
