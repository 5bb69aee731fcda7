/*
 * The first time the player enters this trigger, it shows the final spot, hides the mesh on its
 * second child and the map marker, and raises OnSwitchEngines; the once flag ignores every later
 * entry.
 */
using UnityEngine;

public class SwitchEnginesHandler : MonoBehaviour {

	public delegate void SwitchEngines();
	public static event SwitchEngines OnSwitchEngines;
	public GameObject finalSpot;
	public GameObject mapPoint;
	bool once;
	void OnTriggerEnter(Collider other){
		if (other.tag.Equals ("Player") && !once) {
			once = true;
			finalSpot.SetActive(true);
			transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
			mapPoint.SetActive(false);
			if(OnSwitchEngines != null){
				OnSwitchEngines();
			}
		}
	}
}
