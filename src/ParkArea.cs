using UnityEngine;

/// <summary>
/// The stop at the plant: a truck that comes in with trash is told to clear it, an empty one is
/// warned.
/// </summary>
public class ParkArea : MonoBehaviour
{
    public TrashmasterBehaviourControl trashmaster;

    void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "RecivedTrashmaster");
    }

    public void RecivedTrashmaster(NotificationCenter.Notification note)
    {
        trashmaster = (TrashmasterBehaviourControl)note.sender;
    }

    void OnTriggerEnter(Collider other)
    {
        if (trashmaster == null || other.gameObject.layer != trashmaster.gameObject.layer)
        {
            return;
        }
        if (trashmaster.currentMissionInfo.trashmasterCurrentTrashWeightValue > 0)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "ClearTrash");
        }
        else
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "TrashmasterEmptyWarning");
        }
    }
}
