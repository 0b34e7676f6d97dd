using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camera rig: it follows the target from the current named view.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    [Serializable]
    public class CameraView
    {
        public string name;
        public float distance = 10f;
        public float height = 5f;
    }

    public Transform target;
    public string cameraName;
    public List<CameraView> views = new List<CameraView>();
    public float damping = 3f;

    /// <summary>
    /// False for a name that no view has.
    /// </summary>
    public bool ChangeCameraByName(string viewName)
    {
        if (!views.Exists(view => view.name == viewName))
        {
            return false;
        }
        cameraName = viewName;
        return true;
    }

    public void UpdateCamera(bool immediately)
    {
        CameraView view = views.Find(v => v.name == cameraName);
        if (target == null || view == null)
        {
            return;
        }
        Vector3 wanted = target.position + new Vector3(0, view.height, -view.distance);
        transform.position = immediately ? wanted : Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
    }

    void LateUpdate()
    {
        UpdateCamera(false);
    }
}
