/*
 * Marks the trash factory area for the truck. It learns which truck to track through the
 * "RecivedTrashmaster" notification. It sets that truck's in-area flag as colliders on the truck's
 * layer enter and leave its trigger. Each frame it shows or hides the arrows on its registered
 * door triggers, depending on the truck's current load. Door triggers are registered through
 * AddDoorTrigger, and the arrow and park-area queries run over that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrashFactoryAreaTrigger : MonoBehaviour
{
    public TrashmasterBehaviourControl trashmasterTarget;
    public List<DoorTrigger> doorTriggers = new List<DoorTrigger>();
// Use this for initialization
    void Awake()
    {
        // When this object's name contains "Factory", its parent is detached and becomes a root
        // object; this object itself stays under that parent.
        if (name.Contains("Factory"))
        {
            transform.parent.SetParent(null);
        }

        NotificationCenter.DefaultCenter.AddObserver(this, "RecivedTrashmaster");
    }

    /// <summary>
    /// Stores the notification sender as the tracked truck and links the truck back to this
    /// trigger, so each side references the other.
    /// </summary>
    public void RecivedTrashmaster(NotificationCenter.Notification note)
    {
        trashmasterTarget = (TrashmasterBehaviourControl)note.sender;
        trashmasterTarget.factoryAreaTrigger = this;
    }

	// Use this for initialization
	public void Start ()
    {

    }

	// Update is called once per frame
	public void Update ()
    {
        // Nothing happens until a truck has been received and has mission info.
        if (trashmasterTarget == null || trashmasterTarget.currentMissionInfo == null)
            return;

        // Arrows appear once the load reaches 1.0; a load of 0.5 hides them.
        if (trashmasterTarget.currentMissionInfo.trashmasterCurrentTrashWeightValue < 1.0f)
        {
            HideTrashFactoryArrow();
        }
        else
        {
            ShowTrashFactoryArrow();
        }
    }
    
    public void AddDoorTrigger(DoorTrigger targetDoorTrigger)
    {
        // Duplicates are ignored, so each door trigger is held once.
        if (!doorTriggers.Contains(targetDoorTrigger))
        {
            doorTriggers.Add(targetDoorTrigger);
        }
    }

    public bool ExistParkArea()
    {
        bool exist = false;
        // Scans the whole list and returns true if any door trigger has a parking stop stage.
        for (int i = 0; i < doorTriggers.Count; i++)
        {
            if (doorTriggers[i].parkingStopStage != null)
            {
                exist = true;
            }
        }
        return exist;
    }

    public void ShowTrashFactoryArrow()
    {
        for (int i = 0; i < doorTriggers.Count; i++)
        {
            if (doorTriggers[i] != null)
            {
                doorTriggers[i].ShowArrow();
            }
        }
    }

    public void HideTrashFactoryArrow()
    {
        for (int i = 0; i < doorTriggers.Count; i++)
        {
            if (doorTriggers[i] != null)
            {
                doorTriggers[i].HideArrow();
            }
        }
    }


    void OnTriggerEnter(Collider other)
    {
        // Any collider on the truck's layer counts, not only the truck itself.
        if (trashmasterTarget != null && other.gameObject.layer == trashmasterTarget.gameObject.layer)
        {
            trashmasterTarget.inTrashFactoryArea = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (trashmasterTarget != null && other.gameObject.layer == trashmasterTarget.gameObject.layer)
        {
            trashmasterTarget.inTrashFactoryArea = false;
        }
    }
}
