/*
 * Scripts a police station cut scene and a later pickup hand-off. On each enable, it starts the
 * level's cut scene track and plays out the staged civilians and criminals under the cut scene
 * camera. It then swaps in the real civilian and the first pickup point and raises
 * ShowLevelObjective. ShowCriminals fades to black, raises OnExitPickingPosition and
 * SetPickUpPosition with the second pickup point while the screen is dark, and fades back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TriosLevelHandler : MonoBehaviour {


	public GameObject cutSceneCam,dummyCriminals,dummyCivilians,pickingPosition1,realCivilian,realCriminals,
	pickingPosition2,realCivilian2;
	public float delayTime, fadeAmount, fadeDelay;
	public Image blackImage;
	private Color temp;

	public delegate void ShowObjective();
	public static event ShowObjective ShowLevelObjective;

	public delegate void ExitPickingPosition();
	public static event ExitPickingPosition OnExitPickingPosition;

	public delegate void PickingUpPosition(Transform pickPoint);
	public static event PickingUpPosition SetPickUpPosition;

	// Use this for initialization
	void OnEnable () {
		StartCoroutine (PoliceStationHandling());

	}

	IEnumerator PoliceStationHandling(){
		SetSound (true);
		realCriminals.SetActive (false);
		dummyCriminals.SetActive (true);
		cutSceneCam.SetActive (true);
		// The three waits add up to delayTime: with 10, this wait is 7.5 s, followed by 1 s and
		// 1.5 s.
		yield return new WaitForSeconds (delayTime - 2.5f);
		
		// Needs an Animation on the first dummy civilian, and both an Animation and a splineMove
		// on the first two dummy criminals.
		dummyCivilians.transform.GetChild(0).GetComponent<Animation>().Play("GotShot");
		yield return new WaitForSeconds (1f);
		dummyCriminals.transform.GetChild(0).GetComponent<SWS.splineMove>().StartMove();
		dummyCriminals.transform.GetChild(1).GetComponent<SWS.splineMove>().StartMove();
		dummyCriminals.transform.GetChild(0).GetComponent<Animation>().Play("run");
		dummyCriminals.transform.GetChild(1).GetComponent<Animation>().Play("run");
		yield return new WaitForSeconds (1.5f);
		cutSceneCam.SetActive (false);
		dummyCriminals.SetActive (false);
		dummyCivilians.SetActive (false);
		pickingPosition1.SetActive (true);
		realCivilian.SetActive (true);
		SetSound (false);
		if (ShowLevelObjective != null) {
			ShowLevelObjective();
		}
	}
	IEnumerator FadeInOutHandler(){

		blackImage.gameObject.SetActive(true);
		temp.a = 0;
		blackImage.color = temp;
		blackImage.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		// Raises alpha until it passes 0.9; fadeAmount must be positive for this loop to end.
		while (temp.a <= 0.9f) {
			temp = blackImage.color;
			temp.a = temp.a + fadeAmount;	
			blackImage.color = temp;
			yield return new WaitForSeconds (fadeDelay);
		}
		if (OnExitPickingPosition != null) {
			OnExitPickingPosition();
		}
		if (SetPickUpPosition != null) {
			SetPickUpPosition(pickingPosition2.transform);
		}

		yield return new WaitForSeconds (1f);
		// The fade back starts only after the listeners have run and one more second has passed.
		while (temp.a >= 0.01f) {
			temp = blackImage.color;
			temp.a = temp.a - fadeAmount;	
			blackImage.color = temp;
			yield return new WaitForSeconds (fadeDelay);
		}
		blackImage.gameObject.SetActive (false);
	}


	/// <summary>
	/// Levels 3 and 11 use track 6, levels 7 and 8 use track 7, level 5 uses track 8, and level 10
	/// and every other level use track 9.
	/// </summary>
	private void SetSound(bool check){
		if (GameConstants.currentLevel == 3) {
			SoundManager.instance.SetCutScene6(check);
		}else if (GameConstants.currentLevel == 8) {
			SoundManager.instance.SetCutScene7(check);
			
		}else if (GameConstants.currentLevel == 5) {
			SoundManager.instance.SetCutScene8(check);
		
		}else if (GameConstants.currentLevel == 10) {
			SoundManager.instance.SetCutScene9(check);
			
		}else if (GameConstants.currentLevel == 7) {
			SoundManager.instance.SetCutScene7(check);
			
		}else if (GameConstants.currentLevel == 11) {
			SoundManager.instance.SetCutScene6(check);
		
		}else{
			SoundManager.instance.SetCutScene9(check);
		}
	}

	/// <summary>
	/// The coroutine runs up to its first wait before the next lines, so the black image is already
	/// active at zero alpha when the real actors appear.
	/// </summary>
	public void ShowCriminals(){
		StartCoroutine (FadeInOutHandler());
		realCivilian2.SetActive (true);
		realCriminals.SetActive (true);
	}

	public void ShowPickingPosition(){

		pickingPosition2.SetActive (true);
	}

}
