/*
 * Stops a spline-driven traffic car and its wheel animations while a player, enemy or robot is
 * inside this trigger, and resumes both when one of them leaves.
 */
using UnityEngine;

public class TrafficController : MonoBehaviour {

	public SWS.splineMove car;
	public Animation[] wheelAnims;

	void OnTriggerEnter(Collider other){

		if (other.tag.Equals ("Player") || other.tag.Equals ("Enemy") || other.tag.Equals ("Robot")) {
				car.Pause ();
				for (int i = 0; i < wheelAnims.Length; ++i) {
						wheelAnims [i].Stop ();	
				}
		
			
		} 

	}

	/// <summary>
	/// Repeats the pause on every physics step, so a car resumed by one body leaving stops again
	/// while another tagged body is still inside.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (other.tag.Equals ("Player") || other.tag.Equals ("Enemy") || other.tag.Equals ("Robot")) {
			car.Pause ();
			for (int i = 0; i < wheelAnims.Length; ++i) {
				wheelAnims [i].Stop ();
			}
		}



	}

	void OnTriggerExit(Collider other){
		if (other.tag.Equals ("Player") || other.tag.Equals ("Enemy") || other.tag.Equals ("Robot")) {
			car.Resume ();
			for (int i = 0; i < wheelAnims.Length; ++i) {
				wheelAnims [i].Play ();	
			}
		
		}

	}

}
