/*
 * Central audio player. Awake publishes this object through a static field and loads the saved
 * music and effects levels. Each public method then sets the matching AudioSource's volume from
 * those levels and plays, pauses or stops it. The main menu, selection screen and gameplay tracks
 * use musicValue; every other source is scaled by soundValue. Volume is applied when a sound
 * starts, so a level change reaches a source only on its next start, except the main menu track,
 * which is updated at once.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so callers reach whichever manager woke last.
	/// </summary>
	public static SoundManager instance = null;
	
	/// <summary>
	/// Set by other code: playerDied mutes enemy fire, hit, attack and human death sounds, and
	/// levelCompleted blocks every minigun call.
	/// </summary>
	public bool playerDied,levelCompleted;
	public float musicValue,soundValue;
	
	public AudioSource gp,mm,ss,rocketFireSound, miniGunFireSound, blastSound, enemyDieSound,
	enemyFireSound,buttonClickSound,robotDeath,cutScene1,cutScene2,cutScene3,cutScene4,
	cutScene6,cutScene7,cutScene8,cutScene9,ignitionFailure,carEngine,carCrash,
	dialogueBox,levelComplete, levelFail, ouch, flyTakeOff, flying,coinSound,stampSound,
	warningBeep,robotOff, spark, attack, hit, death,claimReward, scrollSound, robotHit;
	/// <summary>
	/// Latch: after one rocket start, further starts are ignored until something clears this public
	/// field; Stop leaves it set.
	/// </summary>
	public bool playRocketSoundOnce;
	public AudioSource painLittle,painBig,painDrown,gasp,catchBreath,die,dieDrown;
	public AudioSource jumpfx,enterBulletTimeFx,exitBulletTimeFx,hitMarker,sightsUpSnd,sightsDownSnd,girldeath;

	void Awake(){
		instance = this;
		
		// The defaults 0.4 and 0.8 apply only when nothing has been saved under these keys.
		musicValue = PlayerPrefs.GetFloat (MyPlayerPrefs.musicValue, 0.4f);
		soundValue = PlayerPrefs.GetFloat (MyPlayerPrefs.fxValue, 0.8f);
	}
	
	/// <summary>
	/// Saves the level and applies it to the main menu track at once; the selection and gameplay
	/// tracks get it on their next Set call.
	/// </summary>
	public void musicValueChanged(float val){
		musicValue = val;	
		
		PlayerPrefs.SetFloat (MyPlayerPrefs.musicValue, musicValue);
		mm.volume = musicValue;
	}
	
	/// <summary>
	/// Only saves the value; sources already playing keep their volume until they are started
	/// again.
	/// </summary>
	public void soundValueChanged(float val){
		soundValue = val;
		
		PlayerPrefs.SetFloat (MyPlayerPrefs.fxValue, soundValue);
	}

	public void SetMainMenuMusic(bool check){
		if (check) {
			mm.volume = musicValue;
			mm.Play ();
		} else {
			mm.Pause ();
		}	
	}

	public void SetSelectionScreenMusic(bool check){
		if (check) {
			ss.volume = musicValue;
			ss.Play ();
		} else {
			ss.Pause ();
		}	
	}
	
	public void SetGp(bool check){
		if (check) {
			gp.volume = musicValue;
			gp.Play ();
		} else {
			gp.Pause ();
		}	
	}
	
	/// <summary>
	/// The isPlaying check keeps repeated start calls from restarting the clip.
	/// </summary>
	public void SetMiniGunFiredSound(bool check){
		if (!levelCompleted) {
			if (check) {
				if (!miniGunFireSound.isPlaying) {
					miniGunFireSound.volume = soundValue;
					miniGunFireSound.Play ();
				}
				
			} else {
				miniGunFireSound.Stop ();
			}
		}
	}

	public void SetRocketFiredSound(bool check){
		if (check) {
			if(!playRocketSoundOnce){
				playRocketSoundOnce = true;
				rocketFireSound.volume= soundValue;
				rocketFireSound.Play();
			}
		} else {
			rocketFireSound.Stop ();
		}
	}
	
	public void PlayEnemyDieSound(){
		
		enemyDieSound.volume = soundValue;
		enemyDieSound.Play();
	}
	
	public void PlayBlastSound(){
		
		blastSound.volume = soundValue;
		blastSound.Play();
	}

	public void PlayStampSound(){
		
		stampSound.volume = soundValue;
		stampSound.Play();
	}
	
	public void PlayWarningBeepSound(bool check){
		if (check) {
			warningBeep.volume = soundValue;
			warningBeep.Play();
		}else{
			warningBeep.Pause ();
		}
	}

	public void PlaySparkSound(bool check){
		if (check) {
			spark.volume = soundValue;
			spark.Play();
		}else{
			spark.Pause ();
		}
	}

	public void PlayRobotOffSound(bool check){
		if (check) {
			robotOff.volume = soundValue;
			robotOff.Play();
		}else{
			robotOff.Pause ();
		}
	}

	public void PlaycoinSound(){
		
		coinSound.volume = soundValue;
		coinSound.Play();
	}
	
	

	/// <summary>
	/// The source volume is soundValue/3 and PlayOneShot scales it again by 0.2, so a soundValue of
	/// 0.9 gives about 0.3 × 0.2 = 0.06. One-shots let overlapping shots stack, and a volume of 0
	/// skips the call.
	/// </summary>
	public void PlayEnemyFireSound(){
		if (!playerDied) {
			enemyFireSound.volume = soundValue / 3;
			enemyFireSound.pitch = UnityEngine.Random.Range (0.86f, 1f);
			
			if (enemyFireSound.volume > 0) {
				enemyFireSound.PlayOneShot (enemyFireSound.clip, 0.2f);
			}
		}
	}
	
	public void PlayButtonClickSound(){
		
		buttonClickSound.volume = soundValue;
		buttonClickSound.Play();
	}
	
	public void PlayRobotDeathSound(){
		
		robotDeath.volume = soundValue;
		robotDeath.Play();
	}

	public void PlayGirltDeathSound(){
		
		girldeath.volume = soundValue;
		girldeath.Play();
	}
	
	
	/// <summary>
	/// Cut scene tracks use soundValue, not musicValue.
	/// </summary>
	public void SetCutScene1(bool check){
		if (check) {
			cutScene1.volume = soundValue;
			cutScene1.Play();
		}else{
			cutScene1.Pause ();
		}
	}

	public void SetCutScene2(bool check){
		if (check) {
			cutScene2.volume = soundValue;
			cutScene2.Play();
		}else{
			cutScene2.Pause ();
		}
	}

	public void SetCutScene3(bool check){
		if (check) {
			cutScene3.volume = soundValue;
			cutScene3.Play();
		}else{
			cutScene3.Pause ();
		}
	}

	public void SetCutScene4(bool check){
		if (check) {
			cutScene4.volume = soundValue;
			cutScene4.Play();
		}else{
			cutScene4.Pause ();
		}
	}

	public void SetCutScene6(bool check){
		if (check) {
			cutScene6.volume = soundValue;
			cutScene6.Play();
		}else{
			cutScene6.Pause ();
		}
	}

	public void SetCutScene7(bool check){
		if (check) {
			cutScene7.volume = soundValue;
			cutScene7.Play();
		}else{
			cutScene7.Pause ();
		}
	}

	public void SetCutScene8(bool check){
		if (check) {
			cutScene8.volume = soundValue;
			cutScene8.Play();
		}else{
			cutScene8.Pause ();
		}
	}

	public void SetCutScene9(bool check){
		if (check) {
			cutScene9.volume = soundValue;
			cutScene9.Play();
		}else{
			cutScene9.Pause ();
		}
	}

	public void SetIgnitionFailureSound(bool check){
		if (check) {
			ignitionFailure.volume = soundValue;
			ignitionFailure.Play ();
		} else {
			ignitionFailure.Pause ();
		}	
	}

	public void PlayCarCrashSound(){
		carCrash.volume = soundValue;
		carCrash.Play ();
	}

	public void SetCarEngineSound(bool check){
		if (check) {
			carEngine.volume = soundValue;
			carEngine.Play ();
		} else {
			carEngine.Pause ();
		}	
	}

	public void PlayDialogueBoxSound(){
		dialogueBox.volume = soundValue;
		dialogueBox.Play ();
	}


	public void PlayLevelCompleteSound(){
		levelComplete.volume = soundValue;
		levelComplete.Play ();
	}

	public void PlayLevelFailSound(){
		levelFail.volume = soundValue;
		levelFail.Play ();
	}

	public void PlayOuchSound(){
		ouch.volume = soundValue;
		ouch.Play ();
	}

	public void PlayFlyTakeOffSound(){
		flyTakeOff.volume = soundValue;
		flyTakeOff.Play ();
	}

	/// <summary>
	/// The clip starts only when it is idle and the player is alive, so repeated calls never
	/// restart it; its volume is refreshed only while it is idle.
	/// </summary>
	public void PlayHumanDeathSound(){
		if (!death.isPlaying) {
			death.volume = soundValue;
		}

		if (!death.isPlaying && !playerDied) {
			death.Play ();
		}

	}

	/// <summary>
	/// Unlike the death sound, the volume is set on every call, so it also changes a clip that is
	/// already playing.
	/// </summary>
	public void PlayHitSound(){
		hit.volume = soundValue;
		if (!hit.isPlaying && !playerDied) {
			hit.Play ();
		}

	}

	public void PlayAttackSound(){
		attack.volume = soundValue;
		if (!attack.isPlaying && !playerDied) {
			attack.Play ();
		}
	}

	public void PlayClaimRewardSound(){
		claimReward.volume = soundValue;
		claimReward.Play ();
	}
	public void PlayScrollSound(){
		scrollSound.volume = soundValue;
		scrollSound.Play ();
	}

	/// <summary>
	/// These one-shot methods leave the source's own volume as set in the inspector and pass
	/// soundValue as the one-shot scale, so loudness is the product of the two and overlapping
	/// calls stack.
	/// </summary>
	public void PlayPainLittle(){

		painLittle.PlayOneShot (painLittle.clip, soundValue);
	}

	public void PlayPainBig(){

		painBig.PlayOneShot (painBig.clip, soundValue);
	}
	public void PlayPainDrown(){
		painDrown.PlayOneShot (painDrown.clip, soundValue);
	}
	public void PlayDie(){
		die.PlayOneShot (die.clip, soundValue);
	}
	public void PlayDieDrown(){
		dieDrown.PlayOneShot (dieDrown.clip, soundValue);
	}
	public void PlayEnterBulletTime(){
		enterBulletTimeFx.PlayOneShot (enterBulletTimeFx.clip, soundValue);
	}
	public void PlayExitBulletTime(){
		exitBulletTimeFx.PlayOneShot (exitBulletTimeFx.clip, soundValue);
	}
	public void PlayHitMarker(){
		hitMarker.PlayOneShot (hitMarker.clip, soundValue);
	}

	/// <summary>
	/// Pitch follows Time.timeScale, so at a time scale of 0.5 the clip plays at half pitch.
	/// </summary>
	public void PlaySightUpSound(){
		sightsUpSnd.volume = soundValue;
		sightsUpSnd.pitch = 1f * Time.timeScale;
		sightsUpSnd.Play ();
	}
	public void PlaySightDownSound(){
		sightsDownSnd.volume = soundValue;
		sightsDownSnd.pitch = 1f * Time.timeScale;
		sightsDownSnd.Play ();
	}
	
	public void PlayRobotHitSound(){
		if (!robotHit.isPlaying) {
			robotHit.volume = soundValue;
			robotHit.Play ();
		}
	}
}
