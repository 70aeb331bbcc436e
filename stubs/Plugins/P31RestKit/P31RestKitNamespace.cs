// Stands in for Prime31's P31RestKit: the game opens its namespace but calls nothing in it.
namespace P31RestKit { internal static class P31RestKitNamespace { } }
