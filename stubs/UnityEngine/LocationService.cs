// Stands in for UnityEngine.LocationService (Input.location): this machine has no position, so the service stays stopped and reports failure once started.
namespace UnityEngine
{
    public class LocationService
    {
        LocationServiceStatus state = LocationServiceStatus.Stopped;

        public bool isEnabledByUser { get; set; }
        public LocationServiceStatus status { get { return state; } }
        public LocationInfo lastData { get { return new LocationInfo(); } }

        public void Start() { state = isEnabledByUser ? LocationServiceStatus.Failed : LocationServiceStatus.Stopped; }
        public void Start(float desiredAccuracyInMeters) { Start(); }
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { Start(); }
        public void Stop() { state = LocationServiceStatus.Stopped; }
    }
}
