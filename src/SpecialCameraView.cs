using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A camera mount on the truck, by name.
/// </summary>
[Serializable]
public class SpecialView
{
    public string viewName;
    public Transform targetTransform;
}

/// <summary>
/// The truck's own camera views.
/// </summary>
public class SpecialCameraView : MonoBehaviour
{
    public List<SpecialView> specialViews = new List<SpecialView>();

    /// <summary>
    /// The view of that name, its mount switched on or off by the flag; null when the truck has
    /// no such view.
    /// </summary>
    public SpecialView SetSpecialView(string viewName, bool flag)
    {
        SpecialView view = specialViews.Find(v => v.viewName == viewName);
        if (view != null)
        {
            view.targetTransform.gameObject.SetActive(flag);
        }
        return view;
    }
}
