using UnityEngine;

/// <summary>
/// A button of the control-scheme choice; the scheme is saved as "CtrlType".
/// </summary>
public class CtrlChoose : MonoBehaviour
{
    public int buttonType;

    /// <summary>
    /// The saved scheme, or defaultType while none is saved.
    /// </summary>
    public static int GetButtonType(int defaultType)
    {
        return PlayerPrefs.GetInt("CtrlType", defaultType);
    }

    public void OnButtonClick()
    {
        PlayerPrefs.SetInt("CtrlType", buttonType);
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshCtrlType");
    }
}
