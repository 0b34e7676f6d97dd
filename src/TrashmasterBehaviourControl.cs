using UnityEngine;

/// <summary>
/// The truck's trash container: where bins are lifted to, how near a bin has to be, the load it
/// shares with the level, and what it is doing now.
/// </summary>
public class TrashmasterBehaviourControl : MonoBehaviour
{
    public MissionInfo currentMissionInfo;
    public Transform connectedTrashcanParentTransform;
    public float proximateTrashcanOffset = 6f;
    public float maxTrashcanConnectOffset = 4f;
    public float hideTranshcanInfoDistance = 8f;
    public TrashcanControl currentProximateTrashcan;
    public TrashmasterCarAnimator carTarget;
    public TrashFactoryAreaTrigger factoryAreaTrigger;
    public bool inTrashFactoryArea;
    public bool inActionState;
    public bool inClearTrashState;
    public bool inCollectingTrashState;

    void Start()
    {
        // By now the truck has joined this container and the level rule to itself.
        currentMissionInfo = carTarget.gameRule.levelMissionInfo;
        NotificationCenter.DefaultCenter.PostNotification(this, "RecivedTrashmaster");
    }
}
