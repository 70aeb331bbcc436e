// Stands in for UnityEngine.SystemInfo: fixed facts about a phone.
namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>
        /// Unity's values are read-only and come from the device; these are fixed, and some can be
        /// set.
        /// </summary>
        public static string deviceUniqueIdentifier { get; set; } = "00000000000000000000000000000000";
        public static string deviceModel { get; set; } = "StandIn Phone";
        public static string deviceName { get; set; } = "StandIn";
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get; set; } = "Android OS 8.0.0 / API-26";
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string graphicsDeviceName { get { return "StandIn GPU"; } }
        public static int maxTextureSize { get { return 4096; } }
        public static int processorCount { get { return 4; } }
        public static string processorType { get { return "ARM64"; } }
        public static bool supportsVibration { get { return false; } }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }
}
