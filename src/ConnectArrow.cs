using UnityEngine;

/// <summary>
/// The arrow over a bin that the truck can take, shown while its object is active.
/// </summary>
public class ConnectArrow : MonoBehaviour
{
}
