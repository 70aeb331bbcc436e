// Stands in for UnityEngine.FullScreenMovieScalingMode: how a full-screen movie fits the screen.
namespace UnityEngine
{
    public enum FullScreenMovieScalingMode
    {
        None = 0,
        AspectFit = 1,
        AspectFill = 2,
        Fill = 3
    }
}
