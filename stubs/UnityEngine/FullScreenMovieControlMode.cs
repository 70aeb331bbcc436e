// Stands in for UnityEngine.FullScreenMovieControlMode: how a full-screen movie takes input.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }
}
