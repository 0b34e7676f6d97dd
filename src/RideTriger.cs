using System.Collections;
using UnityEngine;

/// <summary>
/// Beside a car: the player who walks in rides it, and gets out here when leaving.
/// </summary>
public class RideTriger : MonoBehaviour
{
    public GameObject car;

    void OnTriggerEnter(Collider other)
    {
        PostRide("RideCar");
    }

    void OnTriggerExit(Collider other)
    {
        PostRide("UnRideCar");
    }

    void PostRide(string notificationName)
    {
        Hashtable data = new Hashtable();
        data["RideCar"] = this;
        NotificationCenter.DefaultCenter.PostNotification(this, notificationName, data);
    }
}
