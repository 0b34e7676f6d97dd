/*
 * Shows the user's money in a Text, polling every half second and rewriting only when the amount
 * has changed. It can group digits with a separator.
 */
using UnityEngine.UI;
using UnityEngine;
using MoreMountains.NiceVibrations;

public class Coins : MonoBehaviour
{
    public Text text;
    public string oldString;
    public string newString;
    public bool useSeparatedDot = true;
    public int separatedCount = 3;
    public string separatedChar = ",";
    /// <summary>
    /// Starts at -1, so the first poll writes the text for any non-negative balance.
    /// </summary>
    public int oldCoinCount = -1;

    void Start()
    {
        InvokeRepeating("FreashCoins", 0.01f, 0.5f);
    }

    [ContextMenu("FreashCoins")]
    void FreashCoins()
    {
        if (oldCoinCount == Main.Sington().GetUserData().money)
        {
            return;
        }
        oldCoinCount = Main.Sington().GetUserData().money;
        oldString = string.Empty + Main.Sington().GetUserData().money;
        text.text = oldString;
        if (useSeparatedDot)
        {
            SeparatedNumber();
        }
    }

    [ContextMenu("SeparatedNumber")]
    public void SeparatedNumber()
    {
        newString = ToSeparatedNumber(oldString, separatedCount, separatedChar);
        text.text = newString;
    }

    /// <summary>
    /// Walks from the last digit before the decimal point towards the front and inserts the
    /// separator after every group of digits. Inserting from right to left keeps the earlier
    /// indices valid: "1234567" becomes "1234,567" and then "1,234,567". A separator is never put
    /// at index 0.
    /// </summary>
    public static string ToSeparatedNumber(string targetString, int targetSeparatedCount = 3, string targetSeparatedString = ",")
    {
        string result = targetString;
        int digitCount = 0;
        int index = targetString.LastIndexOf(".");
        if(index == -1)
        {
            index = targetString.Length;
        }
        for (int i = index - 1; i >= 0; i--)
        {
            digitCount ++;
            if(digitCount % targetSeparatedCount == 0 && digitCount != 0 && i != 0)
            {
                Debug.Log("temp : " + digitCount.ToString() + " Index : " + i.ToString());
                result = result.Insert(i , targetSeparatedString);
            }
        }
        Debug.Log("OldCount");
        return result;
    }

    public void OnShop()
    {
        ChangeScene.StartChange("Shop", 2f);
    }

   


}
