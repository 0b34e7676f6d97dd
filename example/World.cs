// The host's part: it builds in code what the engine's scenes and prefabs would hold, with blank
// placeholders for the art, registers them with the engine stand-in and runs the frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class World
{
    /// <summary>
    /// The length of one frame: 20 frames make one second of play.
    /// </summary>
    public const float Step = 0.05f;
    /// <summary>
    /// Shared by every level's bin creator and by the game rule, so all of them draw from the same
    /// two bin prefabs.
    /// </summary>
    static TrashcanLoader loader;

    /// <summary>
    /// Looked up anew on each call, since each scene load brings its own rule; null while no game
    /// scene is open.
    /// </summary>
    public static CarParkGameRule Rule { get { return Object.FindObjectsOfType<CarParkGameRule>(false).FirstOrDefault(); } }

    /// <summary>
    /// A fresh engine with the game's prefabs and scenes. Level 2 lies on the night map, and the
    /// plant of level 3 has no park area.
    /// </summary>
    public static void Setup()
    {
        Engine.Reset();
        loader = Engine.Prefab(Make<TrashcanLoader>("TrashcanLoader"));
        // Bins of weight 10 and 20: the heaviest is 20, and asking for at most 15 can only yield
        // the 10 bin.
        loader.trashcanPrefabs = new List<TrashcanConnectInfo> { Bin(10), Bin(20) };
        foreach (string tip in new[] { "TipLevel1", "TipLevel2", "TipLevel2_2", "TipLevel3", "TipLevel3_2" })
        {
            Engine.Prefab(Place(tip), tip);
        }
        ParkInfo parkInfo = Engine.Prefab(Make<ParkInfo>("ParkInfo"), "ParkInfo");
        parkInfo.bar = Make<Image>("Bar", parkInfo);
        // The index order matters: SetType(0) shows Park and SetType(1) shows Collect.
        parkInfo.types = new[] { Place("Park", parkInfo).gameObject, Place("Collect", parkInfo).gameObject };
        Truck("Truck1");
        TrashmasterBehaviourControl container = Engine.Prefab(Make<TrashmasterBehaviourControl>("Container1"), "Bus/Container1");
        // The truck and its container share layer 8, because ParkArea accepts a collider only when
        // its layer matches the container's.
        container.gameObject.layer = 8;
        // The hook sits 3 units along the container's local x; Player subtracts the hook's offset
        // from the truck when aiming at a bin.
        container.connectedTrashcanParentTransform = Place("Hook", container, 3, 0);
        for (int level = 1; level <= 4; level++)
        {
            // Levels 1 to 4; only level 2 uses the night map and only level 3 is built without a
            // park area.
            Level(level, level == 2 ? "CityNight" : "CityDay", level != 3);
        }
        // The Loading scene holds only the Loading component, whose Start opens the scene
        // remembered by LoadScene.
        Engine.Scene("Loading", () => Make<Loading>("Loading"));
        Engine.Scene("Day", GameScene);
        // Day and Night are built the same way; they differ only in the scene name.
        Engine.Scene("Night", GameScene);
        Engine.Scene("Cover", CoverScene);
        foreach (string scene in new[] { "LevelSelect", "Garage", "Shop", "Help" })
        {
            // Each lambda captures its own scene name, because a foreach variable is fresh on each
            // pass.
            Engine.Scene(scene, () => Place(scene));
        }
    }

    /// <summary>
    /// Runs the frames for that long; the player, if any, acts after each.
    /// </summary>
    public static void Run(float seconds, Player player = null)
    {
        // Runs about seconds divided by Step frames: with seconds equal to Step, time 0 passes the
        // test and 0.05 does not, so one frame runs.
        for (float time = 0; time < seconds; time += Step)
        {
            Engine.Frame(Step);
            // The rule is looked up after the frame, so the player sees a scene that loaded during
            // it.
            if (player != null) player.Play(Rule);
        }
    }

    public static Transform Place(string name, Component parent = null, float x = 0, float z = 0)
    {
        Transform place = new GameObject(name).transform;
        // The parent is set before the local position, so x and z count from the parent, or from
        // the world origin when there is none.
        place.parent = parent == null ? null : parent.transform;
        place.localPosition = new Vector3(x, 0, z);
        return place;
    }

    public static T Make<T>(string name, Component parent = null, float x = 0, float z = 0) where T : Component, new()
    {
        return Place(name, parent, x, z).gameObject.AddComponent<T>();
    }

    static UITween Tween(string name, Component parent, bool active = true)
    {
        UITween tween = Make<UITween>(name, parent);
        // The tween takes its object's name; Panel relies on this by naming the inner tween after
        // the panel.
        tween.tweenName = name;
        tween.gameObject.SetActive(active);
        return tween;
    }

    /// <summary>
    /// An inactive panel whose content shows and hides by the name.
    /// </summary>
    static GameObject Panel(string name, Component parent)
    {
        // Two inactive layers: the outer object named name plus "Panel", and inside it a tween
        // named name alone.
        Transform panel = Place(name + "Panel", parent);
        Tween(name, panel, false);
        panel.gameObject.SetActive(false);
        return panel.gameObject;
    }

    static TrashcanConnectInfo Bin(float weight)
    {
        TrashcanConnectInfo bin = Engine.Prefab(Make<TrashcanConnectInfo>("Trashcan" + weight));
        // Bin and can point to each other, so code that holds either one can reach the other.
        TrashcanControl can = bin.targetTranscan = bin.gameObject.AddComponent<TrashcanControl>();
        can.trashcanConnectInfo = bin;
        can.trashWeight = weight;
        bin.trashcanMiniMapPoint = bin.gameObject.AddComponent<MiniMapPoint>();
        bin.trashcanConnectArrow = Make<ConnectArrow>("Arrow", bin);
        can.arrowPosition = bin.trashcanConnectArrow.transform;
        can.canBody = Place("Body", bin);
        can.canCapHingeJointTempParent = Place("Hinge", bin);
        // The cap hangs under the hinge parent, not directly under the bin.
        can.canCap = Place("Cap", can.canCapHingeJointTempParent);
        can.trashes = new List<GameObject> { Place("Trash0", bin).gameObject, Place("Trash1", bin).gameObject };
        // The trash pieces start hidden.
        can.trashes.ForEach(trash => trash.SetActive(false));
        return bin;
    }

    static void Truck(string car)
    {
        // Registered under the path "Bus/" plus the car name, the same form as the container's
        // "Bus/Container1".
        RCCCarControllerV2 truck = Engine.Prefab(Make<RCCCarControllerV2>(car), "Bus/" + car);
        truck.gameObject.layer = 8;
        truck.gameObject.AddComponent<TrashmasterCarAnimator>();
        truck.gameObject.AddComponent<VehiclePositionAiControl>();
        // This collider is the one Player passes to the park area.
        truck.gameObject.AddComponent<Collider>();
        SpecialCameraView views = truck.gameObject.AddComponent<SpecialCameraView>();
        foreach (string view in new[] { "Cab", "Collect", "Clear" })
        {
            // Collect and Clear match the rule's action view names, and Cab matches an entry of
            // the rule's camera list.
            views.specialViews.Add(new SpecialView { viewName = view, targetTransform = Place(view + "View", truck) });
        }
        // Builds the path Chassis/ContainerPosition, 2 units behind the chassis, the kind of path
        // FindChild takes.
        Place("ContainerPosition", Place("Chassis", truck), 0, -2);
    }

    static void Level(int level, string map, bool withParkArea)
    {
        TrashcanCreator creator = Engine.Prefab(Make<TrashcanCreator>("Level" + level), "Level/Level" + level);
        creator.trashcanLoader = loader;
        LevelMap city = creator.currentLevelMap = Make<LevelMap>(map, creator);
        city.trashPointPrefab = Engine.Prefab(Make<TrashMakerPoint>("TrashMakerPoint"));
        city.trashFactoryParkAreaPrefab = Engine.Prefab(Make<ParkArea>("ParkArea"));
        city.carStartPointPrefab = Engine.Prefab(Place("CarStartPoint"));
        float[] xs = { -60, -30, 30, 60 };
        for (int i = 0; i < 12; i++)
        {
            // Three rows of four points: x is -60, -30, 30 or 60 and z is 30, 60 or 90; point 5,
            // for example, lands at (-30, 0, 60).
            city.trashPointList.Add(Make<TrashMakerPoint>("Point" + i, city, xs[i % 4], 30 + 30 * (i / 4)));
        }
        // With a single start spot and a single park spot, the random picks of LevelMap always
        // return these same spots.
        city.carStartPoints.Add(Place("StartSpot", city, 10, 20));
        city.trashFactoryParkAreaPoints.Add(Place("ParkSpot", city, 10, 10));
        TrashFactoryAreaTrigger plant = Make<TrashFactoryAreaTrigger>("TrashFactory", Place("Plant", creator));
        city.trashfactoryTransform = plant.transform;
        DoorTrigger door = Make<DoorTrigger>("Door", plant);
        door.trashFactoryAreaTrigger = plant;
        door.arrow = Place("Arrow", door).gameObject;
        if (withParkArea)
        {
            // The park area sits 10 units ahead of the creator, and the door uses it as its stop
            // stage.
            ParkArea parkArea = Make<ParkArea>("ParkArea", creator, 0, 10);
            creator.trashFactoryTargetParkArea.Add(parkArea);
            door.parkingStopStage = parkArea.transform;
        }
        creator.carStartPoint = Place("CarStartPoint", creator, 0, 20);
        Place("TargetbackwardPoint", creator, 0, 26);
    }

    static void GameScene()
    {
        CarParkGameRule rule = Make<CarParkGameRule>("GameRule");
        rule.levelMissionInfo = Make<MissionInfo>("MissionInfo");
        rule.followCamera = Make<SmoothFollow>("CameraRig");
        // The follow camera has no view named "Connect", so ChangeCameraByName("Connect") returns
        // false and the current view stays.
        rule.followCamera.cameraName = "Camera1";
        foreach (string view in new[] { "Camera1", "Camera2", "Collect", "Clear" })
        {
            rule.followCamera.views.Add(new SmoothFollow.CameraView { name = view });
        }
        rule.cameraNormalParent = rule.followCamera.transform;
        rule.cameraTransform = Place("Camera", rule.followCamera);
        rule.firstCameraViewName = "Camera1";
        rule.collectTrashActionCameraViewName = "Collect";
        rule.clearTrashActionCameraViewName = "Clear";
        rule.connectTrashcanActionCameraviewName = "Connect";
        rule.cameraList = new[] { "Camera1", "Camera2", "Cab" };
        rule.player = Place("Player").gameObject;
        rule.trafficCtrlCenter = Make<TrafficCtrlCenter>("Traffic");
        rule.trashcanLoader = loader;
        rule.trashmasterCapacityTips = Make<MenuTipInfo>("CapacityTips");
        rule.trashmasterCapacityTips.infoTextMesh = Make<TextMesh>("Tip", rule.trashmasterCapacityTips);
        rule.timeToClearTrashStrList = new List<string> { "Nearly full:", "time to unload!" };
        rule.notEnoughSpaceToColloceNextTrashcanStrList = new List<string> { "No room", "for this bin" };
        rule.emptyTrashmasterCurrentTrashWeightList = new List<string> { "Nothing to unload" };

        CarParkUICtrl ui = rule.uiCtrl = Make<CarParkUICtrl>("HUD");
        ui.gameRule = rule;
        ui.gameMap = Make<MiniMap>("MiniMap", ui);
        ui.gameMap.dayMap = Place("DayMap", ui.gameMap).gameObject;
        ui.gameMap.nightMap = Place("NightMap", ui.gameMap).gameObject;
        ui.gameTimeText = Make<Text>("GameTime", ui);
        ui.carSpeedText = Make<Text>("CarSpeed", ui);
        // The info text lives on the ShowInfo tween object; Program prints it when the fail panel
        // opens.
        ui.infoText = Tween("ShowInfo", ui).gameObject.AddComponent<Text>();
        Tween("SubTime", ui, false);
        ui.pause = Panel("Pause", ui);
        for (int i = 0; i < 3; i++)
        {
            // Buttons 0 to 2 save schemes 0 to 2, one for each of the three control objects below.
            Make<CtrlChoose>("Choose" + i, ui.pause.transform).buttonType = i;
        }
        ui.fail = Panel("Fail", ui);
        // The lowercase name gives a panel called "winPanel" with a tween called "win"; Program
        // watches whether this panel is active.
        ui.win = Panel("win", ui);
        Transform win = ui.win.transform;
        foreach (string part in new[] { "Star1", "Star2", "Star3", "winOver", "ToBuyNewCar" })
        {
            Tween(part, win, false);
        }
        ui.starBonue = Make<Text>("StarBonus", win);
        ui.timeBonus = Make<Text>("TimeBonus", win);
        ui.totalBonus = Make<Text>("TotalBonus", win);
        ui.starInfo = Make<Text>("StarInfo", win);
        ui.starInfoPrice = Make<Text>("StarInfoPrice", win);
        ui.timeInfo = Make<Text>("TimeInfo", win);
        ui.timeInfoPrice = Make<Text>("TimeInfoPrice", win);
        ui.blackmask = Place("BlackMask", ui).gameObject;
        // Player presses this button whenever it is active.
        ui.clearTrashButton = Make<Button>("ClearTrashButton", ui);
        ui.ctrls = new[] { Place("Ctrl0", ui).gameObject, Place("Ctrl1", ui).gameObject, Place("Ctrl2", ui).gameObject };
    }

    static void CoverScene()
    {
        Cover cover = Make<Cover>("Cover");
        cover.sound = Make<Toggle>("Sound", cover);
        cover.music = Make<Toggle>("Music", cover);
        Tween("Cover", cover, false);
        Tween("Setting", cover, false);
        Coins coins = Make<Coins>("Coins", cover);
        // The coin text sits on the same object as its Coins component.
        coins.text = coins.gameObject.AddComponent<Text>();
    }
}
