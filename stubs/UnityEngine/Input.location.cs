// Stands in for UnityEngine.Input.location: the device's location service (see LocationService).
namespace UnityEngine
{
    public static partial class Input
    {
        static readonly LocationService locationService = new LocationService();

        public static LocationService location { get { return locationService; } }
    }
}
