/*
 * Drives whole levels through the World harness and checks the game's rules: starting a level, the
 * clock, hits, bin waves, collecting, unloading and winning. xUnit builds a new instance for each
 * test, so the constructor's World.Setup gives each test a fresh world, and tests that loop over
 * several levels call World.Setup again before each start. StartLevel stores the level in the user
 * data, loads it and runs half a second so World.Rule is ready; PlayUntil and PutHookAt then act
 * on that rule. Test parallelization is turned off for the assembly because the tests share static
 * state such as the Main singleton, Console.Error and Time.timeScale.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A level as the example starts and plays it.
/// </summary>
public class LevelTests
{
    public LevelTests()
    {
        World.Setup();
    }

    internal static CarParkGameRule StartLevel(int level)
    {
        // The level is stored in the user data before loading, so the load picks it up from there.
        Main.Sington().GetUserData().nowlevel = level;
        Loading.LoadGameLevel();
        // Half a second of simulated time lets the scene load and the rule start; callers read
        // World.Rule right after.
        World.Run(0.5f);
        return World.Rule;
    }

    static void PlayUntil(Func<bool> done)
    {
        // One Player instance drives every frame of the run.
        Player player = new Player();
        // The 10000-frame cap turns a level that never finishes into a failed assertion below
        // instead of an endless loop.
        for (int frame = 0; frame < 10000 && !done(); frame++)
        {
            World.Run(World.Step, player);
        }
        Assert.True(done());
    }

    internal static bool Exists(string name)
    {
        // Passing false leaves inactive objects out, so a hidden tip counts as absent.
        return UnityEngine.Object.FindObjectsOfType<Transform>(false).Any(t => t.name == name);
    }

    static void PutHookAt(CarParkGameRule rule, Vector3 target)
    {
        Transform truck = rule.userCar.transform;
        // Shifts the truck by the hook's offset from it, so the hook lands on the target and the
        // truck keeps its rotation; a hook 2 ahead of a truck at z 20, sent to z 50, puts the
        // truck at z 48.
        truck.position = target - (rule.trashmasterAnimator.trashmaster.connectedTrashcanParentTransform.position - truck.position);
    }

    [Fact]
    public void StartLevel_PutsTruckAtStartWithClockMusicAndMap()
    {
        // Level 2 must open the Night scene and the night half of the map.
        CarParkGameRule rule = StartLevel(2);

        Assert.Equal("Night", Application.loadedLevelName);
        Assert.True(rule.uiCtrl.gameMap.nightMap.activeSelf);
        Assert.False(rule.uiCtrl.gameMap.dayMap.activeSelf);
        Assert.Equal("Truck1(Clone)", rule.userCar.name);
        Assert.Equal(20f, rule.userCar.transform.position.z);
        // The trashmaster must hang under the truck's Chassis/ContainerPosition child.
        Assert.Same(rule.userCar.transform.Find("Chassis/ContainerPosition"), rule.trashmasterAnimator.trashmaster.transform.parent);
        // The clock starts from 180 and half a second has already run, so it sits just under 180.
        Assert.InRange(rule.time, 179f, 180f);
        Assert.Equal("InGame", MasterAudio.Instance.playlistName);
    }

    [Fact]
    public void StartLevel_OnTheWrongSceneReloadsAndLogsTheError()
    {
        StringWriter errors = new StringWriter();
        TextWriter console = Console.Error;
        // Errors go to a StringWriter so the log can be searched afterwards.
        Console.SetError(errors);
        Main.Sington().GetUserData().nowlevel = 2;
        // Opening Day while level 2 is stored is the mismatch that must be logged and reloaded as
        // Night.
        Loading.LoadScene("Day", "Loading");
        World.Run(0.5f);
        // Standard error is restored before any assertion, so a failing assertion cannot leave it
        // redirected.
        Console.SetError(console);

        Assert.Contains("Error Level Data", errors.ToString());
        Assert.Equal("Night", Application.loadedLevelName);
    }

    [Fact]
    public void Clock_CountsDownStopsDuringActionsAndTimesOut()
    {
        CarParkGameRule rule = StartLevel(2);
        World.Run(1f);
        // After 1.5 s the clock holds 178.5 s, shown as minutes and whole seconds: 02:58.
        Assert.Equal("02:58", rule.uiCtrl.gameTimeText.text);

        // A one-unit jump in z, read two frames later, must show as 72KM/H.
        rule.userCar.transform.position += new Vector3(0, 0, 1);
        World.Run(2 * World.Step);
        Assert.Equal("72KM/H", rule.uiCtrl.carSpeedText.text);

        // While the trashmaster is in an action the clock must not move at all.
        rule.trashmasterAnimator.trashmaster.inActionState = true;
        float time = rule.time;
        World.Run(1f);
        Assert.Equal(time, rule.time);

        rule.trashmasterAnimator.trashmaster.inActionState = false;
        // With half a second left, one second is enough to hit zero; the display then stops at
        // 00:00 instead of going negative.
        rule.time = 0.5f;
        World.Run(1f);
        Assert.Equal("Time Out!", rule.uiCtrl.infoText.text);
        Assert.Contains("TimeOut", MasterAudio.Instance.playedSounds);
        Assert.Equal("00:00", rule.uiCtrl.gameTimeText.text);
        // The fail panel appears only after a further delay and freezes the game by setting the
        // time scale to 0.
        World.Run(0.6f);
        Assert.True(rule.uiCtrl.fail.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Clock_OfAnEditorLevelCountsUp()
    {
        CarParkGameRule rule = StartLevel(2);
        // An editor level counts up instead of down, so 5 s plus one second gives about 6.
        rule.EditorLevel = true;
        rule.time = 5f;
        World.Run(1f);
        Assert.InRange(rule.time, 5.9f, 6.1f);
    }

    [Fact]
    public void Hit_CostsThreeSecondsAndShowsSubTime()
    {
        CarParkGameRule rule = StartLevel(2);
        float time = rule.time;
        // A default Collision sent by SendMessage stands for hitting something.
        rule.userCar.SendMessage("OnCollisionEnter", new Collision());

        Assert.Equal(time - 3f, rule.time);
        // Inactive tweens are included so Single always finds SubTime; its activeSelf then shows
        // whether it is on screen.
        Assert.True(UnityEngine.Object.FindObjectsOfType<UITween>(true).Single(t => t.tweenName == "SubTime").gameObject.activeSelf);
    }

    [Fact]
    public void Bins_AllWavesMadeHiddenAndTheNextShownUnderTheThreshold()
    {
        CarParkGameRule rule = StartLevel(3);
        TrashcanCreator creator = rule.levelTrashcanCreator;
        Assert.Equal(50f, creator.trashCurrentExitWeight);
        Assert.All(creator.showedTrashcanInfo, bin => Assert.Equal(0, bin.createdWaveCountIndex));
        Assert.All(creator.showedTrashcanInfo, bin => Assert.True(bin.enabled));
        Assert.All(creator.unShowedTrashcanInfoList, bin => Assert.False(bin.enabled));
        // Every bin, shown or waiting, must stand within 80 units of the trash factory.
        Assert.All(creator.showedTrashcanInfo.Concat(creator.unShowedTrashcanInfoList),
            bin => Assert.InRange(Vector3.Distance(bin.transform.position, rule.levelTrashcanCreator.currentLevelMap.trashfactoryTransform.position), 0f, 80f));

        // The list is copied first because clearing the last bin of wave 0 brings wave 1 into
        // showedTrashcanInfo, as asserted next.
        creator.showedTrashcanInfo.ToList().ForEach(bin => bin.targetTranscan.HasClear = true);
        // The next wave starts as soon as the last bin is cleared, with no frame run.
        Assert.Equal(1, creator.currentShowWaveIndex);
        Assert.Contains(creator.showedTrashcanInfo, bin => bin.createdWaveCountIndex == 1 && bin.enabled);
    }

    [Fact]
    public void Collect_RingFillsThenTheTruckLiftsTheBin()
    {
        CarParkGameRule rule = StartLevel(2);
        TrashcanConnectInfo bin = rule.levelTrashcanCreator.showedTrashcanInfo[0];
        Assert.True(bin.trashcanConnectArrow.gameObject.activeSelf);

        PutHookAt(rule, bin.transform.position);
        World.Run(0.5f);
        // Half a second in, the parking ring is only partly filled; two more seconds finish the
        // lift.
        Assert.InRange(bin.parkinfoCircle.bar.fillAmount, 0.3f, 0.7f);
        World.Run(2f);

        Assert.True(bin.targetTranscan.HasClear);
        Assert.False(bin.trashcanMiniMapPoint.enabled);
        // The truck started empty, so its load now equals exactly this bin's weight.
        Assert.Equal(bin.targetTranscan.trashWeight, rule.levelMissionInfo.trashmasterCurrentTrashWeightValue);
        Assert.False(rule.trashmasterAnimator.trashmaster.inActionState);
    }

    [Fact]
    public void Collect_ABinThatDoesNotFitAFullTruckWarns()
    {
        // Levels 3 and 4 reject a bin that does not fit in different ways: a tip prefab on 3, the
        // capacity text on 4.
        foreach (int level in new[] { 3, 4 })
        {
            // Each level needs a fresh world, since the constructor set up only the first.
            World.Setup();
            CarParkGameRule rule = StartLevel(level);
            // A load of 60 leaves no room for the first bin, so the hook must refuse it.
            rule.levelMissionInfo.trashmasterCurrentTrashWeightValue = 60f;
            TrashcanConnectInfo bin = rule.levelTrashcanCreator.showedTrashcanInfo[0];
            PutHookAt(rule, bin.transform.position);
            World.Run(2f);

            Assert.False(bin.trashcanConnectArrow.gameObject.activeSelf);
            Assert.False(bin.targetTranscan.HasClear);
            Assert.Equal(60f, rule.levelMissionInfo.trashmasterCurrentTrashWeightValue);
            if (level == 3)
            {
                Assert.True(Exists("TipLevel3_2(Clone)"));
            }
            else
            {
                Assert.Equal("No room\nfor this bin", rule.trashmasterCapacityTips.infoTextMesh.text);
            }
        }
    }

    [Fact]
    public void Collect_NearlyFullTruckSaysItIsTimeToUnload()
    {
        CarParkGameRule rule = StartLevel(4);
        // At 40 the bin still fits, and the load it brings triggers the nearly-full warning.
        rule.levelMissionInfo.trashmasterCurrentTrashWeightValue = 40f;
        TrashcanConnectInfo bin = rule.levelTrashcanCreator.showedTrashcanInfo[0];
        PutHookAt(rule, bin.transform.position);
        World.Run(3.5f);

        Assert.True(bin.targetTranscan.HasClear);
        Assert.Equal("Nearly full:\ntime to unload!", rule.trashmasterCapacityTips.infoTextMesh.text);
    }

    [Fact]
    public void Unload_ArrowsThenTheClearButtonMovesTheLoadToDelivered()
    {
        CarParkGameRule rule = StartLevel(2);
        DoorTrigger door = UnityEngine.Object.FindObjectsOfType<DoorTrigger>(false).Single();
        World.Run(World.Step);
        // The door arrow stays off while the truck is empty.
        Assert.False(door.arrow.activeSelf);

        rule.levelMissionInfo.trashmasterCurrentTrashWeightValue = 30f;
        World.Run(World.Step);
        // Any load switches the unload door's arrow on by the next frame.
        Assert.True(door.arrow.activeSelf);

        ParkArea parkArea = UnityEngine.Object.FindObjectsOfType<ParkArea>(false).Single();
        // Entering the park area on level 2 only offers the clear button; unloading waits for the
        // click.
        parkArea.SendMessage("OnTriggerEnter", rule.userCar.GetComponent<Collider>());
        Assert.True(rule.uiCtrl.clearTrashButton.gameObject.activeSelf);
        rule.ClearTrashButtonClick();
        Assert.True(rule.trashmasterAnimator.trashmaster.inClearTrashState);
        // The click snaps the truck onto the park area before unloading starts.
        Assert.Equal(parkArea.transform.position, rule.userCar.transform.position);
        World.Run(2.5f);

        // The whole load of 30 moves from the truck to the mission total and the truck is left
        // empty.
        Assert.Equal(30f, rule.levelMissionInfo.missionCurrentValue);
        Assert.Equal(0f, rule.levelMissionInfo.trashmasterCurrentTrashWeightValue);
        Assert.False(rule.trashmasterAnimator.trashmaster.inClearTrashState);
    }

    [Fact]
    public void Unload_StartsAtOnceWithoutAButtonAndWarnsAnEmptyTruck()
    {
        CarParkGameRule rule = StartLevel(4);
        ParkArea parkArea = UnityEngine.Object.FindObjectsOfType<ParkArea>(false).Single();
        // Level 4 unloads on entry, so an empty truck gets a warning instead.
        parkArea.SendMessage("OnTriggerEnter", rule.userCar.GetComponent<Collider>());
        World.Run(1.5f);
        Assert.Equal("Nothing to unload", rule.trashmasterCapacityTips.infoTextMesh.text);

        // With no clear button, entering with a load starts unloading in the same call, before any
        // frame runs.
        rule.uiCtrl.clearTrashButton = null;
        rule.levelMissionInfo.trashmasterCurrentTrashWeightValue = 20f;
        parkArea.SendMessage("OnTriggerEnter", rule.userCar.GetComponent<Collider>());
        Assert.True(rule.trashmasterAnimator.trashmaster.inClearTrashState);
    }

    [Fact]
    public void Win_PaysStarsAndTrashUnlocksTheNextLevel()
    {
        CarParkGameRule rule = StartLevel(1);
        PlayUntil(() => rule.hasWin);
        // The remaining time is set to 45 s once the win is reached; with that much time left the
        // level must pay exactly one star.
        rule.time = 45f;
        World.Run(2.5f);

        Assert.True(rule.uiCtrl.win.activeSelf);
        Assert.Equal(1, Main.Sington().GetNowLevelData(1).nowStars);
        Assert.Equal(100 + 60 * 2, Main.Sington().GetUserData().money);
        // Winning level 1 must unlock level 2.
        Assert.True(Main.Sington().GetNowLevelData(2).isunlcok);
        UITween[] tweens = UnityEngine.Object.FindObjectsOfType<UITween>(true);
        Assert.True(tweens.Single(t => t.tweenName == "Star1").gameObject.activeSelf);
        Assert.False(tweens.Single(t => t.tweenName == "Star2").gameObject.activeSelf);
        // The new-car offer stays hidden after an ordinary level.
        Assert.False(tweens.Single(t => t.tweenName == "ToBuyNewCar").gameObject.activeSelf);
    }

    [Fact]
    public void Win_OfTheLastLevelPaysAndOffersTheNewCar()
    {
        CarParkGameRule rule = StartLevel(4);
        PlayUntil(() => rule.uiCtrl.win.activeSelf);
        World.Run(2f);

        // Winning level 4 must give three stars and show the ToBuyNewCar offer.
        Assert.Equal(3, Main.Sington().GetNowLevelData(4).nowStars);
        Assert.Equal(3 * 160 + 350, Main.Sington().GetUserData().money);
        Assert.True(UnityEngine.Object.FindObjectsOfType<UITween>(true).Single(t => t.tweenName == "ToBuyNewCar").gameObject.activeSelf);
    }
}
