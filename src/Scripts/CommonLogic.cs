// The game's own namespace, missing from the first commit: the skill codes open it (using CommonLogic) and take nothing from it.
namespace CommonLogic
{
}
