using UnityEngine;

/// <summary>
/// The level's trash figures, shared by the level rule and the truck: the load, the truck's
/// capacity and what has been delivered to the plant.
/// </summary>
public class MissionInfo : MonoBehaviour
{
    public float trashmasterCurrentTrashWeightValue;
    public float trashmasterFullCapacityValue = 60f;
    public float missionCurrentValue;
}
