// The host's player: drives the truck to the nearest shown bin that fits, waits while it is
// lifted, takes the load to the plant's park area and presses the clear button.
using System.Linq;
using UnityEngine;

public class Player
{
    public float speed = 15f;
    /// <summary>
    /// Set once the truck has reached the park area and triggered it, so the trigger fires only
    /// once per load; cleared whenever a bin is targeted again, which lets the next load be
    /// delivered.
    /// </summary>
    bool parked;

    public void Play(CarParkGameRule rule)
    {
        // Nothing is done until a level rule exists with a truck that accepts control.
        if (rule == null || rule.userCar == null || !rule.userCar.canControl) return;
        Transform truck = rule.userCar.transform;
        TrashmasterBehaviourControl container = rule.trashmasterAnimator.trashmaster;
        MissionInfo mission = container.currentMissionInfo;
        // While a lift or an unload runs, the truck is left alone, since those actions place it
        // themselves.
        if (mission == null || container.inActionState) return;
        if (rule.uiCtrl.clearTrashButton.gameObject.activeSelf)
        {
            rule.ClearTrashButtonClick();
            return;
        }
        // Driving to the bin's position minus this offset puts the container's hook, not the
        // truck's origin, over the bin: with the hook 3 units along x from the truck and a bin at
        // (30, 0, 60), the target is (27, 0, 60).
        Vector3 hook = container.connectedTrashcanParentTransform.position - truck.position;
        // The nearest bin that is not yet taken and still fits: with a load of 50 of 60, a 20 bin
        // is left out but a 10 bin is kept.
        TrashcanConnectInfo bin = TrashcanCreator.GetInstance().showedTrashcanInfo
            .Where(b => !b.targetTranscan.HasClear && b.targetTranscan.trashWeight + mission.trashmasterCurrentTrashWeightValue <= mission.trashmasterFullCapacityValue)
            .OrderBy(b => Vector3.Distance(b.transform.position, truck.position)).FirstOrDefault();
        ParkArea parkArea = Object.FindObjectsOfType<ParkArea>(false).FirstOrDefault();
        if (bin != null)
        {
            parked = false;
            Drive(truck, bin.transform.position - hook);
        }
        else if (parkArea != null && mission.trashmasterCurrentTrashWeightValue > 0 && !parked)
        {
            Drive(truck, parkArea.transform.position);
            if (Vector3.Distance(truck.position, parkArea.transform.position) < 0.1f)
            {
                parked = true;
                // Calls the park area's private OnTriggerEnter by name with the truck's collider,
                // as if the truck had driven in.
                parkArea.SendMessage("OnTriggerEnter", truck.GetComponent<Collider>());
            }
        }
    }

    void Drive(Transform truck, Vector3 target)
    {
        // Moves at most speed times the frame time per call and stops on the target without
        // overshooting it.
        truck.position = Vector3.MoveTowards(truck.position, target, speed * Time.deltaTime);
    }
}
