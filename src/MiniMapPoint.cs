using UnityEngine;

/// <summary>
/// A bin's marker on the minimap, shown while enabled.
/// </summary>
public class MiniMapPoint : MonoBehaviour
{
}
