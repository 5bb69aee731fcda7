/*
 * Adjusts the attached trail's time every 0.1 s. It first shrinks the time by 0.05 per step while
 * it is above 0.1, then grows it while it is below 0.1, switching direction at each crossing, so
 * the time settles around 0.1.
 */
using UnityEngine;
using System.Collections;

public class TrailEffectManager : MonoBehaviour {
	private TrailRenderer trailRender;
	private bool isMoveUp = false;
	// Use this for initialization
	void Start () {
		trailRender = this.gameObject.GetComponent<TrailRenderer>();
		showTrailEffect();
	}
	private void showTrailEffect()
	{
		if (isMoveUp)
		{
			StartCoroutine(showTrailNext());
		}
		else
		{
			StartCoroutine(showTrailBack());
		}
	}
	private IEnumerator showTrailBack()
	{
		if (trailRender.time > 0.1f)
		{
			trailRender.time = trailRender.time - 0.05f;
		}
		else {
			isMoveUp = true;
		}
		yield return new WaitForSeconds(0.1f);
		// Each step starts the next one, so the cycle keeps running as long as the object stays
		// active.
		showTrailEffect();
	}
	private IEnumerator showTrailNext()
	{
		if(trailRender.time < 0.1f)
		{
			trailRender.time = trailRender.time + 0.05f;
		}else
		{
			isMoveUp = false;
		}
		yield return new WaitForSeconds(0.1f);
		showTrailEffect();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
