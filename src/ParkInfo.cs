using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ring over a bin that fills while the truck stays close.
/// </summary>
public class ParkInfo : MonoBehaviour
{
    public Image bar;
    public GameObject[] types;

    /// <summary>
    /// Shows the look of the given type only.
    /// </summary>
    public void SetType(int type)
    {
        for (int i = 0; i < types.Length; i++)
        {
            types[i].SetActive(i == type);
        }
    }

    public void SetBar(float fraction)
    {
        gameObject.SetActive(true);
        bar.fillAmount = Mathf.Clamp01(fraction);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
