/*
 * A barrier-style trashcan that, on Start, activates one random trash object from its list, opens
 * its cap and destroys the rest. Context-menu methods copy the cap's current rotation into the
 * open or closed setting, and apply either setting back, so the poses can be set up in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrashcanBarrier : MonoBehaviour
{
    public Transform canCap;
    public Vector3 closeCanCapRotation;
    public Vector3 openCanCapRotation;
    public List<GameObject> trashes;

    public void RandomTrash()
    {
        if (trashes.Count <= 0)
            return;

        // The integer Range excludes its upper bound, so every item can be picked.
        int index = UnityEngine.Random.Range(0, trashes.Count);
        if (index < trashes.Count)
        {
            // The chosen trash is removed from the list before the cleanup loop, so it survives
            // while every other entry is destroyed.
            trashes[index].SetActive(true);
            trashes.RemoveAt(index);
            canCap.localRotation = Quaternion.Euler(openCanCapRotation);
        }
        else
        {
            index = UnityEngine.Random.Range(0, 1);
            if (index == 1)
            {
                canCap.localRotation = Quaternion.Euler(openCanCapRotation);
            }
            else
            {
                canCap.localRotation = Quaternion.Euler(closeCanCapRotation);
            }
        }

        // Walks backwards so RemoveAt does not shift entries still to be visited; the list ends
        // empty.
        for (int i = trashes.Count - 1; i >= 0; i--)
        {
            Destroy(trashes[i]);
            trashes.RemoveAt(i);
        }
    }

    // Use this for initialization
    private void Start()
    {
        RandomTrash();
    }

    [ContextMenu("SetOpenCanCapRotation")]
    public void SetOpenCanCapRotation()
    {
        canCap.localRotation = Quaternion.Euler(openCanCapRotation);
    }

    [ContextMenu("GetOpenCanCapRotation")]
    public void GetOpenCanCapRotation()
    {
        // Stores the cap's current local rotation as Euler angles for later use by
        // SetOpenCanCapRotation.
        openCanCapRotation = canCap.localRotation.eulerAngles;
    }

    [ContextMenu("SetCloseCanCapRotation")]
    public void SetCloseCanCapRotation()
    {
        canCap.localRotation = Quaternion.Euler(closeCanCapRotation);
    }

    [ContextMenu("GetCloseCanCapRotation")]
    public void GetCloseCanCapRotation()
    {
        closeCanCapRotation = canCap.localRotation.eulerAngles;
    }
}
