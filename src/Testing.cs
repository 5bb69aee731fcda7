/*
 * Button handler that only plays the shared click sound.
 */
using UnityEngine;

public class Testing : MonoBehaviour {

	public void ButtonClicked(){

		SoundManager.instance.PlayButtonClickSound ();

	}
}
