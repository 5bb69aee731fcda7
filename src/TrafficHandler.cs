/*
 * Thins out traffic for each level. On level 10 all civilians are hidden at once, and five seconds
 * after Start some traffic cars are deactivated by index, depending on GameConstants.currentLevel.
 */
using UnityEngine;
using System.Collections;

public class TrafficHandler : MonoBehaviour {

	public GameObject[] trafficCars;
	public GameObject[] civilians;

	// Use this for initialization
	void Start () {
		StartCoroutine (HandleTrafficCars ());
	}

	IEnumerator HandleTrafficCars(){
		if (GameConstants.currentLevel == 10) {
			for (int i = 0; i < civilians.Length; ++i) {
				civilians [i].SetActive (false);	
			}	
		}
		yield return new WaitForSeconds (5f);
		if (GameConstants.currentLevel == 0 || GameConstants.currentLevel == 9) {
			// Levels 0 and 9 keep only the first two cars. The fixed indices in the other branches
			// need the array to be at least that long.
			for (int i = 2; i < trafficCars.Length; ++i) {
				trafficCars[i].SetActive (false);	
			}
		}
		else if (GameConstants.currentLevel == 4) {
			trafficCars[3].SetActive (false);
		}
		else if (GameConstants.currentLevel == 6) {
			trafficCars[2].SetActive (false);
			trafficCars[3].SetActive (false);
			trafficCars[4].SetActive (false);
		}
		else if (GameConstants.currentLevel == 2) {
			trafficCars[0].SetActive (false);
			trafficCars[1].SetActive (false);
		}else if (GameConstants.currentLevel == 16) {
			trafficCars[2].SetActive (false);			
		}
	}
}
