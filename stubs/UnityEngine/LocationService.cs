// Stands in for UnityEngine.LocationService (Input.location): the user allows it, and once started it runs at one place,
// UNITY_LOCATION ("latitude,longitude"), else a fixed one (Tokyo).
using System;
using System.Globalization;

namespace UnityEngine
{
    public class LocationService
    {
        LocationServiceStatus state = LocationServiceStatus.Stopped;

        public bool isEnabledByUser { get; set; } = true;
        public LocationServiceStatus status { get { return state; } }
        public LocationInfo lastData { get; private set; }

        public void Start()
        {
            if (!isEnabledByUser) return;
            float latitude = 35.681f, longitude = 139.767f;
            string[] place = (Environment.GetEnvironmentVariable("UNITY_LOCATION") ?? "").Split(',');
            if (place.Length == 2)
            {
                float.TryParse(place[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude);
                float.TryParse(place[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude);
            }
            lastData = new LocationInfo { latitude = latitude, longitude = longitude, timestamp = Time.time };
            // Goes straight to Running with one fixed reading, unlike Unity, which passes through
            // Initializing and updates readings; the accuracy arguments are ignored.
            state = LocationServiceStatus.Running;
        }
        public void Start(float desiredAccuracyInMeters) { Start(); }
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { Start(); }
        public void Stop() { state = LocationServiceStatus.Stopped; }
    }
}
