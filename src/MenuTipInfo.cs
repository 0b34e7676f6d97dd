/*
 * Shows a text tip and hides it after showTime seconds; a newer tip restarts that wait, and
 * IsTweening reports whether a tip is still up.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A tip over the truck that shows for a while.
/// </summary>
public class MenuTipInfo : MonoBehaviour
{
    public TextMesh infoTextMesh;
    public float showTime = 2f;
    private bool isTweening;

    public void ShowTip(string tip)
    {
        infoTextMesh.text = tip;
        infoTextMesh.gameObject.SetActive(true);
        isTweening = true;
        // Killing the earlier delayed hide by its id stops it from closing this newer tip too
        // early.
        DOTween.Kill(this);
        DOVirtual.DelayedCall(showTime, () =>
        {
            isTweening = false;
            infoTextMesh.gameObject.SetActive(false);
        }).SetId(this);
    }

    public bool IsTweening()
    {
        return isTweening;
    }
}
