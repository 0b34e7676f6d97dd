/*
 * Runs one level of the trash-truck game and keeps its timer, camera and scoring state. Awake
 * picks the level's trashcan layout and checks it against the scene's day or night name. Start
 * registers for notifications named after this class's handler methods, spawns the chosen car and
 * its container from Resources at the level's start point, and hooks up the camera and traffic.
 * Update counts the level clock down and fails the level once it reaches zero. Pause, win and fail
 * freeze the game with Time.timeScale 0, and every scene-leaving method sets it back to 1 before
 * loading.
 */
using System;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using NotificationCenterNamespace;
using GameDataEditor;
using ExtensityMethodLibrary.ExtensityMethodLibraryNameSpace;

public class CarParkGameRule : MonoBehaviour
{
	public MissionInfo levelMissionInfo;

	#region camera setting

	public SmoothFollow followCamera;
	public Transform cameraNormalParent;
	public Transform cameraTransform;

	#endregion

	#region gameSetting

	public GameObject player;
	public RCCCarControllerV2 userCar;
	public VehiclePositionAiControl userCarPositionAi;
	/// <summary>
	/// Seconds left in normal levels: Start overwrites it from the level data, Update counts it
	/// down, and HitSomeThing takes time off. In editor levels it starts at 1 and counts up
	/// instead.
	/// </summary>
	public float time = 100;
	public float hp = 3;
	/// <summary>
	/// Overwritten in Awake with the user's current level and used for level-data lookups in Start
	/// and ShowWinUI.
	/// </summary>
	public int level = 1;
	public TrashmasterCarAnimator trashmasterAnimator;
	public SpecialCameraView trashmasterSpecialCameraView;
	public SpecialView currentSpecialView;
	public string clearTrashActionCameraViewName;
	public string collectTrashActionCameraViewName;
	public string connectTrashcanActionCameraviewName;
	public string firstCameraViewName;
	/// <summary>
	/// Camera views in cycling order; nowCameraIndex points into it and always wraps modulo its
	/// length.
	/// </summary>
	public string[] cameraList;
	public CarParkUICtrl uiCtrl;
	[HideInInspector]
	public int
		nowCameraIndex = 0;

	public bool loadExcelData;

	#endregion

	#region finalPoint

	public bool isFail;

	public GameObject finalPoint;
	public bool EditorLevel;

	#endregion

	#region trafficManager

	public TrafficCtrlCenter trafficCtrlCenter;

	public float notEnoughSpaceStrDelay;
	public List<string> timeToClearTrashStrList = new List<string>();
	/// <summary>
	/// Joins the list entries with a newline between them and none after the last, so a two-entry
	/// list gives "a\nb".
	/// </summary>
	public string timeToClearTrashStr{get{return StringArrayMeessage(timeToClearTrashStrList, true);}}
	public float timeToclearTrashStrDelay = 1f;
	public List<string> notEnoughSpaceToColloceNextTrashcanStrList = new List<string>();
	public string notEnoughSpaceToColloceNextTrashcanStr{get{return StringArrayMeessage(notEnoughSpaceToColloceNextTrashcanStrList, true);}}

	public TrashcanLoader trashcanLoader;
	public MenuTipInfo trashmasterCapacityTips;

	public List<string> emptyTrashmasterCurrentTrashWeightList = new List<string>();
	public string emptyTrashmasterCurrentTrashWeight{get{return StringArrayMeessage(emptyTrashmasterCurrentTrashWeightList, true);}}

	public float emptyTrashmasterStrDelay = 1f;
	#endregion

	[HideInInspector]
	public TrashcanCreator levelTrashcanCreator;

	/// <summary>
	/// Set on MissionComplete; once it is true, ShowPause does nothing.
	/// </summary>
	public bool hasWin;

	/// <summary>
	/// Runs only once per level because of hasCheckFirstCarBackward. On level 1 it drives the car
	/// to the "TargetbackwardPoint" child and hands control back in FinishFirstLevelAnimation when
	/// it arrives; on level 3 it shows a tip after half a second.
	/// </summary>
	public void CheckFirstLevelAnimation(NotificationCenter.Notification note)
	{
		if(hasCheckFirstCarBackward)
		{
			return;
		}
		hasCheckFirstCarBackward = true;
		if(Main.Sington().GetUserData().nowlevel == 1)
		{
			GameObject firstBackward = levelTrashcanCreator.transform.FindChild("TargetbackwardPoint").gameObject;
			if(firstBackward != null)
			{
				userCarPositionAi = userCar.gameObject.GetComponent<VehiclePositionAiControl>();
				userCarPositionAi.BeginMoveTargetPosition(firstBackward.transform, userCarPositionAi.pointCondition, FinishFirstLevelAnimation);
			}
		}
		else if(Main.Sington().GetUserData().nowlevel == 3)
		{
			Invoke("ShowTipLevel3", 0.5f);
		}
	}

