using DG.Tweening;

public static class ChangeScene
{
    /// <summary>
    /// Goes to the scene, through the loading scene, after the given seconds of real time.
    /// </summary>
    public static void StartChange(string scene, float seconds)
    {
        DOVirtual.DelayedCall(seconds, () => Loading.LoadScene(scene, "Loading"));
    }
}
