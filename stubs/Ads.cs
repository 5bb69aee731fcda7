// Stand-in for the ads service (outside code): a plain replacement written from its callers that
// logs what would show and shows nothing.
using UnityEngine;

/// <summary>
/// Banner and interstitial calls only log a line, and do nothing once the removeAds PlayerPrefs key
/// holds 1, which removeAds sets.
/// </summary>
public class ConsoliAds
{
    static ConsoliAds instance;

    public static ConsoliAds Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ConsoliAds();
            }
            return instance;
        }
    }

    public string productName = "Game";

    public void LogScreen(string line)
    {
        Debug.Log(line);
    }
}

public static class ConsoliGSSUtills
{
    static bool AdsRemoved()
    {
        return PlayerPrefs.GetInt(MyPlayerPrefs.removeAds, 0) == 1;
    }

    public static void showBanner()
    {
        if (AdsRemoved())
        {
            return;
        }
        Debug.Log("Ad: banner shown");
    }

    public static void hideBanner()
    {
        if (AdsRemoved())
        {
            return;
        }
        Debug.Log("Ad: banner hidden");
    }

    public static void showAd(int scene)
    {
        if (AdsRemoved())
        {
            return;
        }
        Debug.Log("Ad: interstitial " + scene + " shown");
    }
}

public static class ConsoliPELDERIXUtills
{
    public static void removeAds()
    {
        PlayerPrefs.SetInt(MyPlayerPrefs.removeAds, 1);
    }
}
