// The game's own framework (WeldaNex): namespaces that the game's files open (WeldaNex.Server, WeldaNex.InstancingGameObject) but take nothing from.
namespace WeldaNex.Server { internal static class ServerNamespace { } }
namespace WeldaNex.InstancingGameObject { internal static class InstancingGameObjectNamespace { } }
