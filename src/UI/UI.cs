// The game's own namespace, missing from the first commit: MG3dStageWork opens it (using UI) and takes nothing from it.
namespace UI
{
}
