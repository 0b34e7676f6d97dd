/*
 * A spawn point for trashcans. It draws an editor icon at its position. Through SetTrashcanConnect
 * it replaces whatever barrier or trashcan it holds with a new instance of a given prefab, placed
 * on its own position and rotation.
 */
using ExtensityMethodLibrary;
using UnityEngine;

public class TrashMakerPoint : MonoBehaviour
{
    public bool isBusyNow;
    public TrashcanConnectInfo trashcanConnectInfo;
    public TrashcanBarrier trashcanBarrier;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void OnDrawGizmos()
    {
        DrawGizmo(false);
    }

    private void OnDrawGizmosSelected()
    {
        DrawGizmo(true);
    }

    public void DrawGizmo(bool isSelect)
    {
        // Selected points get the red Selected icon, and all others the yellow UnSelected one.
        Color color = isSelect ? Color.red : Color.yellow;
        string iconPath = isSelect ? "TriggerPoint/Selected.png" : "TriggerPoint/UnSelected.png";
        Gizmos.color = color;
        Gizmos.DrawIcon(this.transform.position, iconPath);
    }

    public TrashcanConnectInfo SetTrashcanConnect(TrashcanConnectInfo targetPrefab)
    {
        if (trashcanBarrier != null)
        {
            ExtensityMethod.DestroyObject(trashcanBarrier.gameObject);
        }

        if (trashcanConnectInfo != null)
        {
            ExtensityMethod.DestroyObject(trashcanConnectInfo.gameObject);
        }

        // The point is flagged busy, and the new instance is placed at this point's pose before
        // being returned to the caller.
        isBusyNow = true;
        trashcanConnectInfo = Instantiate(targetPrefab);
        trashcanConnectInfo.transform.position = this.transform.position;
        trashcanConnectInfo.transform.rotation = this.transform.rotation;
        return trashcanConnectInfo;
    }
}
