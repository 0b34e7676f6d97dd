using DG.Tweening;
using UnityEngine;

/// <summary>
/// A UI element that shows and hides by the name given to it in the scene. Pause and win run at
/// time scale 0, so the hide waits on unscaled time.
/// </summary>
public class UITween : MonoBehaviour
{
    public string tweenName;
    public float duration = 0.3f;

    /// <summary>
    /// Inactive elements are found too; an unknown name finds nothing.
    /// </summary>
    static UITween[] FindTweens(string targetName)
    {
        return System.Array.FindAll(FindObjectsOfType<UITween>(true), tween => tween.tweenName == targetName);
    }

    public static void ShowTween(string targetName)
    {
        foreach (UITween tween in FindTweens(targetName))
        {
            DOTween.Kill(tween);
            tween.gameObject.SetActive(true);
        }
    }

    public static void HideTween(string targetName)
    {
        foreach (UITween tween in FindTweens(targetName))
        {
            GameObject target = tween.gameObject;
            DOTween.Kill(tween);
            DOVirtual.DelayedCall(tween.duration, () => { target.SetActive(false); }).SetId(tween);
        }
    }

    public static void SetTweenHide(string targetName)
    {
        foreach (UITween tween in FindTweens(targetName))
        {
            DOTween.Kill(tween);
            tween.gameObject.SetActive(false);
        }
    }
}
