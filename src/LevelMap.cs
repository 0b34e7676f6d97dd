using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level's city map, "Day" or "Night" in its name: its trash points and plant, the prefabs the
/// level makes from it, and the spots the editor tools choose from.
/// </summary>
public class LevelMap : MonoBehaviour
{
    public List<TrashMakerPoint> trashPointList = new List<TrashMakerPoint>();
    public Transform trashfactoryTransform;
    public TrashMakerPoint trashPointPrefab;
    public ParkArea trashFactoryParkAreaPrefab;
    public Transform carStartPointPrefab;
    public List<Transform> carStartPoints = new List<Transform>();
    public List<Transform> trashFactoryParkAreaPoints = new List<Transform>();

    /// <summary>
    /// The points within maxDistance of the plant.
    /// </summary>
    public List<TrashMakerPoint> GetAvailableTrashMakerPointList(float maxDistance, List<TrashMakerPoint> points, Transform factory)
    {
        return points.FindAll(point => point != null && Vector3.Distance(point.transform.position, factory.position) <= maxDistance);
    }

    /// <summary>
    /// Up to count different park-area spots, at random.
    /// </summary>
    public List<Transform> RandomTrashFactoryParkArea(int count)
    {
        List<Transform> spots = new List<Transform>(trashFactoryParkAreaPoints);
        List<Transform> result = new List<Transform>();
        while (result.Count < count && spots.Count > 0)
        {
            Transform spot = spots[Random.Range(0, spots.Count)];
            spots.Remove(spot);
            result.Add(spot);
        }
        return result;
    }

    public Transform RandomCarStartPoint()
    {
        if (carStartPoints.Count == 0)
        {
            return null;
        }
        return carStartPoints[Random.Range(0, carStartPoints.Count)];
    }
}
