// Stands in for UnityEngine.Caching: the asset bundle cache, kept as a list of the bundles fetched this run.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Caching
    {
        static readonly HashSet<string> cached = new HashSet<string>();

        public static int expirationDelay { get; set; } = 150 * 24 * 60 * 60;
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        public static bool ready { get { return true; } }

        internal static void Remember(string url, Hash128 hash) { cached.Add(url + "#" + hash); }

        public static bool IsVersionCached(string url, Hash128 hash) { return cached.Contains(url + "#" + hash); }

        public static bool CleanCache()
        {
            cached.Clear();
            return true;
        }
    }
}
