// The game's own namespace, missing from the first commit: MG3dStageWork opens it (using UI.CommandMenu) and takes nothing from it.
namespace UI.CommandMenu
{
}
