// Stands in for Stan's Assets (SA.Common.*): the game opens these namespaces but calls nothing in them.
namespace SA.Common.Pattern { internal static class StansAssetsPattern { } }
namespace SA.Common.Presentation { internal static class StansAssetsPresentation { } }
namespace SA.Common.Models { internal static class StansAssetsModels { } }
namespace SA.Common.Debug { internal static class StansAssetsDebug { } }
