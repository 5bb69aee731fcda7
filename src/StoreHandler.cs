/*
 * Drives a store screen. A button passes a product suffix, the full product id is built from it,
 * and the id goes to the purchase helper with this object as the callback. PurchaseSuccessful then
 * hides the buttons for the bought item and records the purchase. Each time the screen is enabled,
 * HideButtons reads saved flags so items already owned stay hidden.
 */
using UnityEngine;

public class StoreHandler : MonoBehaviour, IGSSInAppPurchases
{
	public GameObject removeAdsButton;
	public GameObject doubleTimeButton;
	public GameObject doubleStaminaButton;
	public GameObject doubleHealthButton;
	public GameObject noReloadButton;
	public GameObject unlimitedGrenadesButton;

	public GameObject doubleTimeButtonLevelFail;
	public GameObject doubleHealthButtonLevelFail;
	
	/// <summary>
	/// Each full id equals prefix plus a suffix: a button that sends "double_time" builds a string
	/// equal to doubleTime, which PurchaseSuccessful then matches.
	/// </summary>
	private string removeAds = "com.pelderix.hero.city.survival.flyingpanther.remove_ads";
	private string doubleTime = "com.pelderix.hero.city.survival.flyingpanther.double_time";
	private string doubleStamina = "com.pelderix.hero.city.survival.flyingpanther.double_stamina";
	private string doubleHealth = "com.pelderix.hero.city.survival.flyingpanther.double_health";
	private string prefix = "com.pelderix.hero.city.survival.flyingpanther.";
	
	void OnEnable(){
		HideButtons ();
	}

	public void InAppClicked(string postfix){

		SoundManager.instance.PlayButtonClickSound ();
		string id = prefix + postfix;
		Debug.Log("Going to Purchase " + id);
		PELDERIXInAppPurchases.PurchaseItem(id, this);
	}
	
	/// <summary>
	/// Called back by the purchase helper through the interface. Ids are compared in full, and an
	/// id that matches none of the four branches changes nothing. Double time and double health
	/// also hide their level-fail buttons, and the last three branches store a flag of 1 that
	/// HideButtons reads on the next enable.
	/// </summary>
	public void PurchaseSuccessful(string id)
	{
		if (id.Equals (removeAds)) {
			removeAdsButton.SetActive(false);
			ConsoliPELDERIXUtills.removeAds();
			ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Store => Remove Ads Purchased");
			Debug.Log ("Remove Ads Purchased");
		} else if (id.Equals (doubleTime)) {
			doubleTimeButton.SetActive(false);
			doubleTimeButtonLevelFail.SetActive(false);
			PlayerPrefs.SetInt(MyPlayerPrefs.doubleTime,1);
			ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Store => Double Time Purchased");
			Debug.Log ("Double Time Purchased");
		} else if (id.Equals (doubleStamina)) {
			doubleStaminaButton.SetActive(false);
			PlayerPrefs.SetInt(MyPlayerPrefs.doubleStamina,1);
			ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Store => Double Stamina Purchased");
			Debug.Log ("Double Stamina Purchased");
		} else if (id.Equals (doubleHealth)) {
			doubleHealthButton.SetActive(false);
			doubleHealthButtonLevelFail.SetActive(false);
			PlayerPrefs.SetInt(MyPlayerPrefs.doubleHealth,1);
			ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Store => Double Health Purchased");
			Debug.Log ("Double Health Purchased");
		}
	}
	
	public void PurchaseCanceled(string id)
	{
		
	}
	
	/// <summary>
	/// Only a stored value of exactly 1 hides a button; a missing key reads as 0 and leaves the
	/// button shown.
	/// </summary>
	void HideButtons(){
		if (PlayerPrefs.GetInt (MyPlayerPrefs.removeAds, 0) == 1) {
			removeAdsButton.SetActive(false);
		}
		if (PlayerPrefs.GetInt (MyPlayerPrefs.doubleTime, 0) == 1) {
			doubleTimeButton.SetActive(false);
		}
		if (PlayerPrefs.GetInt (MyPlayerPrefs.doubleStamina, 0) == 1) {
			doubleStaminaButton.SetActive(false);
		}
		if (PlayerPrefs.GetInt (MyPlayerPrefs.doubleHealth, 0) == 1) {
			doubleHealthButton.SetActive(false);
		}
		if (PlayerPrefs.GetInt (MyPlayerPrefs.noReload, 0) == 1) {
			noReloadButton.SetActive(false);
		}
		if (PlayerPrefs.GetInt (MyPlayerPrefs.unlimitedGrenades, 0) == 1) {
			unlimitedGrenadesButton.SetActive(false);
		}
	}

	public void BackButtonClicked(){
		SoundManager.instance.PlayButtonClickSound ();
		// Leaves the store by loading the scene named GamePlay.
		Application.LoadLevel ("GamePlay");
	}
}
