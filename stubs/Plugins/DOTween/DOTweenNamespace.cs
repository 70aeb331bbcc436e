// Stands in for DOTween (DG.Tweening): the game opens its namespace but calls nothing in it (the Tweener
// components the game uses are its own, WeldaNex's, not DOTween's).
namespace DG.Tweening { internal static class DOTweenNamespace { } }
