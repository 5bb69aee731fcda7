/*
 * Drives the in-game HUD: it drains the level timer and stamina in Update, shows and hides control
 * groups by level type and first-person mode, and turns UI button presses into static events that
 * gameplay scripts subscribe to. End-of-level flow runs through ShowLevelCompleteDialogue,
 * ShowLevelFailDialogue and TutuorialEnd, each guarded by the shared GameConstants.levelFailed and
 * levelComplete flags so only the first one to run takes effect. isGamePaused gates the timer and
 * stamina; ShowControls clears it, while HideControls, ShowPauseDialogue and the timer running out
 * set it. SetLevelType should run before ShowControls and HideControls, since both read the
 * level-type flags it sets.
 */
using System.Collections;
using System.Collections.Generic;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public class GpUiManager : MonoBehaviour
{
    /// <summary>
    /// Set together by SetLevelType, so at most one of the three is true.
    /// </summary>
    private bool isShootingLevel;
    private bool isRescueLevel;
    private bool isDualLevel;
    /// <summary>
    /// True between ManagePickUp and HasPickedUp; while it is false, ShowControls keeps the pick-up
    /// button hidden on rescue levels.
    /// </summary>
    private bool inPickingPosition;

    public Button rocketLauncherButton;
    /// <summary>
    /// Index 0 must carry a SimpleJoystick; indexes 0 to 2 are toggled by the pick-up flow and
    /// index 4 is hidden on levels past GameConstants.TotalLevels.
    /// </summary>
    public GameObject[] commonControls;
    /// <summary>
    /// Indexes 0 and 1 are hidden at the end of every ShowControls call, and index 2 is hidden on
    /// levels past TotalLevels.
    /// </summary>
    public GameObject[] shootingControls;
    /// <summary>
    /// Index 0 is the pick-up button shown by ManagePickUp.
    /// </summary>
    public GameObject[] rescueControls;
    public GameObject[] fpsControls;
    public GameObject map;

    public Image healthBarFiller;
    public Image timerFiller;
    public Image staminaFiller;
    public Text criminalCount;

    public GameObject objectiveDialogue;
    public GameObject levelCompleteDialogue;
    public GameObject pauseDialogue;
    public GameObject levelFailDialogue;
    public GameObject realLoading;
    public GameObject dummyLoading;
    public GameObject tutorialEndDialogue;
    public RectTransform joyStickPosition;
    public RectTransform joystickBase;

    private bool isFlying;
    public GameObject coinField;
    public GameObject coinField2;
    public Text coinText;
    public Text coinText2;
    /// <summary>
    /// Fraction of the timer bar drained per second; OnEnable halves it from level 14 on and halves
    /// it again when the doubleTime preference is 1.
    /// </summary>
    public float timeDecreaseAmount;
    public float staminaIncreaseAmount;
    public float staminaDecreaseAmount;

    private bool once;
    public GameObject GlowImage;
    /// <summary>
    /// Starts true so the timer and stamina stay frozen until ShowControls runs.
    /// </summary>
    private bool isGamePaused = true;

    public GameObject doubleHealthButton;
    public GameObject doubleTimeButton;
    public GameObject[] reasonsOfLevelFail;
    private int levelNumber;
    private bool firstPersonActive;

    /// <summary>
    /// Index of the equipped gun, cycled by SwitchGunsPressed; imageToShow is the sprite index
    /// picked from it by HandleGunSprites.
    /// </summary>
    int currentGun;
    int totalGuns;
    int imageToShow;
    /// <summary>
    /// Loaded from PlayerPrefs in OnEnable and saved back on each use.
    /// </summary>
    int healthPacksLeft;
    public Sprite[] gunSprites;
    public Image switchGunButton;
    public Button healthPackButton;
    public Text bulletsCountTextField;
    public Text healthPacksField;

    public Image fadeImage;
    public float fadeAmount;
    public float fadeDelay;

    /// <summary>
    /// Static events, so subscribers reach them without a reference to this component; each raiser
    /// checks for null because an event with no subscribers is null.
    /// </summary>
    public static event FlyPressed OnFlyPressed;
    public static event RobotDied OnRobotDied;
    public static event FirePressed OnFirePressed;
    public static event EquipWeaponPressed OnEquipWeaponPressed;
    public static event RocketFirePressed OnRocketFirePressed;
    public static event PickUpPressed OnPickUpPressed;
    public static event JoyStickManager DisableJoyStick;
    public static event StopFlying StopRobotFlying;
    public static event LowHealthWarning ShowWarning;
    public static event HealthMaintained CancelWarning;
    public static event PunchPressed OnPunchPressed;
    public static event KickPressed OnKickPressed;
    public static event TogglePressed OnTogglePressed;
    public static event ReloadPressed OnReloadPressed;
    public static event WalkPressed OnWalkPressed;
    public static event SprintPressed OnSprintPressed;
    public static event GrenadePressed OnGrenadePressed;
    public static event SwitchPressed OnSwitchGunsPressed;
    public static event HealthPackressed OnHealthPackPressed;
    public static event SwitchPlayers OnSwitchPlayers;


    /// <summary>
    /// Adjusts drain rates and resets the shared end-of-level flags. Example: a timeDecreaseAmount
    /// of 0.01 becomes 0.005 from level 14, and 0.0025 with doubleTime as well, so a full bar lasts
    /// 400 seconds instead of 100.
    /// </summary>
    private void OnEnable()
    {
        levelNumber = GameConstants.currentLevel;
        if (levelNumber>=14)
        {
            timeDecreaseAmount /= 2;
        }
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleTime, 0) == 1)
        {
            timeDecreaseAmount /= 2;
        }
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleStamina, 0) == 1)
        {
            staminaDecreaseAmount /= 2;
        }
        // Cleared here so the end-of-level guards in the dialogue methods accept this level's
        // result.
        GameConstants.levelFailed = false;
        GameConstants.levelComplete = false;
        StartCoroutine(ShowRealLoading());
        // Defaults to one pack when no value is saved.
        healthPacksLeft = PlayerPrefs.GetInt(MyPlayerPrefs.healthPacks, 1);
        UpdateHealthPackText();
    }

    /// <summary>
    /// Keeps the loading overlay up for seven seconds of scaled time.
    /// </summary>
    private IEnumerator ShowRealLoading()
    {
        realLoading.SetActive(true);
        yield return new WaitForSeconds(7f);
        realLoading.SetActive(false);
    }

    private void Awake()
    {
        // The sprite count is taken as the number of guns for the wrap-around in
        // SwitchGunsPressed.
        totalGuns = gunSprites.Length;
        HandleGunSprites();
    }
    private void Update()
    {
        // The timer runs only while unpaused and only on levels up to GameConstants.TotalLevels;
        // reaching zero pauses, records failure reason 0 and opens the fail dialogue.
        if (!(isGamePaused || levelNumber > GameConstants.TotalLevels))
        {
            timerFiller.fillAmount -= timeDecreaseAmount * Time.deltaTime;
            if (timerFiller.fillAmount <= 0)
            {
                timerFiller.fillAmount = 0;
                isGamePaused = true;
                GameConstants.reasonOfFailure = 0;
                ShowLevelFailDialogue();
            }
        }        
        // Stamina is not touched at all in first-person mode.
        if (!firstPersonActive)
        {
            if (!isFlying && !isGamePaused)
            {
                // Snaps to exactly 1 once within 0.01 of full so the bar does not creep past it.
                if (staminaFiller.fillAmount >= 0.99f)
                {
                    staminaFiller.fillAmount = 1f;
                }
                else
                {
                    staminaFiller.fillAmount += staminaIncreaseAmount * Time.deltaTime;
                }
            }
            if (isFlying && !isGamePaused)
            {

                // Draining to zero ends flight here and tells listeners through StopRobotFlying.
                staminaFiller.fillAmount -= staminaDecreaseAmount * Time.deltaTime;
                if (staminaFiller.fillAmount <= 0f)
                {
                    staminaFiller.fillAmount = 0f;
                    isFlying = false;
                    if (StopRobotFlying != null)
                    {
                        StopRobotFlying();
                    }
                }
            }
        }
    }

    public void KickButtonPressed()
    {
        if (OnKickPressed != null)
        {
            OnKickPressed();
        }
    }

    public void PunchButtonPressed()
    {
        if (OnPunchPressed != null)
        {
            OnPunchPressed();
        }
    }

    /// <summary>
    /// Re-arms the rocket sound whenever the button becomes usable again.
    /// </summary>
    public void setRocketLauncherButton(bool check)
    {
        rocketLauncherButton.interactable = check;
        if (check)
        {
            SoundManager.instance.playRocketSoundOnce = false;
        }
    }

    public void flyButtonPressed()
    {
        if (OnFlyPressed != null)
        {
            OnFlyPressed();
        }
    }

    /// <summary>
    /// Raises the same event as FireButtonPressed.
    /// </summary>
    public void fireButtonPressed(bool check)
    {
        if (OnFirePressed != null)
        {
            OnFirePressed(check);
        }
    }

    public void equipWeaponButtonPressed()
    {
        if (OnEquipWeaponPressed != null)
        {
            OnEquipWeaponPressed();
        }
    }

    public void rocketFireButtonPressed()
    {
        if (OnRocketFirePressed != null)
        {
            OnRocketFirePressed();
        }
    }

    public void pickUpButtonPressed()
    {
        if (OnPickUpPressed != null)
        {
            OnPickUpPressed();
        }
        // Hides the pick-up button after notifying subscribers.
        rescueControls[0].SetActive(false);
    }

    /// <summary>
    /// 1, 2 and 3 select shooting, rescue and dual; any other value leaves all three false.
    /// </summary>
    public void SetLevelType(int type)
    {
        isShootingLevel = false;
        isRescueLevel = false;
        isDualLevel = false;
        if (type == 1)
        {
            isShootingLevel = true;
        }
        else if (type == 2)
        {
            isRescueLevel = true;
        }
        else if (type == 3)
        {
            isDualLevel = true;
        }
    }

    /// <summary>
    /// Starts play: closes the passed dialogue if there is one, clears the pause flag, reads
    /// first-person mode from GameConstants.isFps and shows the matching control groups. Dual
    /// levels get the shooting controls but not the rescue ones.
    /// </summary>
    public void ShowControls(GameObject dialogueReference)
    {
        SoundManager.instance.SetGp(true);
        if (dialogueReference != null)
        {
            dialogueReference.SetActive(false);
        }
        isGamePaused = false;
        firstPersonActive = GameConstants.isFps;
        
        if (!firstPersonActive)
        {
            for (int i = 0; i < commonControls.Length; i++)
            {
                commonControls[i].SetActive(true);
            }
            if (isShootingLevel || isDualLevel)
            {
                for (int i = 0; i < shootingControls.Length; i++)
                {
                    shootingControls[i].SetActive(true);
                }
            }
            if (isRescueLevel)
            {
                for (int i = 0; i < rescueControls.Length; i++)
                {
                    rescueControls[i].SetActive(true);
                }
                // Outside a pick-up, the pick-up button is hidden again right after the loop
                // showed it.
                if (!inPickingPosition)
                {
                    rescueControls[0].SetActive(false);
                }
            }
            if (levelNumber> GameConstants.TotalLevels)
            {
                shootingControls[2].SetActive(false);
                commonControls[4].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < fpsControls.Length; i++)
            {
                fpsControls[i].SetActive(true);
            }
            
        }
        map.SetActive(true);
        // Runs in both modes, so these two shooting controls always start hidden.
        shootingControls[0].SetActive(false);
        shootingControls[1].SetActive(false);
    }

    /// <summary>
    /// Pauses and hides the groups for the current level type, and fpsControls regardless of mode.
    /// </summary>
    public void HideControls()
    {
        isGamePaused = true;
        SoundManager.instance.SetGp(false);
        for (int i = 0; i < commonControls.Length; i++)
        {   
            commonControls[i].SetActive(false);
        }
        if (isShootingLevel||isDualLevel)
        {
            for (int i = 0; i < shootingControls.Length; i++)
            {
                shootingControls[i].SetActive(false);
            }
        }
        if (isRescueLevel)
        {
            for (int i = 0; i < rescueControls.Length; i++)
            {
                rescueControls[i].SetActive(false);
            }
            
        }
        for (int i = 0; i < fpsControls.Length; i++)
        {
            fpsControls[i].SetActive(false);
        }
        map.SetActive(false);
    }

    public void ShowObjectiveDialogue(string objectiveText)
    {
        objectiveDialogue.SetActive(true);
        objectiveDialogue.GetComponent<ObjectiveDialogueHandler>().SetObjectiveText(objectiveText);
    }

    /// <summary>
    /// Enters pick-up state: hides the first three common controls, releases the joystick via
    /// OnPointerUp and moves its base back to joyStickPosition, then tells listeners to disable the
    /// joystick and stop flying. The end-of-level methods reuse it for this release and then hide
    /// the pick-up button again.
    /// </summary>
    public void ManagePickUp()
    {
        inPickingPosition = true;
        commonControls[0].SetActive(false);
        commonControls[1].SetActive(false);
        commonControls[2].SetActive(false);
        commonControls[0].GetComponent<SimpleJoystick>().OnPointerUp();
        rescueControls[0].SetActive(true);
        joystickBase.position = joyStickPosition.position;

        if (DisableJoyStick != null)
        {
            DisableJoyStick();
        }
        if (StopRobotFlying != null)
        {
            StopRobotFlying();
        }
    }
    
    /// <summary>
    /// Restores the three controls hidden by ManagePickUp; the pick-up button itself is hidden by
    /// pickUpButtonPressed.
    /// </summary>
    public void HasPickedUp()
    {
        inPickingPosition = false;
        commonControls[0].SetActive(true);
        commonControls[1].SetActive(true);
        commonControls[2].SetActive(true);
    }

    /// <summary>
    /// Tutorial form of level completion: unlocks the next level only if this is the highest
    /// unlocked one, adds 50 coins and shows the total in the tutorial dialogue. Unlike
    /// ShowLevelCompleteDialogue it has no TotalLevels cap and hides no controls.
    /// </summary>
    public void TutuorialEnd()
    {
        if (!GameConstants.levelFailed && !GameConstants.levelComplete)
        {
            GameConstants.levelComplete = true;
            // Example: with LevelsUnlocked 3 and levelNumber 3 it becomes 4; replaying level 1
            // leaves it at 3.
            if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == levelNumber)
            {
                PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, levelNumber + 1);
            }
            PlayerPrefs.SetInt(MyPlayerPrefs.coins, PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0) + 50);
            coinText2.text = PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0).ToString();
            SoundManager.instance.SetGp(false);
            SoundManager.instance.levelCompleted = true;
            SoundManager.instance.PlayLevelCompleteSound();
            tutorialEndDialogue.SetActive(true);
            StartCoroutine(ShowCoins(false));
        }
    }

    public void ShowLevelCompleteDialogue()
    {
        if (!GameConstants.levelFailed && !GameConstants.levelComplete)
        {
            SoundManager.instance.PlayWarningBeepSound(false);
            GameConstants.isShowingWarning = false;
            GameConstants.levelComplete = true;
            // The second check stops unlocking past the last level: once LevelsUnlocked equals
            // TotalLevels it no longer grows.
            if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == levelNumber && PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked,0)<GameConstants.TotalLevels)
            {
                PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, levelNumber + 1);
            }
            PlayerPrefs.SetInt(MyPlayerPrefs.coins, PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0) + 50); //each level completion givwes +50 points
            coinText.text = PlayerPrefs.GetInt(MyPlayerPrefs.coins, 0).ToString();
            SoundManager.instance.levelCompleted = true;
            // HideControls pauses the timer and ManagePickUp releases the held joystick; the
            // pick-up button ManagePickUp shows is hidden again on the next line.
            HideControls();
            ManagePickUp();
            rescueControls[0].SetActive(false);
            SoundManager.instance.PlayLevelCompleteSound();
            levelCompleteDialogue.SetActive(true);
            // The logged number is levelNumber + 1, so levelNumber 0 logs as Level 1.
            string levelNo= (levelNumber + 1).ToString();
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Level "+ levelNo + " Completed.");
            // Coins appear and the ad is requested two seconds later, both in scaled time.
            StartCoroutine(ShowCoins(true));
            StartCoroutine(CallAd(2));
        }
    }

    /// <summary>
    /// val true uses the level-complete coin field, false the tutorial one; the coin sound follows
    /// 0.3 seconds after the field appears.
    /// </summary>
    private IEnumerator ShowCoins(bool val)
    {
        yield return new WaitForSeconds(2f);
        if (val)
        {
            coinField.SetActive(true);
        }
        else
        {
            coinField2.SetActive(true);
        }
        yield return new WaitForSeconds(.3f);
        SoundManager.instance.PlaycoinSound();
    }

    private IEnumerator CallAd(int adNumber)
    {
        yield return new WaitForSeconds(2f);
        ConsoliGSSUtills.showAd(adNumber);
    }

    public void UpdateEnemyBar(string enemiesKilledSoFar)
    {
        criminalCount.text = enemiesKilledSoFar;
    }

    /// <summary>
    /// Takes health as a 0..1 fraction. At 0.01 or below while unpaused it zeroes the bar and
    /// starts the death flow with failure reason 1; otherwise 0.4 or below shows the glow and
    /// warning, and above 0.4 clears them. Example: 0.3 shows the warning, and so does 0.005 while
    /// paused, since the first branch needs an unpaused game.
    /// </summary>
    public void UpdateHealthBar(float healthLeft)
    {
        if (healthLeft<=0.01f && !isGamePaused)
        {
            healthLeft = 0f;
            SoundManager.instance.PlayRobotDeathSound();
            GameConstants.reasonOfFailure = 1;
            HealthLost();
		}
        else if (healthLeft<=0.4f)
        {
            GlowImage.SetActive(true);
            if (ShowWarning != null)
            {
                ShowWarning();
            }        
        }
        else if (healthLeft>0.4f)
        {
            GlowImage.SetActive(false);
            if (CancelWarning != null)
            {
                CancelWarning();
            }
        }
        healthBarFiller.fillAmount = healthLeft;
    }

    public void ShowLoading()
    {
        SoundManager.instance.SetGp(false);
        dummyLoading.SetActive(true);
    }

    /// <summary>
    /// Stops the warning, hides controls and releases the joystick as the fail dialogue does, but
    /// opens no dialogue; it only raises OnRobotDied.
    /// </summary>
    void HealthLost()
    {
        SoundManager.instance.PlayWarningBeepSound(false);
        GameConstants.isShowingWarning = false;
        SoundManager.instance.playerDied = true;
        HideControls();
        ManagePickUp();
        rescueControls[0].SetActive(false);
        if (OnRobotDied != null)
        {
            OnRobotDied();
        }
    }

    /// <summary>
    /// Takes effect once per level through the shared flags: shows the offer matching the failure
    /// reason, logs the failed level, then shows the reason stamp and requests an ad after two
    /// seconds.
    /// </summary>
    public void ShowLevelFailDialogue()
    {
        if (!GameConstants.levelFailed && !GameConstants.levelComplete)
        {
            SoundManager.instance.PlayWarningBeepSound(false);
            GameConstants.isShowingWarning = false;
            GameConstants.levelFailed = true;
            SoundManager.instance.playerDied = true;            
            SoundManager.instance.levelCompleted = true;
            HideControls();
            ManagePickUp();
            rescueControls[0].SetActive(false);
            SoundManager.instance.PlayLevelFailSound();
            ShowInApp();
            // Levels past TotalLevels log a fixed message instead of a level number.
            if (levelNumber<=GameConstants.TotalLevels)
            {
                string levelNo = (levelNumber + 1).ToString();
                ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Level " + levelNo + " Failed.");
            }
            else
            {
                ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " Robots War Level Failed. ");
            }
            levelFailDialogue.SetActive(true);
            StartCoroutine(ShowReason());
            StartCoroutine(CallAd(2));
        }
    }

    IEnumerator ShowReason()
    {
        yield return new WaitForSeconds(2f);
        // reasonOfFailure indexes reasonsOfLevelFail, so it must be set before this point: 0 by
        // the timer, 1 by health.
        reasonsOfLevelFail[GameConstants.reasonOfFailure].SetActive(true);
        yield return new WaitForSeconds(.3f);
        SoundManager.instance.PlayStampSound();
    }


    /// <summary>
    /// Offers double time after a timer failure and double health after any other reason, each only
    /// while the matching preference is still 0.
    /// </summary>
    void ShowInApp()
    {
        if (GameConstants.reasonOfFailure == 0)
        {
            if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleTime, 0) == 0)
            {
                doubleTimeButton.SetActive(true);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleHealth, 0) == 0)
            {
                doubleHealthButton.SetActive(true);
            }
        }
    }



    public void SetGamePaused(bool check)
    {
        isGamePaused = check;
    }

    public void SetFlying(bool check)
    {
        isFlying = check;
    }

    public void ShowPauseDialogue()
    {
        SoundManager.instance.PlayWarningBeepSound(false);
        GameConstants.isShowingWarning = false;
        // A near-zero timeScale all but stops scaled-time movement and WaitForSeconds coroutines;
        // it is not restored here.
        Time.timeScale = 0.00001f;
        isGamePaused = true;
        pauseDialogue.SetActive(true);
        ConsoliGSSUtills.showAd(3);
    }

    public void FireButtonPressed(bool condition)
    {
        if (OnFirePressed != null)
        {
            OnFirePressed(condition);
        }
    }

    public void ToggleButtonPressed()
    {
        if (OnTogglePressed!=null)
        {
            OnTogglePressed();
        }
    }

    public void ReloadButtonPressed(bool check)
    {
        if (OnReloadPressed!=null)
        {
            OnReloadPressed(check);
        }
    }

    public void WalkButtonPressed(bool check)
    {
        if (OnWalkPressed != null)
        {
            OnWalkPressed(check);
        }

    }

    public void SprintButtonPressed(bool check)
    {
        if (OnSprintPressed != null)
        {
            OnSprintPressed(check);
        }
    }

    public void GrenadeButtonPressed()
    {
        if (OnGrenadePressed!=null)
        {
            OnGrenadePressed();
        }
    }

    /// <summary>
    /// Cycles currentGun 0, 1, ... and back to 0 at totalGuns. The index advances even with no
    /// subscriber, but the icon refresh and event happen only when someone listens.
    /// </summary>
    public void SwitchGunsPressed()
    {
        currentGun++;
        if (currentGun == totalGuns)
        {
            currentGun = 0;            
        }
        if (OnSwitchGunsPressed!=null)
        {
            HandleGunSprites();
            OnSwitchGunsPressed(currentGun);
        }
    }

    /// <summary>
    /// Shows the icon of the next gun: gun 0 shows sprite 1, gun 1 sprite 2 and gun 2 sprite 0,
    /// which fits a set of three sprites.
    /// </summary>
    void HandleGunSprites()
    {
        if (currentGun == 2)
        {
            imageToShow = 0;
        }
        else
        {
            imageToShow = currentGun + 1;
        }
        switchGunButton.sprite = gunSprites[imageToShow];
    }

    /// <summary>
    /// Also disables the health-pack button; ShowHealthPackButton(true) must be called to enable it
    /// again.
    /// </summary>
    private void UpdateHealthPackText()
    {
        ShowHealthPackButton(false);
        healthPacksField.text = healthPacksLeft.ToString();
    }

    /// <summary>
    /// Nothing here stops the count going below zero; the button, usable only while a pack is left,
    /// is the only guard.
    /// </summary>
    public void HealthPackUsed()
    {
        healthPacksLeft--;
        PlayerPrefs.SetInt(MyPlayerPrefs.healthPacks, healthPacksLeft);
        UpdateHealthPackText();
        if(OnHealthPackPressed != null)
        {
            OnHealthPackPressed();
        }
    }

    public void ShowHealthPackButton(bool check)
    {
        // Usable only when asked for and while at least one pack remains.
        healthPackButton.interactable = check && healthPacksLeft > 0;
    }

    public void UpdateBulletsCount(string bulletsCount)
    {
        bulletsCountTextField.text = bulletsCount;
    }

    public void FadeHandler()
    {
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// Hides controls and releases the joystick, fades fadeImage to opaque, raises OnSwitchPlayers
    /// while the screen is covered, holds one second, then fades back and hides the image. Each
    /// step adds fadeAmount every fadeDelay seconds, so 0.05 takes 20 steps each way; fadeAmount
    /// must be positive for the loops to end. Controls are not shown again here.
    /// </summary>
    IEnumerator FadeIn()
    {
        HideControls();
        joystickBase.position = joyStickPosition.position;
        if (DisableJoyStick != null)
        {
            DisableJoyStick();
        }
        commonControls[0].GetComponent<SimpleJoystick>().joystickUp = true;
        
        var temp = fadeImage.color;
        temp.a = 0;
        fadeImage.color = temp;
        fadeImage.gameObject.SetActive(true);
        while (fadeImage.color.a < 1)
        {            
            temp = fadeImage.color;
            temp.a += fadeAmount;
            fadeImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);
        }
        if (OnSwitchPlayers != null)
        {
            OnSwitchPlayers();
        }
        yield return new WaitForSeconds(1.0f);
        // Alpha is not clamped, so the fade-in can end above 1; resetting it starts the fade-out
        // from exactly 1.
        temp.a = 1;
        fadeImage.color = temp;
        while (fadeImage.color.a > 0)
        {
            temp = fadeImage.color;
            temp.a -= fadeAmount;
            fadeImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);
        }
        fadeImage.gameObject.SetActive(false);
    }

    public delegate void EquipWeaponPressed();
    public delegate void FirePressed(bool check);
    public delegate void FlyPressed();
    public delegate void GrenadePressed();
    public delegate void HealthMaintained();
    public delegate void HealthPackressed();
    public delegate void JoyStickManager();
    public delegate void KickPressed();
    public delegate void LowHealthWarning();
    public delegate void PickUpPressed();
    public delegate void PunchPressed();
    public delegate void ReloadPressed(bool check);
    public delegate void RobotDied();
    public delegate void RocketFirePressed();
    public delegate void SprintPressed(bool check);
    public delegate void StopFlying();
    public delegate void SwitchPlayers();
    public delegate void SwitchPressed(int gun);
    public delegate void TogglePressed();
    public delegate void WalkPressed(bool check);
}
