using UnityEngine;

/// <summary>
/// A door of the plant: its arrow points the loaded truck in, and its stop stage, where there is
/// one, is the plant's park area.
/// </summary>
public class DoorTrigger : MonoBehaviour
{
    public TrashFactoryAreaTrigger trashFactoryAreaTrigger;
    public Transform parkingStopStage;
    public GameObject arrow;

    void Awake()
    {
        trashFactoryAreaTrigger.AddDoorTrigger(this);
    }

    public void ShowArrow()
    {
        arrow.SetActive(true);
    }

    public void HideArrow()
    {
        arrow.SetActive(false);
    }
}
