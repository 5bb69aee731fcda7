/*
 * Raises a daily reward once the time counted across sessions reaches a full day, and also on the
 * very first launch. The timing block in Awake runs once per process. It adds the gap since the
 * last saved quit to a running total loaded from PlayerPrefs. OnApplicationQuit adds the session
 * length and saves both the quit time and the total, and ShowDailyAward raises the static
 * OnClaimReward event.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using System.Collections;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using System;
using System.Collections.Generic;

public class DataMaster : MonoBehaviour
{
    public delegate void ClaimReward();
    public static event ClaimReward OnClaimReward;
    DateTime currentDate;
    DateTime oldDate;

    void Awake()
    {
        // The flag is stored before the reward starts, so later launches skip this branch.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.playingForTheFirstTime, 0) == 0)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.playingForTheFirstTime, 1);
            StartCoroutine(ShowDailyAward());
        }

        // Static flag keeps gameStartTime from being reset, and the saved total from being read and
        // claimed again, when this Awake runs again on a later scene load.
        if (!GameConstants.updateTimeSpan)
        {
            GameConstants.updateTimeSpan = true;
            Debug.Log("gameJustStarted");
            GameConstants.gameStartTime = DateTime.Now.ToBinary();

            currentDate = System.DateTime.Now;
            // The saved quit time defaults to now, so a missing key gives a zero gap. Example: a
            // saved total of 20 hours, reopened 5 hours after quitting, gives 25 hours, Days is 1,
            // and the reward is claimed.
            oldDate = System.DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("sysString", System.DateTime.Now.ToBinary().ToString())));
            GameConstants.difference = System.TimeSpan.Parse(PlayerPrefs.GetString("differnce", System.TimeSpan.Zero.ToString()));
            GameConstants.difference += currentDate.Subtract(oldDate);
            Debug.Log("Difference: " + GameConstants.difference);
            if (GameConstants.difference.Days >= 1)
            {
                Debug.Log("Claim Reward");
                ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " Daily Reward Claimed ");
                // The running total starts again from zero after a claim.
                GameConstants.difference = System.TimeSpan.Zero;
                StartCoroutine(ShowDailyAward());
            }
        }
    }

    void OnApplicationQuit()
    {
        currentDate = System.DateTime.Now;
        oldDate = System.DateTime.FromBinary(GameConstants.gameStartTime);
        GameConstants.difference += currentDate.Subtract(oldDate);
        Debug.Log(GameConstants.difference);
        PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
        PlayerPrefs.SetString("differnce", GameConstants.difference.ToString());
    }

    IEnumerator ShowDailyAward()
    {
        // If nothing is subscribed when the delay ends, the reward notice is dropped, not queued.
        yield return new WaitForSeconds(1f);
        if (OnClaimReward != null)
        {
            OnClaimReward();
        }
    }
}
