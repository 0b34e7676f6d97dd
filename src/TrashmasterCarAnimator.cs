using UnityEngine;

public enum ActionFlags
{
    Reset,
    CollectTrashAction,
    ClearTrashAction
}

/// <summary>
/// On the truck: lifts the bins into its container and unloads it at the plant. Each action takes
/// its time, holds the clock through the container's state flags and shows its camera view.
/// </summary>
public class TrashmasterCarAnimator : MonoBehaviour
{
    public TrashmasterBehaviourControl trashmaster;
    public CarParkGameRule gameRule;
    public Transform currentStopStageTransform;
    public float collectTrashDuration = 1f;
    public float clearTrashDuration = 2f;
    private TrashcanControl collectingTrashcan;
    private Vector3 collectingTrashcanPosition;

    public void Init()
    {
        trashmaster = GetComponentInChildren<TrashmasterBehaviourControl>();
        trashmaster.carTarget = this;
    }

    void Start()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "CheckFirstLevelAnimation");
    }

    void OnCollisionEnter(Collision collision)
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "HitSomeThing");
    }

    /// <summary>
    /// Called each frame once a bin's ring is full; takes the proximate bin, one at a time.
    /// </summary>
    public void CollectionTrash()
    {
        if (trashmaster.inActionState || trashmaster.currentProximateTrashcan == null)
        {
            return;
        }
        collectingTrashcan = trashmaster.currentProximateTrashcan;
        collectingTrashcanPosition = collectingTrashcan.transform.position;
        trashmaster.inCollectingTrashState = true;
        BeginAction(ActionFlags.CollectTrashAction);
        collectingTrashcan.ConnectTrashcan(trashmaster.connectedTrashcanParentTransform, () =>
        {
            Invoke("FinishCollectionTrash", collectTrashDuration);
        });
    }

    void FinishCollectionTrash()
    {
        // The bin tips its trash into the container and is put back down where it stood.
        collectingTrashcan.SetTrashParent(trashmaster.transform);
        trashmaster.currentMissionInfo.trashmasterCurrentTrashWeightValue += collectingTrashcan.trashWeight;
        collectingTrashcan.HasClear = true;
        collectingTrashcan.DisconnectTrashcan(null);
        collectingTrashcan.transform.position = collectingTrashcanPosition;
        trashmaster.currentProximateTrashcan = null;
        EndAction();
        NotificationCenter.DefaultCenter.PostNotification(this, "CheckTrashmasterRemainCapacity");
        CheckMissionComplete();
    }

    /// <summary>
    /// Drives onto the stop stage and unloads the container there.
    /// </summary>
    public void ClearTrash()
    {
        if (trashmaster.inActionState)
        {
            return;
        }
        trashmaster.inClearTrashState = true;
        BeginAction(ActionFlags.ClearTrashAction);
        transform.position = currentStopStageTransform.position;
        transform.rotation = currentStopStageTransform.rotation;
        Invoke("FinishClearTrash", clearTrashDuration);
    }

    void FinishClearTrash()
    {
        MissionInfo mission = trashmaster.currentMissionInfo;
        mission.missionCurrentValue += mission.trashmasterCurrentTrashWeightValue;
        mission.trashmasterCurrentTrashWeightValue = 0;
        EndAction();
        CheckMissionComplete();
    }

    void BeginAction(ActionFlags action)
    {
        trashmaster.inActionState = true;
        gameRule.ToggleActionCameraView(action);
    }

    void EndAction()
    {
        trashmaster.inActionState = false;
        trashmaster.inCollectingTrashState = false;
        trashmaster.inClearTrashState = false;
        gameRule.ToggleActionCameraView(ActionFlags.Reset);
    }

    /// <summary>
    /// The level is done when all of its trash is delivered, or, at a plant without a park area,
    /// collected.
    /// </summary>
    void CheckMissionComplete()
    {
        MissionInfo mission = trashmaster.currentMissionInfo;
        float doneTrash = trashmaster.factoryAreaTrigger.ExistParkArea() ? mission.missionCurrentValue : mission.trashmasterCurrentTrashWeightValue;
        if (doneTrash >= TrashcanCreator.GetInstance().trashCurrentExitWeight)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "MissionComplete");
        }
    }
}
