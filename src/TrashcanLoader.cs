using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The bin prefabs a level draws its bins from.
/// </summary>
public class TrashcanLoader : MonoBehaviour
{
    public List<TrashcanConnectInfo> trashcanPrefabs = new List<TrashcanConnectInfo>();

    public float GetMaximunTrashWeight()
    {
        return trashcanPrefabs.Max(prefab => prefab.targetTranscan.trashWeight);
    }

    /// <summary>
    /// A random bin no heavier than the weight, else the lightest one, so a wave can overshoot.
    /// </summary>
    public TrashcanConnectInfo GetRandomTrashcanPrefab(float maxWeight)
    {
        List<TrashcanConnectInfo> fits = trashcanPrefabs.FindAll(prefab => prefab.targetTranscan.trashWeight <= maxWeight);
        if (fits.Count > 0)
        {
            return fits[Random.Range(0, fits.Count)];
        }
        return trashcanPrefabs.OrderBy(prefab => prefab.targetTranscan.trashWeight).FirstOrDefault();
    }
}
