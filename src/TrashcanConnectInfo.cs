/*
 * Drives one trashcan's pickup by the truck. Each frame while enabled, it measures the horizontal
 * distance from the truck's connection point to the can and shows the connect arrow only when the
 * can's weight still fits in the truck. It also marks the can as the truck's nearest one and fills
 * a progress circle while the truck stays close enough, calling CollectionTrash on the truck's car
 * target once the required time is reached. Show and Hide switch the arrow, the minimap point and
 * this component's updates on or off together. The truck reference arrives through the
 * "RecivedTrashmaster" notification.
 */
using UnityEngine;

public class TrashcanConnectInfo : MonoBehaviour
{
    public int createdWaveCountIndex;
    public ConnectArrow trashcanConnectArrow;
    public MiniMapPoint trashcanMiniMapPoint;
    public TrashcanControl targetTranscan;
    public TrashmasterBehaviourControl trashmaster;
    public ParkInfo parkinfoCircle;
    public Vector3 distanceVector;
    public float currentTime;
    public float requireTime = 1f;
    public float angleOffet;
    public bool enableCollection;

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "RecivedTrashmaster");
    }

    public void RecivedTrashmaster(NotificationCenter.Notification note)
    {
        trashmaster = (TrashmasterBehaviourControl) note.sender;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (targetTranscan.HasClear == false)
        {
            distanceVector = trashmaster.connectedTrashcanParentTransform.position - targetTranscan.transform.position;
            // Height is dropped, so only the ground-plane distance counts.
            distanceVector.y = 0.0f;

            enableCollection = true;
            // Example: a 10-weight can with 95 already loaded against a capacity of 100 gives 105
            // > 100, so collection is disabled and the arrow hidden.
            if (targetTranscan.trashWeight + trashmaster.currentMissionInfo.trashmasterCurrentTrashWeightValue > trashmaster.currentMissionInfo.trashmasterFullCapacityValue)
            {
                enableCollection = false;
            }

            ToggleTrashcanConnectArrow(enableCollection);

            if (distanceVector.magnitude < trashmaster.proximateTrashcanOffset)
            {
                // The notice is posted only when the nearest can changes, not on every frame the
                // truck stays near.
                if (trashmaster.currentProximateTrashcan != targetTranscan)
                {
                    trashmaster.currentProximateTrashcan = targetTranscan;
                    if (targetTranscan.trashWeight + trashmaster.currentMissionInfo.trashmasterCurrentTrashWeightValue > trashmaster.currentMissionInfo.trashmasterFullCapacityValue)
                    {
                        NotificationCenter.DefaultCenter.PostNotification(this,
                            "NotEnoughSpaceToColloceNextTrashcan");
                    }
                }
            }
            else if (trashmaster.currentProximateTrashcan == targetTranscan)
            {
                // Leaving range clears the nearest can only if it is still this one, so another
                // can's claim is kept.
                trashmaster.currentProximateTrashcan = null;
            }

            if (enableCollection)
            {
                if (distanceVector.magnitude < trashmaster.maxTrashcanConnectOffset)
                {
                    currentTime += Time.deltaTime;
                    if (parkinfoCircle == null)
                    {
                        // The progress circle is loaded from Resources the first time it is needed
                        // and reused afterwards.
                        parkinfoCircle = ((GameObject) Instantiate(Resources.Load("ParkInfo"))).GetComponent<ParkInfo>();
                        parkinfoCircle.SetType(1);
                    }

                    // Example: after 0.5 seconds with requireTime 1, the bar shows 0.5.
                    parkinfoCircle.SetBar(currentTime / requireTime);
                    if (currentTime >= requireTime)
                    {
                        // The timer is not reset here, so the call repeats each frame until the
                        // can is marked cleared.
                        trashmaster.carTarget.CollectionTrash();
                    }
                }
                else
                {
                    // Moving out of range restarts the timer. The circle is hidden only beyond the
                    // hide distance and stays visible with an empty bar in between.
                    currentTime = 0;
                    if (parkinfoCircle != null)
                    {
                        parkinfoCircle.SetBar(0);

                        if (distanceVector.magnitude >= trashmaster.hideTranshcanInfoDistance)
                            parkinfoCircle.Hide();
                    }
                }
            }
        }
        else
        {
            if (parkinfoCircle != null)
            {
                if (targetTranscan.HasClear == true)
                {
                    Destroy(parkinfoCircle.gameObject);
                }
                else
                {
                    parkinfoCircle.Hide();
                }
            }
        }
    }


    public void Show()
    {
        if (targetTranscan.HasClear == true)
            return;

        ToggleTrashcanConnectArrow(true);
        trashcanMiniMapPoint.enabled = true;
        enabled = true;
    }

    void ToggleTrashcanConnectArrow(bool showFlag)
    {
        // SetActive is called only when the state actually changes.
        if (trashcanConnectArrow.gameObject.activeSelf != showFlag)
        {
            trashcanConnectArrow.gameObject.SetActive(showFlag);
        }
    }

    public void Hide()
    {
        ToggleTrashcanConnectArrow(false);
        trashcanMiniMapPoint.enabled = false;
        enabled = false;
        if (parkinfoCircle != null)
        {
            // Once destroyed, the circle reference compares equal to null, so a later Update would
            // load a new one.
            Destroy(parkinfoCircle.gameObject);
        }
    }
}
