/*
 * Plays the opening cut-scene each time it is enabled: dummy criminals and the cut-scene camera
 * run for delayTime seconds, after which the real criminals take over and ShowLevelObjective is
 * raised. On dual levels other than 12 and 13, an officer's GotShot animation starts 2.5 seconds
 * before the end. On every dual level the real officers appear afterwards, and level 12 keeps its
 * dummy officers as well.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiestHandler : MonoBehaviour
{
	public GameObject cutSceneCam;
	public GameObject dummyCriminals;
	public GameObject realCriminals;
	public float delayTime;
	public bool isDualLevel;
	public GameObject dummyOfficers;
	public GameObject realOfficers;
	public GameObject pickingPosition;
	public Animation OfficerToDie;

	public static event ShowObjective ShowLevelObjective;    

	private void OnEnable()
	{
		StartCoroutine(PoliceStationHandling());
	}

	IEnumerator PoliceStationHandling()
	{
		SetSound(true);
		realCriminals.SetActive(false);
		dummyCriminals.SetActive(true);
		cutSceneCam.SetActive(true);
		yield return new WaitForSeconds(delayTime-2.5f);
		
		if (isDualLevel && GameConstants.currentLevel!=12 && GameConstants.currentLevel != 13)
		{
			OfficerToDie.Play("GotShot");
		}
        yield return new WaitForSeconds(2.5f);
        cutSceneCam.SetActive(false);
		dummyCriminals.SetActive(false);
		realCriminals.SetActive(true);
		SetSound(false);
		if (ShowLevelObjective != null)
		{
			ShowLevelObjective();
		}
		if (isDualLevel)
		{
			if (GameConstants.currentLevel != 12)
			{
				dummyOfficers.SetActive(false);
			}
			realOfficers.SetActive(true);
		}
		
	}

	/// <summary>
	/// Chooses the cut-scene sound by level, and the same call turns it on or off; levels not
	/// listed use SetCutScene9.
	/// </summary>
	void SetSound(bool check)
	{
		if (GameConstants.currentLevel==3)
		{
			SoundManager.instance.SetCutScene6(check);
		}
		else if (GameConstants.currentLevel == 8)
		{
			SoundManager.instance.SetCutScene7(check);
		}
		else if (GameConstants.currentLevel == 5)
		{
			SoundManager.instance.SetCutScene8(check);
		}
		else if(GameConstants.currentLevel == 10)
		{
			SoundManager.instance.SetCutScene9(check);
		}
		else if (GameConstants.currentLevel == 7)
		{
			SoundManager.instance.SetCutScene7(check);
		}
		else if (GameConstants.currentLevel == 11)
		{
			SoundManager.instance.SetCutScene6(check);
		}
		else
		{
			SoundManager.instance.SetCutScene9(check);
		}
    }

	public void ShowPickingPosition()
	{
		pickingPosition.SetActive(true);		
	}

	public delegate void ShowObjective();
}
