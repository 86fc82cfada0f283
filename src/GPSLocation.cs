using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Asks the device for its position and tells whether it is at the Tower of London.
/// distance is the last measured distance in metres from the Tower.
/// </summary>
public class GPSLocation : MonoBehaviour
{
    public static GPSLocation instance;

    public float distance;
    public float siteRadius = 500f;       // metres from the Tower that count as being there
    public int maxWaitSeconds = 20;       // how long the location service may take to start

    private const double TowerLatitude = 51.5081;
    private const double TowerLongitude = -0.0759;
    private const double EarthRadius = 6371000.0;

    void Awake()
    {
        instance = this;
    }

    public IEnumerator GetLocation(Action<bool> callback)
    {
        Input.location.Start();

        int wait = maxWaitSeconds;
        while (Input.location.status == LocationServiceStatus.Initializing && wait > 0)
        {
            yield return new WaitForSeconds(1f);
            wait--;
        }

        if (Input.location.status != LocationServiceStatus.Running)
        {
            Input.location.Stop();
            callback(false);
            yield break;
        }

        LocationInfo data = Input.location.lastData;
        distance = (float)Haversine(data.latitude, data.longitude, TowerLatitude, TowerLongitude);
        Input.location.Stop();
        callback(distance <= siteRadius);
    }

    private static double Haversine(double lat1, double lon1, double lat2, double lon2)
    {
        double toRad = Math.PI / 180.0;
        double dLat = (lat2 - lat1) * toRad;
        double dLon = (lon2 - lon1) * toRad;
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                   Math.Cos(lat1 * toRad) * Math.Cos(lat2 * toRad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        return EarthRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
    }
}
