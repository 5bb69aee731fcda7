/*
 * Runs a street cut scene. Start begins cut scene track 2. StopCar1 halts the car's wheel
 * animations, then fades the screen to black and back, showing the dummy criminals while the
 * screen is dark. GotoHit plays the attack and then, through EndCutScene, swaps the staged
 * criminals for the real ones, stops the track and raises ShowLevelObjective.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StreetFight : MonoBehaviour {
	public GameObject standingCriminals,dummyCriminals,realCriminals;
	public Animation[] wheelCar1; 
	public GameObject criminal1,criminal2,criminal3,criminal4;
	private Animation criminalAnim1,criminalAnim2,criminalAnim3,criminalAnim4;
	public GameObject cutSceneCam;
	public Image fadeImage;
	public float fadeAmount,fadeDelay;
	public delegate void ShowObjective();
	public static event ShowObjective ShowLevelObjective;
	bool once;
	// Use this for initialization
	void Start () {
		SoundManager.instance.SetCutScene2 (true);
		criminalAnim1 = criminal1.GetComponent<Animation> ();
		criminalAnim2 = criminal2.GetComponent<Animation> ();
		criminalAnim3 = criminal3.GetComponent<Animation> ();
		criminalAnim4 = criminal4.GetComponent<Animation> ();
	}
	public void StopCar1(){
		for (int i = 0; i < wheelCar1.Length; ++i) {
			wheelCar1[i].Stop();
		}
		StartCoroutine (FadeHandle ());
	}
	public void GotoHit(){
		criminalAnim1.wrapMode = WrapMode.Once;
		criminalAnim1.CrossFade ("attack 1");
		StartCoroutine (EndCutScene ());
	}
	IEnumerator FadeHandle(){
		yield return new WaitForSeconds (2f);
		Color temp = fadeImage.color;
		temp.a = 0;
		fadeImage.color = temp;
		fadeImage.gameObject.SetActive (true);

		// fadeAmount must be positive or this loop never ends. With 0.05 and a fadeDelay of 0.02,
		// each fade takes 20 steps, about 0.4 s.
		while (fadeImage.color.a < 1f) {
			temp = fadeImage.color;
			temp.a += fadeAmount;
			fadeImage.color = temp;
			yield return new WaitForSeconds (fadeDelay);
		}

		dummyCriminals.SetActive (true);
		// Alpha is reset to exactly 1 because the loop can overshoot, so the fade-out starts from
		// a clean value.
		temp.a = 1f;
		fadeImage.color = temp;
		
		while (fadeImage.color.a > 0f) {
			temp = fadeImage.color;
			temp.a -= fadeAmount;
			fadeImage.color = temp;
			yield return new WaitForSeconds (fadeDelay);
		}
		fadeImage.gameObject.SetActive (false);
	}
	IEnumerator EndCutScene(){
		yield return new WaitForSeconds (1f);
		criminalAnim2.CrossFade ("GotShot");
		criminalAnim3.CrossFade ("run");
		criminalAnim4.CrossFade ("run");
		criminal3.GetComponent<SWS.splineMove>().StartMove();
		criminal4.GetComponent<SWS.splineMove>().StartMove();
		yield return new WaitForSeconds (4f);
		cutSceneCam.SetActive (false);
		standingCriminals.SetActive (false);
		realCriminals.SetActive (true);
		SoundManager.instance.SetCutScene2 (false);
		if (ShowLevelObjective != null) {
			ShowLevelObjective();
		}
	}
}
