// The game's own namespace, missing from the first commit: AppUIContentManager opens it (using SALocalRender) and takes nothing from it.
namespace SALocalRender
{
}
