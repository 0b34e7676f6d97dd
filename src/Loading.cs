using UnityEngine;

/// <summary>
/// Every scene change goes through the loading scene: LoadScene remembers the target and opens the
/// loading scene, whose Loading component then loads the target.
/// </summary>
public class Loading : MonoBehaviour
{
    private static string targetScene;

    public static void LoadScene(string scene, string loadingScene)
    {
        targetScene = scene;
        Application.LoadLevel(loadingScene);
    }

    /// <summary>
    /// Opens the Day or Night game scene, as the current level's map asks.
    /// </summary>
    public static void LoadGameLevel()
    {
        bool isDayTime = TrashcanCreator.LoadLevelTrashcanCreator(Main.Sington().GetUserData().nowlevel).GetIsDayTime();
        LoadScene(isDayTime ? "Day" : "Night", "Loading");
    }

    void Start()
    {
        Application.LoadLevel(targetScene);
    }
}
