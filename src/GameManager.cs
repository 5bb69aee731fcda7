/*
 * Chooses which part of the scene to show when it loads: level selection, gameplay or main menu,
 * based on static flags left by earlier scenes. Each path clears the flags it used, handles the
 * banner ad and enables its objects. The daily reward dialogue opens when DataMaster raises its
 * claim event.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject[] ssDetails;
    public GameObject levelHandler;
    public GameObject gpManager;
    public GameObject gpUiManager;
    public GameObject Environment;
    public GameObject character;
    public GameObject npcManager;
    public GameObject mainCam;
    public GameObject dailyAwardDialogue;
    bool bannerNotVisible;

    void Awake()
    {
        // timeScale is global and survives scene loads, so normal speed is restored before
        // anything runs.
        Time.timeScale = 1;
        // Level selection takes priority. Gameplay needs PlayLevel set with takeToMm unset, and
        // everything else falls to the main menu.
        if (GameConstants.TakeToSs)
        {
            SetLevelSelection();
        }
        else
        {

            if (GameConstants.PlayLevel && !GameConstants.takeToMm)
            {
                SetGame();
            }
            else
            {
                SetMm();
            }
        }
    }

    void OnEnable()
    {
        DataMaster.OnClaimReward += OnClaimReward;
    }
    void OnDisable()
    {
        DataMaster.OnClaimReward -= OnClaimReward;
    }

    void SetLevelSelection()
    {
        ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " Back To Level Selection Screen.");
        GameConstants.PlayLevel = false;
        SoundManager.instance.SetSelectionScreenMusic(true);

        GameConstants.TakeToSs = false;
        ConsoliGSSUtills.showBanner();

        GameConstants.takeToMm = false;
        for (int i = 0; i < ssDetails.Length; i++)
        {
            ssDetails[i].SetActive(true);
        }
    }

    void SetGame()
    {
        HideBanner();
        GameConstants.PlayLevel = false;
        GameConstants.isFps = false;
        Environment.SetActive(true);
        levelHandler.SetActive(true);
        mainCam.SetActive(true);
        npcManager.SetActive(true);
        gpUiManager.SetActive(true);
        gpManager.SetActive(true);
        character.SetActive(true);
    }

    void SetMm()
    {
        ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " Back To Main Menu.");
        // Only the first main menu of the process waits five seconds before showing the banner.
        // Later returns show it at once, plus an ad.
        if (GameConstants.gameJustStarted)
        {
            ConsoliGSSUtills.showBanner();
            ShowBackToHomeAd();
        }

        else
        {
            GameConstants.gameJustStarted = true;
            StartCoroutine(ShowBanner());
        }

        GameConstants.takeToMm = false;
        mainMenu.SetActive(true);
    }
    IEnumerator ShowBanner()
    {
        yield return new WaitForSeconds(5f);
        // Skipped once HideBanner has run on this instance.
        if (!bannerNotVisible)
        {
            ConsoliGSSUtills.showBanner();
        }
    }

    void HideBanner()
    {
        bannerNotVisible = true;
        ConsoliGSSUtills.hideBanner();
    }

    void ShowBackToHomeAd()
    {
        ConsoliGSSUtills.showAd(1);
    }

    void OnClaimReward()
    {
        dailyAwardDialogue.SetActive(true);
    }
}
