/*
 * Builds and paces a level's trashcans. On Start it loads the current level data and gathers spawn
 * points, either fixed from the level map or a random subset cloned under this object. It then
 * creates every trashcan up front, hidden, in waves until the level's total exit weight is
 * reached, and shows wave 0. Each time a can is cleared, the "TrashcanCurrentTotalWeightChange"
 * notification adds its weight to the cleared total. When shown-but-uncleared weight drops below
 * the level's threshold, the next wave is shown. The weight counters and wave indices are state
 * shared between creation, showing and clearing.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using ExtensityMethodLibrary;

public class TrashcanCreator : MonoBehaviour
{
    public TrashcanLoader trashcanLoader;
    public Transform carStartPoint;
    public Transform carTargetPosition;
    public GDELevelDataData currentLevelData;
    /// <summary>
    /// Set in Awake. GetInstance returns null before any instance has woken, and the most recently
    /// woken instance after that.
    /// </summary>
    private static TrashcanCreator instance = null;
    public LevelMap currentLevelMap;
    public float trashCurrentExitWeight;
    public float trashCurrentShowWeight;
    public float trashCurrentClearWeight;
    public int currentCreateWaveIndex;
    public int currentShowWaveIndex;

    public List<TrashMakerPoint> trashPointList = new List<TrashMakerPoint>();
    public List<TrashMakerPoint> availableTrashPointList = new List<TrashMakerPoint>();
    public List<TrashMakerPoint> unavailableTrashPointList = new List<TrashMakerPoint>();
    public List<TrashcanConnectInfo> unShowedTrashcanInfoList = new List<TrashcanConnectInfo>();
    public List<TrashcanConnectInfo> showedTrashcanInfo = new List<TrashcanConnectInfo>();
    public List<ParkArea> trashFactoryTargetParkArea = new List<ParkArea>();

    public static TrashcanCreator GetInstance()

    {
        return instance;
    }

    public void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "TrashcanCurrentTotalWeightChange");
        // The level data must be loaded here before the point list and the trash creation, which
        // both read it.
        currentLevelData = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel);

        // Null entries are dropped first, and points are gathered again only when none remain.
        ExtensityMethod.ClearNullItem<TrashMakerPoint>(ref availableTrashPointList);
        if(availableTrashPointList.Count <1)
            GetTrashmakerPointList();
        CreateAllTrashInOneTime();
        // CreateAllTrashInOneTime resets the show index to zero, so this shows wave 0.
        ShowTargetWaveTrashcanCollection(currentShowWaveIndex);

        for (int i = 0; i < trashFactoryTargetParkArea.Count; i++)
        {
            if (trashFactoryTargetParkArea[i] != null)
            {
                // Each placed park area is hidden and replaced by a fresh instance of the level
                // map's park area prefab at the same position and rotation.
                trashFactoryTargetParkArea[i].gameObject.SetActive(false);
                var go = GameObject.Instantiate(currentLevelMap.trashFactoryParkAreaPrefab.gameObject);
                go.transform.position = trashFactoryTargetParkArea[i].transform.position;
                go.transform.rotation = trashFactoryTargetParkArea[i].transform.rotation;
            }
        }
    }

    [ContextMenu("GetChildTrashFactoryTargetParkArea")]
    public void GetChildTrashFactoryTargetParkArea()
    {
        trashFactoryTargetParkArea.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            // Only direct children whose name contains "ParkArea" and that carry a ParkArea
            // component are kept.
            if (transform.GetChild(i).name.Contains("ParkArea"))
            {
                var parkArea = transform.GetChild(i).gameObject.GetComponent<ParkArea>();
                if (parkArea != null)
                {
                    trashFactoryTargetParkArea.Add(parkArea);
                }
            }
        }
    }

    [ContextMenu("GetTrashmakerPointList")]
    public void GetTrashmakerPointList()
    {
        // Random mode picks a subset. Otherwise all points the level map returns for the distance
        // limit and factory transform are used directly.
        if (currentLevelData.randomTrashPointList == true)
        {
            CreateRandomAvailableTrashPointList();
        }
        else
        {
            trashPointList = currentLevelMap.GetAvailableTrashMakerPointList(currentLevelData.trashMaxDistance,
                currentLevelMap.trashPointList, currentLevelMap.trashfactoryTransform);
            availableTrashPointList.Clear();
            availableTrashPointList.AddRange(trashPointList);
        }
    }

    [ContextMenu("CreateRandomAvailableTrashPointList")]
    public void CreateRandomAvailableTrashPointList()
    {
        List<TrashMakerPoint> fullAvailablePointList =
            currentLevelMap.GetAvailableTrashMakerPointList(currentLevelData.trashMaxDistance,
                currentLevelMap.trashPointList, currentLevelMap.trashfactoryTransform);

        for (int i = 0; i < availableTrashPointList.Count; i++)
        {
            // Clones made by an earlier run are children of this object and are destroyed so a
            // rerun does not pile them up; points from elsewhere are left alone.
            if (availableTrashPointList[i] != null && availableTrashPointList[i].transform.parent == this.transform)
            {
                ExtensityMethod.DestroyObject(availableTrashPointList[i].gameObject);
            }
        }

        availableTrashPointList.Clear();
        trashPointList.Clear();


        TrashMakerPoint randomPoint;
        int breakDeathLoopCount = 1000;
        // Each picked point is removed from the pool so it is not picked twice. If the pool runs
        // out, picks return null and the loop stops after 1000 tries with an error.
        while (trashPointList.Count < currentLevelData.randomTrashPointCount)
        {
            randomPoint = RandomTargetAvailableTrashmakerPoint(fullAvailablePointList);
            if (randomPoint != null)
            {
                trashPointList.Add(randomPoint);
                fullAvailablePointList.Remove(randomPoint);
            }

            breakDeathLoopCount--;
            if (breakDeathLoopCount < 0)
            {
                Debug.LogError("Death Loops : Not Enougth Available Trash Maker Points!");
                break;
            }
        }

        for (int i = 0; i < trashPointList.Count; i++)
        {
            // The chosen points are not used themselves. Each is copied as a new point prefab
            // under this object and named by its list position, e.g. "TrashMakerPoint0".
            randomPoint = Instantiate(currentLevelMap.trashPointPrefab);
            randomPoint.name = "TrashMakerPoint" + i;
            randomPoint.transform.parent = transform;
            randomPoint.transform.position = trashPointList[i].transform.position;
            randomPoint.transform.rotation = trashPointList[i].transform.rotation;
            availableTrashPointList.Add(randomPoint);
        }
    }

    [ContextMenu("ClearNullAvailableTrashPoint")]
    public void ClearNullAvailableTrashPoint()
    {
        ExtensityMethod.ClearNullItem<TrashMakerPoint>(ref availableTrashPointList);
    }


    [ContextMenu("GetTrashFactoryParkAreas")]
    public void GetTrashFactoryParkAreas()
    {
        for (int i = 0; i < trashFactoryTargetParkArea.Count; i++)
        {
            if (trashFactoryTargetParkArea[i] != null)
            {
                ExtensityMethod.DestroyObject(trashFactoryTargetParkArea[i].gameObject);
            }
        }

        // Destroys the current areas, then asks for as many random areas as the list held and
        // writes new instances into the same slots, keeping the list length.
        var parkAreas = currentLevelMap.RandomTrashFactoryParkArea(trashFactoryTargetParkArea.Count);
        for (int i = 0; i < parkAreas.Count; i++)
        {
            trashFactoryTargetParkArea[i] = Instantiate(currentLevelMap.trashFactoryParkAreaPrefab);

            trashFactoryTargetParkArea[i].transform.parent = transform;
            trashFactoryTargetParkArea[i].transform.position = parkAreas[i].transform.position;
            trashFactoryTargetParkArea[i].transform.rotation = parkAreas[i].transform.rotation;
        }
    }

    public static TrashcanCreator LoadLevelTrashcanCreator(int level)
    {
        // Example: level 3 loads "Level/Level3". The component is read from the loaded asset,
        // which is not instantiated here.
        GameObject loadLevelMap = (GameObject) Resources.Load("Level/Level" + level);
        return loadLevelMap.GetComponent<TrashcanCreator>();
    }

    public bool GetIsDayTime()
    {
        // The day check rests only on the level map's name containing "Day".
        if (currentLevelMap.name.Contains("Day") == true)
        {
            return true;
        }

        return false;
    }

    [ContextMenu("GetCarStartPoint")]
    public void GetCarStartPoint()
    {
        if (carStartPoint != null)
        {
            ExtensityMethod.DestroyObject(carStartPoint.gameObject);
        }

        // The new start point is created from the level map's prefab at the random pose and
        // parented under this object.
        var targetStart = currentLevelMap.RandomCarStartPoint();
        if (targetStart != null)
        {
            carStartPoint =
                ((GameObject) Instantiate(currentLevelMap.carStartPointPrefab.gameObject, targetStart.position,
                    targetStart.rotation)).transform;
            carStartPoint.parent = transform;
            carStartPoint.name = "CarStartPoint";
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    [ContextMenu("")]
    public void CreateAllTrashInOneTime()
    {
        // Counters restart from zero. Waves are then created until the created weight reaches the
        // level's exit weight, capped at 1000 waves.
        trashCurrentExitWeight = 0;
        currentCreateWaveIndex = 0;
        currentShowWaveIndex = 0;

        int breakDeathLoopCount = 1000;
        while (trashCurrentExitWeight < currentLevelData.TrashExitWeight)
        {
            CreateNextTrashcanCollection();

            breakDeathLoopCount--;
            if (breakDeathLoopCount < 0)
            {
                Debug.LogError("Death Loops : Not Enougth Available Trash Maker Points!");
                break;
            }
        }
    }

    public void CreateNextTrashcanCollection()
    {
        //预防unityeditor设定不到位
        int safeIndex = Mathf.Clamp(currentCreateWaveIndex, 0, currentLevelData.trashEachCreateWeight.Count - 1);

        //当本波垃圾还没填满时候，取存量和每波投放量垃圾重量的最小参数 
        float trashWave = Mathf.Min(
            //本关卡总投放量-已经投放的量
            currentLevelData.TrashExitWeight - trashCurrentExitWeight,
            //预先设定好的每波投放的量
            currentLevelData.trashEachCreateWeight[safeIndex]);

        // Example: exit weight 100, 70 already created, wave sizes [40, 30] and wave index 5. The
        // index clamps to 1, so this wave gets min(30, 30) = 30.
        int breakDeathLoopCount = 1000;
        TrashcanConnectInfo targetTrashcanBin;
        int thisWaveCount = 0;
        //当还有没被分配的垃圾的时候进入循环
        while (trashWave > 0)
        {
            //从资源文件加载垃圾块
            targetTrashcanBin = trashcanLoader.GetRandomTrashcanPrefab(trashWave);

            //若加载不到冲出循环
            if (targetTrashcanBin == null)
            {
                Debug.LogError("Not Available TrashcanConectInfo Prefab");
                break;
            }

            //不断的从可创建垃圾点集合中随机取出垃圾点为其分配垃圾，直到没有可用垃圾点为止
            TrashMakerPoint trashMakePoint =
                RandomTargetAvailableTrashmakerPoint(availableTrashPointList);
            if (trashMakePoint != null)
            {
                // A used point moves from the available list to the unavailable list, so later
                // picks in this wave and in further waves skip it.
                unavailableTrashPointList.Add(trashMakePoint);
                availableTrashPointList.Remove(trashMakePoint);

                TrashcanConnectInfo lastCreateTrashcan = trashMakePoint.SetTrashcanConnect(targetTrashcanBin);
                // Names follow wave and order, e.g. the third can of wave 2 is "Trashcan 2_2".
                lastCreateTrashcan.name = "Trashcan " + currentCreateWaveIndex.ToString() + "_" + thisWaveCount.ToString();
                //创建隐藏的垃圾点

                lastCreateTrashcan.Hide();

                // Cans start hidden and are tagged with the wave that created them;
                // ShowTargetWaveTrashcanCollection later reveals them by that tag.
                lastCreateTrashcan.createdWaveCountIndex = currentCreateWaveIndex;
                //获取当前容纳的垃圾重量值

                trashWave -= lastCreateTrashcan.targetTranscan.trashWeight;

                //获取垃圾当前拥有的垃圾重量
                trashCurrentExitWeight += lastCreateTrashcan.targetTranscan.trashWeight;

                //添加新创建的垃圾箱
                unShowedTrashcanInfoList.Add(lastCreateTrashcan);
                thisWaveCount++;
            }

            // When no point is available, the loop keeps spinning without reducing trashWave, so
            // only this counter ends it, after 1000 tries.
            breakDeathLoopCount--;
            //防止死循环
            if (breakDeathLoopCount < 0)
            {
                Debug.LogError("Death Loops : Not Enougth Available Trash Maker Points!");
                break;
            }
        }

        //当本波生成完后，进入下波生成的记录
        currentCreateWaveIndex++;
    }

    public TrashMakerPoint RandomTargetAvailableTrashmakerPoint(List<TrashMakerPoint> sourceList)
    {
        if (sourceList == null || sourceList.Count < 1)
            return null;

        // Example: with 3 points, Range(0, 300) gives 0 to 299, and the remainder picks index 0, 1
        // or 2.
        return sourceList[UnityEngine.Random.Range(0, sourceList.Count * 100) % sourceList.Count];
    }

    public void TrashcanCurrentTotalWeightChange(NotificationCenter.Notification note)
    {
        // The sender is the trashcan that was just marked cleared, so its weight is added to the
        // cleared total.
        TrashcanControl trashcanBin = (TrashcanControl) note.sender;

        //获取已经清理的垃圾总量
        trashCurrentClearWeight += trashcanBin.trashWeight;

        if (CheckIfNeedCreateNextTrashCollection())
        {
            ShowNextWaveTrashcanCollection();
        }
    }

    public void ShowTargetWaveTrashcanCollection(int targetWaveIndex = 0)
    {
        for (int i = 0; i < unShowedTrashcanInfoList.Count; i++)
        {
            // Moves every can of the given wave from the unshown list to the shown list, showing
            // it and adding its weight to the shown total.
            if (unShowedTrashcanInfoList[i].createdWaveCountIndex == targetWaveIndex)
            {
                unShowedTrashcanInfoList[i].Show();
                trashCurrentShowWeight += unShowedTrashcanInfoList[i].targetTranscan.trashWeight;
                showedTrashcanInfo.Add(unShowedTrashcanInfoList[i]);
                unShowedTrashcanInfoList.RemoveAt(i);
                // Stepping back after RemoveAt makes sure the entry that shifted into slot i is
                // checked next.
                i--;
            }
        }
    }

    public bool CheckIfNeedCreateNextTrashCollection()
    {
        bool result = false;
        // Example: 60 shown, 45 cleared and a threshold of 20 give 15 < 20, so the next wave is
        // shown.
        if (trashCurrentShowWeight - trashCurrentClearWeight < currentLevelData.nextCreateTrashCondition)
        {
            result = true;
        }

        return result;
    }

    [ContextMenu("ShowNextWaveTrashcanCollection")]
    public void ShowNextWaveTrashcanCollection()
    {
        // If no cans were created for the new index, nothing is shown, but the index still
        // advances.
        currentShowWaveIndex++;
        ShowTargetWaveTrashcanCollection(currentShowWaveIndex);
    }
}