	/// <summary>
	/// Completion callback for the automatic backward move in CheckFirstLevelAnimation; it hands
	/// control back to the player before showing the first tip.
	/// </summary>
	public void FinishFirstLevelAnimation()
	{
		userCar.canControl = true; 
		ShowTipLevel1();
	}

	void ShowTipLevel1()
	{
		GameObject.Instantiate(Resources.Load("TipLevel1"));
	}

	void ShowTipLevel2()
	{
		GameObject.Instantiate(Resources.Load("TipLevel2"));
	}

	void ShowTipLevel2_2()
	{
		GameObject.Instantiate(Resources.Load("TipLevel2_2"));
	}

	void ShowTipLevel3()
	{
		GameObject.Instantiate(Resources.Load("TipLevel3"));
	}

	void ShowTipLevel3_2()
	{
		GameObject.Instantiate(Resources.Load("TipLevel3_2"));
	}

	public GDECarData nowCarData;

	/// <summary>
	/// Reloads the level through Loading when a daytime layout is opened in a "Night" scene or a
	/// night layout in a "Day" scene. The minimap's day or night mode follows the layout.
	/// </summary>
	void Awake()
	{
		levelTrashcanCreator = TrashcanCreator.LoadLevelTrashcanCreator(Main.Sington().GetUserData().nowlevel);
		if(levelTrashcanCreator.GetIsDayTime() && Application.loadedLevelName.Contains("Night") ||
			!levelTrashcanCreator.GetIsDayTime() && Application.loadedLevelName.Contains("Day"))
		{
			Loading.LoadGameLevel();
			Debug.LogError("Error Level Data");
		}
		uiCtrl.gameMap.ToggleDayTimeMap(levelTrashcanCreator.GetIsDayTime());
		level = Main.Sington().GetUserData().nowlevel;
	}

	void Start()
	{
		// Each name registered here matches a handler method of this class with the same name.
		NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
		NotificationCenter.DefaultCenter.AddObserver(this,"BusPeopleGoInOver");
		NotificationCenter.DefaultCenter.AddObserver(this,"MissionComplete");
		NotificationCenter.DefaultCenter.AddObserver(this,"HitSomeThing");
		NotificationCenter.DefaultCenter.AddObserver(this,"RideCar");
		NotificationCenter.DefaultCenter.AddObserver(this,"UnRideCar");
		NotificationCenter.DefaultCenter.AddObserver(this,"ClearTrash");
		NotificationCenter.DefaultCenter.AddObserver(this,"CheckTrashmasterRemainCapacity");
		NotificationCenter.DefaultCenter.AddObserver(this,"TimeToClearTrash");
		NotificationCenter.DefaultCenter.AddObserver(this,"NotEnoughSpaceToColloceNextTrashcan");
		NotificationCenter.DefaultCenter.AddObserver(this,"TrashmasterEmptyWarning");
		NotificationCenter.DefaultCenter.AddObserver(this,"TriggerDeathHole");
		NotificationCenter.DefaultCenter.AddObserver(this,"CheckFirstLevelAnimation");

		Invoke("PlayMusic", 0.1f);

		if (!EditorLevel)
		{
            // Outside editor levels, the layout prefab "Level/Level{n}" is instantiated and
            // replaces the creator that Awake found, and the time limit comes from the level data.
            levelTrashcanCreator = ((GameObject)GameObject.Instantiate(
                    Resources.Load("Level/Level" + Main.Sington().GetUserData().nowlevel)
                )).GetComponent<TrashcanCreator>();
			time = Main.Sington().GetNowLevelData(level).Time;
		}
		else
		{
			time = 1f;
		}

		// The start point only places the spawned car and is destroyed once the car has been
		// created.
		GameObject startPoint = levelTrashcanCreator.transform.FindChild("CarStartPoint").gameObject;

		GameObject busObj = (GameObject)GameObject.Instantiate(Resources.Load("Bus/" + Main.Sington().GetUserData().nowcar), startPoint.transform.position,
			                startPoint.transform.rotation);

		// The car's data record supplies the container prefab key, so it has to be fetched before
		// the container is instantiated.
		Main.Sington().GetGameDate().TryGetCustom(Main.Sington().GetUserData().nowcar, out nowCarData);


		GameObject trashMaster = (GameObject)GameObject.Instantiate(Resources.Load("Bus/" +
			nowCarData.current_master.Key));
		// The container is parented under the car's "Chassis/ContainerPosition" and zeroed
		// locally, so it rides with the chassis.
		trashMaster.transform.parent = busObj.transform.FindChild("Chassis/ContainerPosition");
		trashMaster.transform.localPosition = Vector3.zero;
		trashMaster.transform.localRotation = Quaternion.identity;

		trashmasterAnimator = busObj.GetComponentInChildren<TrashmasterCarAnimator>();
		trashmasterAnimator.Init();
		trashmasterAnimator.gameRule = this;
		trashmasterSpecialCameraView = busObj.GetComponentInChildren<SpecialCameraView>(); 
		userCar = busObj.GetComponent<RCCCarControllerV2>();

		followCamera.target = busObj.transform;
		followCamera.UpdateCamera(true);

		Destroy(startPoint);

		finalPoint = GameObject.FindGameObjectWithTag("FinalPoint");
		trafficCtrlCenter.playerTarget = busObj.transform;

		// On level 2, a container that is already full shows the first tip and any other load
		// shows the second, one second after start.
		if (Main.Sington().GetUserData().nowlevel == 2)
		{
			if (levelMissionInfo.trashmasterCurrentTrashWeightValue >= levelMissionInfo.trashmasterFullCapacityValue)
			{
				Invoke("ShowTipLevel2", 1f);
			}
			else
			{
				Invoke("ShowTipLevel2_2", 1f);
			}
		}
	}

