using UnityEngine;

/// <summary>
/// The HUD's minimap, with a day and a night look.
/// </summary>
public class MiniMap : MonoBehaviour
{
    public GameObject dayMap;
    public GameObject nightMap;

    public void ToggleDayTimeMap(bool isDay)
    {
        dayMap.SetActive(isDay);
        nightMap.SetActive(!isDay);
    }
}
