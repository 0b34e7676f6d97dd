/*
 * Drives the in-level HUD for CarParkGameRule. Each frame it writes the rule's remaining time as
 * mm:ss and the car's speed, and it opens the pause, win and fail panels when the rule asks. One
 * of several control layouts is switched on from the "CtrlType" preference at start, on unpause
 * and on the FreshCtrlType notification.
 */
using System;
using NotificationCenterNamespace;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class CarParkUICtrl : MonoBehaviour
{
    public MiniMap gameMap;
    public CarParkGameRule gameRule;
    public Text gameTimeText;
    public Text carSpeedText;
    public Text infoText;
    public GameObject pause;
    public GameObject win;
    public GameObject fail;

    public Text starBonue;
    public Text timeBonus;
    public Text totalBonus;
    public Text starInfo;
    public Text starInfoPrice;
    public Text timeInfo;
    public Text timeInfoPrice;
    public GameObject blackmask;

    public Button clearTrashButton;

    void Start()
    {
        Destroy(blackmask, 0.5f);
        FreashCtrl();
        ToggleClearTrashToggle(false);
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshCtrlType");
    }



    public void OnPauseButtonClick()
    {
        gameRule.ShowPause();
    }

    public void CameraNextChange()
    {
        gameRule.CameraNextChange();
    }

    /// <summary>
    /// Killing the "ClosePause" delayed call stops an earlier close from hiding the panel that is
    /// being reopened.
    /// </summary>
    public void OpenPause()
    {
        pause.SetActive(true);
        UITween.ShowTween("Pause");
        DOTween.Kill("ClosePause");
    }

    public void ClosePause()
    {
        FreashCtrl();

        UITween.HideTween("Pause");
        // The panel is deactivated one second later, after the hide tween, under an id that
        // OpenPause can cancel.
        DOVirtual.DelayedCall(1f, () => { pause.SetActive(false); }).SetId("ClosePause");
    }

    public void OpenFail()
    {
        fail.SetActive(true);
        UITween.ShowTween("Fail");
    }

    public void OpenWin()
    {
        win.SetActive(true);
        UITween.ShowTween("win");
    }

    public GameObject[] ctrls;

    public void FreashCtrl()
    {
        for (int i = 0; i < ctrls.Length; i++)
        {
            ctrls[i].SetActive(false);
        }
        // The saved layout index is clamped into range, so a stored 5 with three layouts picks
        // index 2.
        ctrls[Mathf.Clamp(PlayerPrefs.GetInt("CtrlType", 0), 0, ctrls.Length - 1)].SetActive(true);
    }

    public void FreshCtrlType(NotificationCenter.Notification note)
    {
        FreashCtrl();
    }

    public void SetWinInfo(int starB, int timeB, string starsinfoB, string starsinfoBPrice, string timeinfoB,
                           string timeInfoBPrice)
    {
        starBonue.text = string.Empty + starB;
        timeBonus.text = string.Empty + timeB;
        // The total shown is the star bonus plus the trash bonus.
        totalBonus.text = string.Empty + (starB + timeB);

        starInfo.text = starsinfoB;
        timeInfo.text = timeinfoB;

        starInfoPrice.text = starsinfoBPrice;
        timeInfoPrice.text = timeInfoBPrice;
    }

    void Update()
    {
        FreashTime();
        FreashSpeed();
    }

    public void ShowInfo(string info)
    {
        infoText.text = info;
        UITween.ShowTween("ShowInfo");
    }

    void FreashSpeed()
    {
        carSpeedText.text = (int)gameRule.userCar.speed + "KM/H";
    }

    void FreashTime()
    {
        // Splits the seconds into whole minutes and leftover seconds: 125.7 gives "02:05".
        int min = (int)(gameRule.time / 60f);
        int second = (int)(gameRule.time - min * 60);
        gameTimeText.text = min.ToString("00") + ":" + second.ToString("00");
    }


	#region special Action Control

	/// <summary>
	/// Returns false when no button is assigned, which makes ClearTrash start clearing at once.
	/// </summary>
	public bool ToggleClearTrashToggle(bool showFlag)
	{
		if(clearTrashButton == null)
		{
			return false;
		}
		clearTrashButton.gameObject.SetActive(showFlag);
		return true;
	}

	#endregion
}
