// The game's own namespace, missing from the first commit: AppUIContentManager opens it (using Common.Battle) and takes nothing from it (Competition_Data, which AppTutorialManager once named Common.Battle.Competition_Data, is global as its other callers have it).
namespace Common.Battle
{
}
