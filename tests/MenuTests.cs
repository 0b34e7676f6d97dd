/*
 * Tests the menus and controls around a level: pause, the ways out of a level, camera views,
 * control schemes, level tips, riding another car, the cover screen and the coin counter. Each
 * test starts from World.Setup and reuses LevelTests.StartLevel and LevelTests.Exists; tests that
 * check several cases call World.Setup again between them. AssertLoadsThroughLoading checks that a
 * scene change first reaches the Loading scene and then, one frame later, its target.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Pause and leave, camera, control scheme, level tips, riding, cover and coins.
/// </summary>
public class MenuTests
{
    public MenuTests()
    {
        World.Setup();
    }

    static void AssertLoadsThroughLoading(string scene)
    {
        // Up to 100 frames are allowed to reach Loading; the target itself must follow in exactly
        // one more frame.
        for (int frame = 0; frame < 100 && Application.loadedLevelName != "Loading"; frame++)
        {
            World.Run(World.Step);
        }
        Assert.Equal("Loading", Application.loadedLevelName);
        World.Run(World.Step);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    static Cover OpenCover()
    {
        Loading.LoadScene("Cover", "Loading");
        // Three frames are enough for the Cover scene and its Cover component to come up.
        World.Run(3 * World.Step);
        return UnityEngine.Object.FindObjectsOfType<Cover>(false).Single();
    }

    static bool Shown(string tweenName)
    {
        // activeInHierarchy is used so a tween under a hidden parent counts as not shown.
        return UnityEngine.Object.FindObjectsOfType<UITween>(true).Single(t => t.tweenName == tweenName).gameObject.activeInHierarchy;
    }

    [Fact]
    public void Pause_StopsTimeAndAReopenOutlastsTheClose()
    {
        CarParkGameRule rule = LevelTests.StartLevel(2);
        rule.ShowPause();
        // Pausing freezes the game through the time scale.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("Pause"));

        rule.HidePause();
        Assert.Equal(1f, Time.timeScale);
        World.Run(0.5f);
        // Half a second after HidePause the panel is still active while it closes.
        Assert.True(rule.uiCtrl.pause.activeSelf);
        // Reopening during the close must win: after the close would have ended, the panel is
        // still shown.
        rule.ShowPause();
        World.Run(1f);
        Assert.True(Shown("Pause"));

        rule.HidePause();
        World.Run(1.1f);
        // Left alone, the close finishes within 1.1 s.
        Assert.False(rule.uiCtrl.pause.activeSelf);
        rule.userCar.canControl = false;
        // ShowPause must do nothing while the car can't be controlled or after a win.
        rule.ShowPause();
        rule.userCar.canControl = true;
        rule.hasWin = true;
        rule.ShowPause();
        Assert.False(rule.uiCtrl.pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Leave_EachWayReachesItsSceneThroughLoading()
    {
        // Each case gives the way out, the level to start, and the scene that must follow; leaving
        // level 4 by OnNextLevel returns to Cover.
        var ways = new (Action<CarParkGameRule> leave, int level, string scene)[]
        {
            (rule => rule.OnMenu(), 2, "Cover"),
            (rule => rule.OnLevelSelect(), 2, "LevelSelect"),
            (rule => rule.OnReset(), 2, "Night"),
            (rule => rule.OnGarage(), 2, "Garage"),
            (rule => rule.OnNextLevel(), 4, "Cover"),
        };
        foreach (var way in ways)
        {
            World.Setup();
            CarParkGameRule rule = LevelTests.StartLevel(way.level);
            rule.ShowPause();
            way.leave(rule);
            // Leaving from a paused game must restore the time scale to 1.
            Assert.Equal(1f, Time.timeScale);
            AssertLoadsThroughLoading(way.scene);
        }
        // The last case used OnNextLevel on level 4, which must leave the stored level at 4.
        Assert.Equal(4, Main.Sington().GetUserData().nowlevel);
        World.Setup();
        LevelTests.StartLevel(2).OnNextLevel();
        // From level 2, OnNextLevel stores level 3 and goes by way of the Garage.
        Assert.Equal(3, Main.Sington().GetUserData().nowlevel);
        AssertLoadsThroughLoading("Garage");
    }

    [Fact]
    public void Camera_CyclesTheListAndHoldsTheActionView()
    {
        CarParkGameRule rule = LevelTests.StartLevel(2);
        // The entry named Nothing is skipped, so from view 0 the next view is 2, and the one after
        // wraps to 0.
        rule.cameraList = new[] { "Camera1", "Nothing", "Cab" };
        Transform views = rule.userCar.transform;
        rule.CameraNextChange();
        Assert.Equal(2, rule.nowCameraIndex);
        Assert.Same(views.Find("CabView"), rule.cameraTransform.parent);
        rule.CameraNextChange();
        Assert.Equal(0, rule.nowCameraIndex);
        Assert.Same(rule.cameraNormalParent, rule.cameraTransform.parent);
        Assert.Equal("Camera1", rule.followCamera.cameraName);
        rule.userCar.canControl = false;
        // No view change is allowed while the car can't be controlled.
        rule.CameraNextChange();
        Assert.Equal(0, rule.nowCameraIndex);
        rule.userCar.canControl = true;

        TrashcanConnectInfo bin = rule.levelTrashcanCreator.showedTrashcanInfo[0];
        // The hook is placed on the bin the same way LevelTests.PutHookAt does it, so a collect
        // begins.
        views.position = bin.transform.position - (rule.trashmasterAnimator.trashmaster.connectedTrashcanParentTransform.position - views.position);
        World.Run(1.2f);
        // During a collect the switch goes to the Collect view, which ends by itself once the
        // action is over.
        rule.CameraNextChange();
        Assert.Equal("Collect", rule.followCamera.cameraName);
        Assert.Same(views.Find("CollectView"), rule.cameraTransform.parent);
        World.Run(1.5f);
        Assert.Equal("Camera1", rule.followCamera.cameraName);
        Assert.Same(rule.cameraNormalParent, rule.cameraTransform.parent);
    }

    [Fact]
    public void ControlScheme_SavedOneShowsAndAChoiceSwitchesAtOnce()
    {
        // A saved CtrlType of 1 must show the second of the three control sets.
        PlayerPrefs.SetInt("CtrlType", 1);
        CarParkGameRule rule = LevelTests.StartLevel(2);
        Assert.Equal(new[] { false, true, false }, rule.uiCtrl.ctrls.Select(c => c.activeSelf));

        UnityEngine.Object.FindObjectsOfType<CtrlChoose>(true).Single(c => c.buttonType == 2).OnButtonClick();
        Assert.Equal(new[] { false, false, true }, rule.uiCtrl.ctrls.Select(c => c.activeSelf));
        // After the click, GetButtonType(-1) must report the chosen scheme 2.
        Assert.Equal(2, CtrlChoose.GetButtonType(-1));

        // A later value of 7 written straight to the prefs must not change the scheme on
        // HidePause.
        PlayerPrefs.SetInt("CtrlType", 7);
        rule.HidePause();
        Assert.Equal(new[] { false, false, true }, rule.uiCtrl.ctrls.Select(c => c.activeSelf));
    }

    [Fact]
    public void Tips_OfTheFirstLevels()
    {
        CarParkGameRule rule = LevelTests.StartLevel(1);
        // Level 1 holds the controls while the truck drives itself forward, then hands them over
        // and shows its tip.
        Assert.False(rule.userCar.canControl);
        World.Run(3f);
        Assert.True(rule.userCar.canControl);
        Assert.InRange(rule.userCar.transform.position.z, 25f, 26f);
        Assert.True(LevelTests.Exists("TipLevel1(Clone)"));

        // Level 2's tip depends on the load when it appears: a loaded truck gets TipLevel2, an
        // empty one TipLevel2_2.
        foreach (float load in new[] { 0f, 60f })
        {
            World.Setup();
            Main.Sington().GetUserData().nowlevel = 2;
            Loading.LoadGameLevel();
            // The load is set after two frames, before the tip is chosen within the next 1.5 s.
            World.Run(2 * World.Step);
            World.Rule.levelMissionInfo.trashmasterCurrentTrashWeightValue = load;
            World.Run(1.5f);
            Assert.Equal(load > 0, LevelTests.Exists("TipLevel2(Clone)"));
            Assert.Equal(load == 0, LevelTests.Exists("TipLevel2_2(Clone)"));
        }

        World.Setup();
        LevelTests.StartLevel(3);
        World.Run(0.5f);
        Assert.True(LevelTests.Exists("TipLevel3(Clone)"));
    }

    [Fact]
    public void Ride_HidesThePlayerAndFollowsTheCarUntilGettingOut()
    {
        CarParkGameRule rule = LevelTests.StartLevel(2);
        RideTriger trigger = World.Make<RideTriger>("RideTriger", null, 5, 5);
        trigger.car = World.Place("Car", null, 8, 8).gameObject;

        // The trigger handlers are called with a null collider.
        trigger.SendMessage("OnTriggerEnter", null);
        Assert.False(rule.player.activeSelf);
        Assert.Same(trigger.car.transform, rule.followCamera.target);
        Assert.Equal("Camera2", rule.followCamera.cameraName);

        trigger.SendMessage("OnTriggerExit", null);
        Assert.True(rule.player.activeSelf);
        // Getting out puts the player at the trigger and gives the camera back to the player.
        Assert.Equal(trigger.transform.position, rule.player.transform.position);
        Assert.Same(rule.player.transform, rule.followCamera.target);
        Assert.Equal("Camera1", rule.followCamera.cameraName);
    }

    [Fact]
    public void Cover_TogglesSettingsPlayAndScreen()
    {
        // Music volume 0 must show the music toggle off, and a 1920x1080 screen must be set to
        // 1280x720 when the cover opens.
        PersistentAudioSettings.MusicVolume = 0;
        Screen.width = 1920;
        Screen.height = 1080;
        Cover cover = OpenCover();
        Assert.True(cover.sound.isOn);
        Assert.False(cover.music.isOn);
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        Assert.True(Shown("Cover"));

        // Sound off sets the mixer volume to 0 and music on sets the music volume to 1.
        cover.OnSound(false);
        cover.OnMusic(true);
        Assert.Equal((0f, 1f), (PersistentAudioSettings.MixerVolume, PersistentAudioSettings.MusicVolume));

        cover.OnSetting();
        Assert.True(Shown("Setting"));
        // A second OnSetting closes the panel, which is gone half a second later.
        cover.OnSetting();
        World.Run(0.5f);
        Assert.False(Shown("Setting"));
        cover.OnSetting();
        // Opening, closing and waiting out the close leaves the panel ready to open again.
        cover.OnCloseSetting();
        World.Run(0.5f);
        cover.OnSetting();
        Assert.True(Shown("Setting"));

        // With no CtrlType saved in this fresh world Play leads to Help; once one is saved it
        // leads to Garage.
        cover.OnPlayer();
        AssertLoadsThroughLoading("Help");
        PlayerPrefs.SetInt("CtrlType", 0);
        OpenCover().OnPlayer();
        AssertLoadsThroughLoading("Garage");
    }

    [Fact]
    public void Coins_ShowsSeparatedMoneyRedrawnOnChange()
    {
        Main.Sington().GetUserData().money = 1234567;
        Coins coins = OpenCover().GetComponentInChildren<Coins>();
        World.Run(0.1f);
        // Money is drawn with thousands separators.
        Assert.Equal("1,234,567", coins.text.text);

        // Overwriting the text and waiting shows the label is only redrawn when the money changes.
        coins.text.text = "drawn";
        World.Run(0.6f);
        Assert.Equal("drawn", coins.text.text);
        Main.Sington().GetUserData().money = 5;
        World.Run(0.6f);
        Assert.Equal("5", coins.text.text);

        coins.OnShop();
        AssertLoadsThroughLoading("Shop");
    }
}
