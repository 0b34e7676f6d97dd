using System;
using UnityEngine;

/// <summary>
/// Drives the car by itself to a target, with the player's control taken away, and calls back on
/// arrival.
/// </summary>
public class VehiclePositionAiControl : MonoBehaviour
{
    /// <summary>
    /// How near the target counts as arrived.
    /// </summary>
    public float pointCondition = 0.5f;
    public float moveSpeed = 3f;
    private Transform targetPosition;
    private float arriveDistance;
    private Action onArrived;

    public void BeginMoveTargetPosition(Transform target, float condition, Action arrivedCallBack)
    {
        GetComponent<RCCCarControllerV2>().canControl = false;
        targetPosition = target;
        arriveDistance = condition;
        onArrived = arrivedCallBack;
    }

    void Update()
    {
        if (targetPosition == null)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, targetPosition.position, moveSpeed * Time.deltaTime);
        if (Vector3.Distance(transform.position, targetPosition.position) <= arriveDistance)
        {
            targetPosition = null;
            onArrived();
        }
    }
}
