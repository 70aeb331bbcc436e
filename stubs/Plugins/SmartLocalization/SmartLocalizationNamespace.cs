// Stands in for the Smart Localization plug-in: the game opens its namespace but calls nothing in it.
namespace SmartLocalization { internal static class SmartLocalizationNamespace { } }