	void PlayMusic()
	{
		MasterAudio.StartPlaylist("InGame");
		MasterAudio.TriggerRandomPlaylistClip();
	}

	/// <summary>
	/// The clock is held while the container is acting, collecting or clearing trash, so those
	/// animations cost no time. The isFail check makes the time-out fire only once, and time is
	/// clamped to 0 for the HUD.
	/// </summary>
	void Update()
	{
		if (!EditorLevel)
		{
			if (time > 0)
			{
				if (   trashmasterAnimator.trashmaster.inActionState
				    || trashmasterAnimator.trashmaster.inClearTrashState
				    || trashmasterAnimator.trashmaster.inCollectingTrashState)
				{
				}
				else
				{
					time -= Time.deltaTime;
				}
			}
		}
		else
		{
			time += Time.deltaTime;
		}

		if (time <= 0 && !isFail)
		{
			time = 0;
			isFail = true;
			uiCtrl.ShowInfo("Time Out!");
			// DOVirtual.DelayedCall ignores time scale by default, so the fail screen opens one
			// second later.
			DOVirtual.DelayedCall(1f, ShowFail);
			MasterAudio.PlaySound("TimeOut", 1);
		}
	}

	void ShowFail()
	{
		// The fail screen stops the game clock, and the handlers that leave the level set it back
		// to 1.
		Time.timeScale = 0;
		uiCtrl.OpenFail();
	}

	/// <summary>
	/// When the park is complete, the player loses control and the view switches to "Camera2".
	/// BusPeopleGoInOver gives control back and restores the camera the player had selected.
	/// </summary>
	void ParkComplete(NotificationCenter.Notification note)
	{
		followCamera.ChangeCameraByName("Camera2");
		userCar.canControl = false;
	}

	public void TriggerDeathHole(NotificationCenter.Notification note)
	{
	}

	void BusPeopleGoInOver(NotificationCenter.Notification note)
	{
		userCar.canControl = true;
		followCamera.ChangeCameraByName(cameraList[nowCameraIndex]);
	}
	/// <summary>
	/// The game is frozen at once. The win screen still opens two seconds later, because the
	/// delayed call runs in unscaled time.
	/// </summary>
	void MissionComplete(NotificationCenter.Notification note)
	{
		hasWin = true;
		Time.timeScale = 0;
	MasterAudio.StopAllPlaylists();
	MasterAudio.PlaySound("LevelComplete");
		DOVirtual.DelayedCall(2f, ShowWinUI);
	}

