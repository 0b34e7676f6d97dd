using UnityEngine;

/// <summary>
/// The city's traffic, which gives way around the player's truck.
/// </summary>
public class TrafficCtrlCenter : MonoBehaviour
{
    public Transform playerTarget;
}
