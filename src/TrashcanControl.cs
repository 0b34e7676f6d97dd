/*
 * Represents one collectable trashcan. On Start it keeps one random trash variant, and shortly
 * afterwards it sets its cap hinge parent's rotation. When marked cleared, it hides its connect
 * info, posts "TrashcanCurrentTotalWeightChange" so the creator adds its weight to the cleared
 * total, and shrinks its arrow. Connecting and disconnecting reparent the can and run the supplied
 * callback straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrashcanControl : MonoBehaviour
{
    [SerializeField]
    bool _hasClearFlag;
    public bool HasClear
    {
        get { return _hasClearFlag; }
        set
        {
            _hasClearFlag = value;
            // Only setting true has side effects; setting false just stores the flag, and setting
            // true twice posts the notification twice.
            if (_hasClearFlag)
            {
                trashcanConnectInfo.Hide();
                NotificationCenter.DefaultCenter.PostNotification(this, "TrashcanCurrentTotalWeightChange");
                arrowPosition.localScale = Vector3.zero;
            }
        }
    }
    public float trashWeight = 10f;
    public Transform arrowPosition;
    public Transform canBody;
    public Transform canCap;
    public Transform canCapHingeJointTempParent;
    public Vector3 canCapHingeJointTempParentTargetRotaiton;
    public Transform trashcanTriggerTransform;
    public TrashcanConnectInfo trashcanConnectInfo;
    public List<GameObject> trashes;
    public GameObject currentTrash;

    public void RandomTrash()
    {
        if (trashes.Count <= 0)
            return;

        // The upper bound is exclusive, so every trash variant can be chosen.
        int index = UnityEngine.Random.Range(0, trashes.Count);
        // The chosen entry becomes currentTrash; every other entry is destroyed but stays in the
        // list.
        for (int i = trashes.Count - 1; i >= 0; i--)
        {
            if (i == index)
            {
                currentTrash = trashes[i];
                trashes[i].SetActive(true);
            }
            else
            {
                Destroy(trashes[i]);
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
        // The hinge rotation is applied 0.05 seconds after Start rather than immediately.
        Invoke("AdjustCanCapHingeJoint", 0.05f);
        RandomTrash();
    }

    public void AdjustCanCapHingeJoint()
    {
        canCapHingeJointTempParent.localRotation = Quaternion.Euler(canCapHingeJointTempParentTargetRotaiton);
    }

    public void SetTrashParent(Transform targetparent)
    {
        for (int i = trashes.Count - 1; i >= 0; i--)
        {
            // Destroyed list entries compare equal to null and are skipped.
            if (trashes[i] != null)
            {
                trashes[i].transform.parent = targetparent;
            }
        }
    }

    public void ConnectTrashcan(Transform targetParent, Action callBack)
    {
        transform.parent = targetParent;
        // The can is centred under the new parent on x and z, keeps its own height, and has its
        // rotation aligned to the parent.
        transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
        transform.localRotation = Quaternion.identity;
        connectTrashcanCallBack = callBack;
        FinishConnectTrashcan();
    }

    private Action connectTrashcanCallBack;

    public void FinishConnectTrashcan()
    {
        if (connectTrashcanCallBack != null)
        {
            // The callback stays stored, so calling FinishConnectTrashcan again runs it again.
            connectTrashcanCallBack();
        }
    }

    public void DisconnectTrashcan(Action callBack)
    {
        transform.parent = null;
        disconnectTrashcanCallBack = callBack;
        FinishDisconnectTrashcan();
    }
    private Action disconnectTrashcanCallBack;

    public void FinishDisconnectTrashcan()
    {
        if (disconnectTrashcanCallBack != null)
        {
            disconnectTrashcanCallBack();
        }
    }

}