	void RideCar(NotificationCenter.Notification note)
	{
		player.SetActive(false);
		// The notification carries the RideTriger under the key "RideCar"; the camera follows that
		// trigger's car while the walking player is hidden.
		followCamera.target = ((RideTriger)note.data["RideCar"]).car.transform;
		followCamera.ChangeCameraByName("Camera2");
	}

	void UnRideCar(NotificationCenter.Notification note)
	{
		player.SetActive(true);
		followCamera.target = player.transform;
		player.transform.position = ((RideTriger)note.data["RideCar"]).transform.position;
		followCamera.ChangeCameraByName("Camera1");
	}

	/// <summary>
	/// Earns one star for each threshold that the remaining time beats, and each star adds 0.3 s to
	/// the delay before the "winOver" tween. With time 50 and thresholds 40, 30 and 60, the player
	/// gets 2 stars and a 1.6 s delay. Money is paid only for stars above the level's best so far:
	/// best 1, now 2, level money 50 gives 50.
	/// </summary>
	void ShowWinUI()
	{
		hasWin = true;
		uiCtrl.OpenWin();
		UITween.SetTweenHide("winOver");

		UITween.SetTweenHide("Star1");
		UITween.SetTweenHide("Star2");
		UITween.SetTweenHide("Star3");
		int star = 0;
		float val = 1f;

		if (time > Main.Sington().GetNowLevelData(level).g1st)
		{
			val += 0.3f;
			UITween.ShowTween("Star1");
			star++;
		}
		if (time > Main.Sington().GetNowLevelData(level).g2st)
		{
			UITween.ShowTween("Star2");
			val += 0.3f;
			star++;
		}
		if (time > Main.Sington().GetNowLevelData(level).g3st)
		{
			UITween.ShowTween("Star3");
			val += 0.3f;
			star++;
		}
		int addMoney = 0;
		int addStar = 0;

		if (star > Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars)
		{
			addStar = star - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars;
			addMoney = (star - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars) *
			           Main.Sington().GetNowLevelData(level).money;
			Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars = star;
		}
		// The next level, where there is one, is unlocked on every win, even with no stars.
		if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1) != null)
			Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1).isunlcok = true;

		// The trash bonus counts the mission's collected value when the factory area reports a
		// park area, and the container's current load otherwise.
		float totalTrashValue = 0;
		if(trashmasterAnimator.trashmaster.factoryAreaTrigger.ExistParkArea())
		{
			totalTrashValue = levelMissionInfo.missionCurrentValue;
		}
		else
		{
			totalTrashValue = levelMissionInfo.trashmasterCurrentTrashWeightValue;
		}
		uiCtrl.SetWinInfo(addMoney, (int)totalTrashValue * (int)Main.Sington().GetNowLevelData(level).bounsRatio, "x" + addStar.ToString(), "x"
			+ Main.Sington().GetNowLevelData(level).money, "x" + ((int)totalTrashValue).ToString(),
			"x" + ((int)(Main.Sington().GetNowLevelData(level).bounsRatio)).ToString());

		// Adds the star money plus the trash value times the bonus ratio, truncated to an int, to
		// the saved balance.
		Main.Sington().GetUserData().money += addMoney + (int)(totalTrashValue * Main.Sington().GetNowLevelData(level).bounsRatio);
		DOVirtual.DelayedCall(val, () =>
			{
				UITween.ShowTween("winOver");
			});
		// Starts the "ToBuyNewCar" tween at most once, and only when some locked car is now
		// affordable with the new balance.
		List<string> carkeys = Main.Sington().GetKeysBySchema("Car");
		for (int i = 0; i < carkeys.Count; i++)
		{
			GDECarData carData;
			GDEDataManager.DataDictionary.TryGetCustom(carkeys[i], out carData);
			if (!carData.isunlcok && Main.Sington().GetUserData().money >= carData.money)
			{
				DOVirtual.DelayedCall(val, () => { UITween.ShowTween("ToBuyNewCar"); });
				break;
			}
		}


	}

	void HitSomeThing(NotificationCenter.Notification note)
	{
		// Each hit costs 3 seconds and may push time below zero; Update then clamps it to 0 and
		// fails the level.
		time -= 3;
		UITween.ShowTween("SubTime");
	}

	/// <summary>
	/// Camera cycling is ignored while the player has no control of the car.
	/// </summary>
	public void CameraNextChange()
	{
		if (!userCar.canControl)
		{
			return;
		}
		NextCameraView(1);
	}

	#region special Action Camera Tool

	/// <summary>
	/// Reset goes back to the list camera through NextCameraView(0) and snaps it into place. The
	/// two trash actions switch to their camera view only when the container has a special view of
	/// that name.
	/// </summary>
	public void ToggleActionCameraView(ActionFlags actionViewFlag)
	{
		switch (actionViewFlag)
		{
			case ActionFlags.Reset:
				NextCameraView(0);
				followCamera.UpdateCamera(true);
				break;
			case ActionFlags.CollectTrashAction:
				if (CheckSpecialViewName(collectTrashActionCameraViewName))
				{
					followCamera.ChangeCameraByName(collectTrashActionCameraViewName);
				}
				break;
			case ActionFlags.ClearTrashAction:
				if (CheckSpecialViewName(clearTrashActionCameraViewName))
				{
					followCamera.ChangeCameraByName(clearTrashActionCameraViewName);
				}
				break;
		}
	}

	/// <summary>
	/// While a collect or clear action view is showing, only a step of 0 gets through. A step of 0
	/// on the connect-trashcan view becomes a step of 1, so that view is left instead of shown
	/// again.
	/// </summary>
	public void NextCameraView(int nextStep = 1)
	{
		if(followCamera.cameraName == collectTrashActionCameraViewName ||
			followCamera.cameraName == clearTrashActionCameraViewName)
		{
			if(nextStep != 0)
			{
				return;
			}
		}
		if(cameraList[nowCameraIndex] == connectTrashcanActionCameraviewName &&
			nextStep == 0)
		{
			nextStep = 1;
		}
		nowCameraIndex += nextStep;
		SetCameraView(nowCameraIndex);
	}

	/// <summary>
	/// The index wraps, so with 3 views, index 2 plus 1 gives 0. A name that matches a special view
	/// reparents the camera and is not passed to ChangeCameraByName. If ChangeCameraByName rejects
	/// a name, the next view is tried. The first view and the connect view snap into place.
	/// </summary>
	public void SetCameraView(int targetCameraView)
	{
		nowCameraIndex = targetCameraView;
		nowCameraIndex %= cameraList.Length;
		if(!CheckSpecialViewName(cameraList[nowCameraIndex]))
		{
			if (!followCamera.ChangeCameraByName(cameraList[nowCameraIndex]))
			{
				NextCameraView(1);
			}
			else if (followCamera.cameraName == firstCameraViewName ||
				followCamera.cameraName == connectTrashcanActionCameraviewName)
			{
				followCamera.UpdateCamera(true);
			}
		}
	}

	/// <summary>
	/// Asks the container for a special view of this name. When it has one, the camera is attached
	/// under that view's transform. When it has none, the camera goes back to its normal parent,
	/// but only if a special view was active.
	/// </summary>
	bool CheckSpecialViewName(string targetViewName)
	{
		SpecialView targetSpecialView = trashmasterSpecialCameraView.SetSpecialView(targetViewName, true);
		if(targetSpecialView != null)
		{
			SetCameraParent(targetSpecialView);
			return true;
		}
		else
		{
			if (currentSpecialView != null)
			{
				SetCameraParent(null);
			}
			return false;
		}
	}

	void SetCameraParent(SpecialView targetSpecialView)
	{
		if(targetSpecialView == null)
		{
			cameraTransform.parent = cameraNormalParent;
			cameraTransform.localPosition = Vector3.zero;
			cameraTransform.localRotation = Quaternion.identity;
		}
		else
		{
			cameraTransform.parent = targetSpecialView.targetTransform;
			cameraTransform.localPosition = Vector3.zero;
			cameraTransform.localRotation = Quaternion.identity;
		}
		currentSpecialView = targetSpecialView;
	}
	#endregion

	/// <summary>
	/// The sender must be the ParkArea the truck stopped in, and the animator gets that area's
	/// transform. When there is no button to show, ToggleClearTrashToggle returns false and
	/// clearing starts at once.
	/// </summary>
	public void ClearTrash(NotificationCenter.Notification note)
	{
		ParkArea targetTrigger = (ParkArea)note.sender;
		trashmasterAnimator.currentStopStageTransform = targetTrigger.transform;
		if(!uiCtrl.ToggleClearTrashToggle(true))
		{
			ClearTrashButtonClick();		
		}
	}

	public void ClearTrashButtonClick()
	{
		HideClearTrashButton(null);
		trashmasterAnimator.ClearTrash();
	}

	public void CheckTrashmasterRemainCapacity(NotificationCenter.Notification note)
	{
		// Warns when the space left is smaller than the heaviest trashcan: capacity 10, load 7 and
		// heaviest can 4 leave 3, which is under 4, so the warning shows.
		if (levelMissionInfo.trashmasterFullCapacityValue - levelMissionInfo.trashmasterCurrentTrashWeightValue < trashcanLoader.GetMaximunTrashWeight())
		{
			TimeToClearTrash(null);
		}
	}

	/// <summary>
	/// Capacity text tips appear only from level 4 on, after a delay.
	/// </summary>
	public void TimeToClearTrash(NotificationCenter.Notification note)
	{
		if(Main.Sington().GetUserData().nowlevel > 3)
		{
			DOVirtual.DelayedCall(timeToclearTrashStrDelay, ()=>
				{
					trashmasterCapacityTips.ShowTip(timeToClearTrashStr);
				});
		}
	}

	/// <summary>
	/// This only acts when the container is full: level 3 shows a tip prefab, and level 4 and above
	/// show the delayed capacity text.
	/// </summary>
	public void NotEnoughSpaceToColloceNextTrashcan(NotificationCenter.Notification note)
	{
		if(levelMissionInfo.trashmasterCurrentTrashWeightValue >= levelMissionInfo.trashmasterFullCapacityValue)
		{
			if(Main.Sington().GetUserData().nowlevel == 3)
			{
				ShowTipLevel3_2();
			}
			else if(Main.Sington().GetUserData().nowlevel > 3)
			{
				DOVirtual.DelayedCall(notEnoughSpaceStrDelay, ()=>
					{
						trashmasterCapacityTips.ShowTip(notEnoughSpaceToColloceNextTrashcanStr);
					});
			}
		}
	}

	public void TrashmasterEmptyWarning(NotificationCenter.Notification note)
	{
		if(trashmasterCapacityTips.infoTextMesh.text != emptyTrashmasterCurrentTrashWeight ||
			!trashmasterCapacityTips.IsTweening())

		if(Main.Sington().GetUserData().nowlevel > 3)
		{
			DOVirtual.DelayedCall(emptyTrashmasterStrDelay, ()=>
				{
					trashmasterCapacityTips.ShowTip(emptyTrashmasterCurrentTrashWeight);
				});
		}
	}

	public void HideClearTrashButton(NotificationCenter.Notification note)
	{
		uiCtrl.ToggleClearTrashToggle(false);
	}

	/// <summary>
	/// Ignored while the player has no control of the car or after a win.
	/// </summary>
	public void ShowPause()
	{ if (!userCar.canControl)
		{
			return;
		}
		if(hasWin)
		{
			return;
		}
		Time.timeScale = 0;
		uiCtrl.OpenPause();
	}

	public void HidePause()
	{
		Time.timeScale = 1;
		uiCtrl.ClosePause();
	}


	public void ChangeMusic()
	{
		MasterAudio.TriggerNextPlaylistClip();
	}

	public void OnMenu()
	{
		Time.timeScale = 1;
		Loading.LoadScene("Cover", "Loading");
	}

	public void OnLevelSelect()
	{
		Time.timeScale = 1;
		Loading.LoadScene("LevelSelect", "Loading");
	}

	public void OnReset()
	{
		Time.timeScale = 1;
		Loading.LoadScene(Application.loadedLevelName, "Loading");
	}

	/// <summary>
	/// Without a next level, this returns to the cover; otherwise it moves the saved level forward
	/// and goes to the garage.
	/// </summary>
	public void OnNextLevel()
	{
		Time.timeScale = 1;
		if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1) == null)
		{
			Loading.LoadScene("Cover", "Loading");
			return;
		}
		Main.Sington().GetUserData().nowlevel++;
        OnGarage();
	}

	public void OnGarage()
	{
		Time.timeScale = 1;
		Loading.LoadScene("Garage", "Loading");
	}

	#region load Level Data

	public bool hasCheckFirstCarBackward;
	public float firstCarBackwardDuration = 3f;

	#endregion

	/// <summary>
	/// Returns an empty string for an empty list, and addNextLine puts a newline between entries
	/// but never after the last.
	/// </summary>
	public string StringArrayMeessage(List<string> array, bool addNextLine)
	{
		string result = string.Empty;
		for(int i = 0;i < array.Count;i ++)
		{
			result += array[i];
			if(i != array.Count - 1 && addNextLine)
			{
				result += "\n";
			}
		}
		return result;
	}
}
