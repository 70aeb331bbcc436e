// The game's own namespace, missing from the first commit: the battle's item objects open it (using CommonDefinition) and take nothing from it.
namespace CommonDefinition
{
}
