// Stands in for UnityEngine.Handheld: movies and the activity indicator, shown by nothing here.
namespace UnityEngine
{
    public static class Handheld
    {
        public static string lastMovie { get; private set; }

        public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
        public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit); }

        /// <summary>
        /// Plays nothing, unlike Unity: it only stores the path in lastMovie and returns true.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            lastMovie = path;
            return true;
        }

        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static void Vibrate() { }
    }
}
