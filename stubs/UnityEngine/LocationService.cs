// Stand-in for UnityEngine.LocationService, LocationServiceStatus and LocationInfo (Unity engine, not available here).
namespace UnityEngine
{
    public enum LocationServiceStatus
    {
        Stopped,
        Initializing,
        Running,
        Failed
    }

    public struct LocationInfo
    {
        internal LocationInfo(float latitude, float longitude)
        {
            this.latitude = latitude;
            this.longitude = longitude;
        }

        public float latitude { get; private set; }
        public float longitude { get; private set; }
    }

    // Starts with no device position: isEnabledByUser is false and Start fails until the host calls SetDevice.
    public class LocationService
    {
        bool hasDevice;

        public bool isEnabledByUser { get; private set; }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get; private set; }

        public void Start()
        {
            if (hasDevice)
            {
                status = LocationServiceStatus.Running;
            }
            else
            {
                status = LocationServiceStatus.Failed;
                isEnabledByUser = false;
            }
        }

        public void Stop() { status = LocationServiceStatus.Stopped; }

        // Host side: the device has this position.
        public void SetDevice(float latitude, float longitude)
        {
            hasDevice = true;
            isEnabledByUser = true;
            lastData = new LocationInfo(latitude, longitude);
        }

        // Host side: the device has no location.
        public void SetNone()
        {
            hasDevice = false;
            isEnabledByUser = false;
            if (status == LocationServiceStatus.Running)
            {
                status = LocationServiceStatus.Failed;
            }
        }
    }
}
