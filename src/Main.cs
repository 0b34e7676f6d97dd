using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

/// <summary>
/// The game's one lasting object: it loads the data file once and keeps the player's data and the
/// level data, with their changes, for the whole run.
/// </summary>
public class Main : MonoBehaviour
{
    private static Main instance;
    private GDEUserDataData userData;
    private Dictionary<int, GDELevelDataData> levelDatas = new Dictionary<int, GDELevelDataData>();

    public static Main Sington()
    {
        if (instance == null)
        {
            instance = new GameObject("Main").AddComponent<Main>();
            DontDestroyOnLoad(instance);
            GDEDataManager.Init("gde_data");
            GDEDataManager.DataDictionary.TryGetCustom("UserData", out instance.userData);
        }
        return instance;
    }

    public GDEUserDataData GetUserData()
    {
        return userData;
    }

    /// <summary>
    /// Null past the last level.
    /// </summary>
    public GDELevelDataData GetNowLevelData(int level)
    {
        if (!levelDatas.ContainsKey(level))
        {
            GDELevelDataData levelData;
            GDEDataManager.DataDictionary.TryGetCustom("Level" + level, out levelData);
            levelDatas[level] = levelData;
        }
        return levelDatas[level];
    }

    public Dictionary<string, object> GetGameDate()
    {
        return GDEDataManager.DataDictionary;
    }

    public List<string> GetKeysBySchema(string schema)
    {
        List<string> keys;
        GDEDataManager.GetAllDataKeysBySchema(schema, out keys);
        return keys;
    }
}
