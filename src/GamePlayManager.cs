/*
 * Routes gameplay events between the scene's scripts: private handlers are attached to static
 * events raised by UI, level, enemy, weapon and player scripts, and each handler forwards to the
 * third-person robot controller, the first-person player's input, or the UI manager. Awake caches
 * the player components, OnEnable and OnDisable attach and detach the handlers, and everything
 * else runs when an event fires. The handlers share the kill counter and target, the current level
 * type, and the pick-up transform that Update pins the robot to while isPickingUp is set.
 * GameConstants.isFps picks the robot or first-person path on death, and SwitchPlayers sets it
 * when control moves to the first-person player.
 */
using UnityEngine;
using System.Collections;

public class GamePlayManager : MonoBehaviour
{
	HeroCamera playerCamera;
	HeroCtrl playerController;
	HeroControllerExtension playerControllerExtension;
	public GameObject myPlayer, myPlayerCam;
	public MiniGun_FireScript_Handler miniGunFireHandler;
	public LauncherMechanics_Handler rocketLauncherHandler;
	public GpUiManager gpUiManager;
	public PersonSwitchingHandler personSwitchingHandler;
	public LevelHandler levelHandler;
	/// <summary>
	/// Set by SetPickUpPosition; it must be assigned before OnPickingPosition runs or Update reads
	/// it with isPickingUp set.
	/// </summary>
	Transform pickingUpPosition;
	/// <summary>
	/// The kill counter and target feed the "killed/total" enemy bar text; enemiesKilledSoFar is
	/// reset only when a wave is cleared in EnemyKilled's beyond-TotalLevels branch.
	/// </summary>
	int totalEnemiesToKill, enemiesKilledSoFar, currentLevelType;

	/// <summary>
	/// Indexed by GameConstants.currentRobot, so the array needs an entry at that index.
	/// </summary>
	public Texture[] robotTextures;
	/// <summary>
	/// SetTexture writes mainTexture on this material itself, so every renderer using it shows the
	/// change.
	/// </summary>
	public Material robotMaterial;
	public GameObject robotDeathScene;

	public HiestHandler policeHiestHandler, museumHiestHandler, streetTerrorHiestHandler, roofTopHiestHandler;
	public TriosLevelHandler criminalOnLoose, warDogs, killingSpree;
	public RobotBattleHandler robotBattleHandler, prisonEscapeHandler;

	public GameObject fpsCam, myFpsPlayer, playerObj;
	InputControl playerInputControl;
	FPSPlayer fpsPlayer;
	ShakeCamera camObj;
	public GameObject dustParticles;

	/// <summary>
	/// The events are static, so they outlive this component; every handler attached here is
	/// detached in OnDisable so that, after a scene reload, events don't still call this destroyed
	/// instance. Several sources share one handler, e.g. fifteen level scripts all route
	/// ShowLevelObjective to the same method.
	/// </summary>
	void OnEnable()
	{
		LevelHandler.SetPickUpPosition += SetPickUpPosition;
		LevelHandler.SetLevelType += SetLevelType;
		LevelHandler.SetLevelObjectiveText += SetLevelObjectiveText;
		LevelHandler.ShowWeaponary += ShowWeaponary;
		LevelHandler.SetStartPosition += SetStartPosition;
		LevelHandler.SetEnemiesToKill += SetEnemiesToKill;

		RobotBattleHandler.SetEnemiesToKill += SetEnemiesToKill;
		RobotBattleHandler.ShowLevelObjective += ShowLevelObjective;

		GpUiManager.OnFlyPressed += OnFlyPressed;
		GpUiManager.OnFirePressed += OnFirePressed;
		GpUiManager.OnEquipWeaponPressed += OnEquipWeaponPressed;
		GpUiManager.OnRocketFirePressed += OnRocketFirePressed;
		GpUiManager.OnPickUpPressed += OnPickUpPressed;
		GpUiManager.DisableJoyStick += DisableJoyStick;
		GpUiManager.StopRobotFlying += StopRobotFlying;
		GpUiManager.ShowWarning += ShowWarning;
		GpUiManager.CancelWarning += CancelWarning;
		GpUiManager.OnRobotDied += OnRobotDied;
		GpUiManager.OnTogglePressed += OnTogglePressed;
		GpUiManager.OnReloadPressed += OnReloadPressed;
		GpUiManager.OnSprintPressed += OnSprintPressed;
		GpUiManager.OnWalkPressed += OnWalkPressed;
		GpUiManager.OnGrenadePressed += OnGrenadePressed;
		GpUiManager.OnSwitchGunsPressed += OnSwitchGunsPressed;
		GpUiManager.OnHealthPackPressed += OnHealthPackPressed;
		GpUiManager.OnSwitchPlayers += SwitchPlayers;

		LauncherMechanics_Handler.SetRocketButton += SetRocketButton;
		HeroControllerExtension.NormalizedHealthLeft += NormalizedHealthLeft;
		HeroControllerExtension.HasPickedUpPerson += HasPickedUpPerson;
		HeroControllerExtension.SwitchPersons += SwitchPersons;
		HeroControllerExtension.OnLandingEffect += OnLandingEffect;
		NPCAttack.ConsumePlayerHealth += ConsumePlayerHealth;
		MiniGun_FireScript_Handler.GunBulletsFired += GunBulletsFired;
		MiniGun_FireScript_Handler.SetYAxis += SetYAxis;
		HomingMissile_Launcher.RocketFired += RocketFired;
		ObjectiveDialogueHandler.ShowControls += ShowControls;

		PickUpHandler.OnPickingPosition += OnPickingPosition;

		CarTheft.ShowLevelObjective += ShowLevelObjective;
		CarAccident.ShowLevelObjective += ShowLevelObjective;
		BusBlast.ShowLevelObjective += ShowLevelObjective;
		AccidentHandler.ShowLevelObjective += ShowLevelObjective;
		gasBlast.ShowLevelObjective += ShowLevelObjective;
		RobotInvasion.ShowLevelObjective += ShowLevelObjective;
		HiestHandler.ShowLevelObjective += ShowLevelObjective;
		petrolPumpBlastHandler.ShowLevelObjective += ShowLevelObjective;
		DrugDealing.ShowLevelObjective += ShowLevelObjective;
		PersonHitHandler.ShowLevelObjective += ShowLevelObjective;
		AmbulanceHandler.ShowLevelObjective += ShowLevelObjective;
		RoofTopFireHandler.ShowLevelObjective += ShowLevelObjective;
		BeatingAnInnocent.ShowLevelObjective += ShowLevelObjective;
		OfficeRobbery.ShowLevelObjective += ShowLevelObjective;
		StreetFight.ShowLevelObjective += ShowLevelObjective;

		FinalSpotHandler.LevelCompleteHandler += LevelCompleteHandler;
		CharacterDamage.EnemyKilled += EnemyKilled;
		LevelEndHandler.OnNextPressed += OnNextPressed;
		LevelEndHandler.OnRestartPressed += OnRestartPressed;
		
		HeroCtrl.RobotFlyingStopped += RobotFlyingStopped;
		PauseHandler.ShowGameControls += ShowControls;
		PauseHandler.OnRestartPressed += OnRestartPressed;
		
		TutorialHandler.LevelCompleteHandler += TutuorialEnd;
		TutorialHandler.DisableJoyStick += DisableJoyStick;
		
		TriosLevelHandler.SetPickUpPosition += SetPickUpPosition;
		TriosLevelHandler.ShowLevelObjective += ShowLevelObjective;

		TriosLevelHandler.OnExitPickingPosition += OnExitPickingPosition;
		DropPerson.OnDropingPosition += OnDropingPosition;

		GpUiManager.OnKickPressed += OnKickPressed;
		GpUiManager.OnPunchPressed += OnPunchPressed;

		EnemyManager.OnTargetAttacked_ += ConsumePlayerHealth;
		EnemyAI.EnemyKilled += EnemyKilled;

		FPSPlayer.UpdateHealthPoints += UpdateHealthPoints;
		FPSPlayer.ShowHpButton += ShowHpButton;
		WeaponBehavior.UpdateBulletsCount += UpdateBulletsCount;
		SwitchEnginesHandler.OnSwitchEngines += OnSwitchEngines;
	}

	void OnDisable()
	{
		GpUiManager.OnFlyPressed -= OnFlyPressed;
		GpUiManager.OnFirePressed -= OnFirePressed;
		GpUiManager.OnEquipWeaponPressed -= OnEquipWeaponPressed;
		GpUiManager.OnRocketFirePressed -= OnRocketFirePressed;
		GpUiManager.OnPickUpPressed -= OnPickUpPressed;
		GpUiManager.DisableJoyStick -= DisableJoyStick;
		GpUiManager.StopRobotFlying -= StopRobotFlying;
		GpUiManager.CancelWarning -= CancelWarning;
		GpUiManager.ShowWarning -= ShowWarning;
		GpUiManager.OnRobotDied -= OnRobotDied;
		GpUiManager.OnTogglePressed -= OnTogglePressed;
		GpUiManager.OnReloadPressed -= OnReloadPressed;
		GpUiManager.OnSprintPressed -= OnSprintPressed;
		GpUiManager.OnWalkPressed -= OnWalkPressed;
		GpUiManager.OnGrenadePressed -= OnGrenadePressed;
		GpUiManager.OnSwitchGunsPressed -= OnSwitchGunsPressed;
		GpUiManager.OnHealthPackPressed -= OnHealthPackPressed;
		GpUiManager.OnSwitchPlayers -= SwitchPlayers;

		LauncherMechanics_Handler.SetRocketButton -= SetRocketButton;
		HeroControllerExtension.NormalizedHealthLeft -= NormalizedHealthLeft;
		HeroControllerExtension.HasPickedUpPerson -= HasPickedUpPerson;
		HeroControllerExtension.SwitchPersons -= SwitchPersons;
		HeroControllerExtension.OnLandingEffect -= OnLandingEffect;
		NPCAttack.ConsumePlayerHealth -= ConsumePlayerHealth;
		MiniGun_FireScript_Handler.GunBulletsFired -= GunBulletsFired;
		MiniGun_FireScript_Handler.SetYAxis -= SetYAxis;
		HomingMissile_Launcher.RocketFired -= RocketFired;
		LevelHandler.SetLevelType -= SetLevelType;
		LevelHandler.SetLevelObjectiveText -= SetLevelObjectiveText;
		LevelHandler.ShowWeaponary -= ShowWeaponary;
		LevelHandler.SetStartPosition -= SetStartPosition;
		LevelHandler.SetPickUpPosition -= SetPickUpPosition;
		LevelHandler.SetEnemiesToKill -= SetEnemiesToKill;
		ObjectiveDialogueHandler.ShowControls -= ShowControls;

		PickUpHandler.OnPickingPosition -= OnPickingPosition;

		CarTheft.ShowLevelObjective -= ShowLevelObjective;
		CarAccident.ShowLevelObjective -= ShowLevelObjective;
		AccidentHandler.ShowLevelObjective -= ShowLevelObjective;
		BusBlast.ShowLevelObjective -= ShowLevelObjective;
		HiestHandler.ShowLevelObjective -= ShowLevelObjective;
		RobotInvasion.ShowLevelObjective -= ShowLevelObjective;
		gasBlast.ShowLevelObjective -= ShowLevelObjective;
		BeatingAnInnocent.ShowLevelObjective -= ShowLevelObjective;
		petrolPumpBlastHandler.ShowLevelObjective -= ShowLevelObjective;
		DrugDealing.ShowLevelObjective -= ShowLevelObjective;
		PersonHitHandler.ShowLevelObjective -= ShowLevelObjective;
		AmbulanceHandler.ShowLevelObjective -= ShowLevelObjective;
		OfficeRobbery.ShowLevelObjective -= ShowLevelObjective;
		RoofTopFireHandler.ShowLevelObjective -= ShowLevelObjective;
		StreetFight.ShowLevelObjective -= ShowLevelObjective;
		FinalSpotHandler.LevelCompleteHandler -= LevelCompleteHandler;
		TriosLevelHandler.ShowLevelObjective -= ShowLevelObjective;
		
		CharacterDamage.EnemyKilled -= EnemyKilled;
		LevelEndHandler.OnNextPressed -= OnNextPressed;
		LevelEndHandler.OnRestartPressed -= OnRestartPressed;
		
		HeroCtrl.RobotFlyingStopped -= RobotFlyingStopped;
		PauseHandler.ShowGameControls -= ShowControls;
		PauseHandler.OnRestartPressed -= OnRestartPressed;
		
		TutorialHandler.LevelCompleteHandler -= TutuorialEnd;
		TutorialHandler.DisableJoyStick -= DisableJoyStick;
		
		TriosLevelHandler.OnExitPickingPosition -= OnExitPickingPosition;
		TriosLevelHandler.SetPickUpPosition -= SetPickUpPosition;
		DropPerson.OnDropingPosition -= OnDropingPosition;
		
		RobotBattleHandler.SetEnemiesToKill -= SetEnemiesToKill;
		RobotBattleHandler.ShowLevelObjective -= ShowLevelObjective;

		GpUiManager.OnKickPressed -= OnKickPressed;
		GpUiManager.OnPunchPressed -= OnPunchPressed;
		EnemyManager.OnTargetAttacked_ -= ConsumePlayerHealth;
		EnemyAI.EnemyKilled -= EnemyKilled;

		FPSPlayer.UpdateHealthPoints -= UpdateHealthPoints;
		FPSPlayer.ShowHpButton -= ShowHpButton;
		WeaponBehavior.UpdateBulletsCount -= UpdateBulletsCount;
		SwitchEnginesHandler.OnSwitchEngines -= OnSwitchEngines;
	}

	void Awake()
	{
		// Components are cached once here, before any event handler can run, and every forwarding
		// method below depends on these references.
		playerController = myPlayer.GetComponent<HeroCtrl>();
		playerControllerExtension = myPlayer.GetComponent<HeroControllerExtension>();
		playerCamera = myPlayer.GetComponent<HeroCamera>();

		playerInputControl = myFpsPlayer.GetComponent<InputControl>();
		fpsPlayer = myFpsPlayer.GetComponent<FPSPlayer>();
		// Puts the selected robot's texture on the shared material when the scene starts.
		SetTexture(robotTextures[GameConstants.currentRobot]);
		camObj = myPlayerCam.GetComponent<ShakeCamera>();
	}

	void Start()
	{
		// Pushes the current "killed/total" text to the UI after a 10 second delay.
		StartCoroutine(UpdateEnemyBar(10f));
	}

	bool isPickingUp;

	/// <summary>
	/// While a person is being picked up, the robot is snapped to the pick-up transform every
	/// frame, overriding any movement, until HasPickedUpPerson clears the flag.
	/// </summary>
	void Update()
	{
		if(isPickingUp)
		{
			myPlayer.transform.position = pickingUpPosition.position;
			myPlayer.transform.rotation = pickingUpPosition.rotation;
		}
	}

	/// <summary>
	/// Places the death scene at whichever player is active. Third-person mode uses the robot's
	/// pose, stops coroutines on both robot controller components and hides the robot. First-person
	/// mode uses the FPS player's position one unit lower with the camera's rotation.
	/// </summary>
	void OnRobotDied()
	{
		if(!GameConstants.isFps)
		{
			robotDeathScene.transform.position = myPlayer.transform.position;
			robotDeathScene.transform.rotation = myPlayer.transform.rotation;
			playerController.StopAllCoroutines();
			playerControllerExtension.StopAllCoroutines();
			myPlayer.SetActive(false);
		}
		else
		{
			robotDeathScene.transform.position = new Vector3(myFpsPlayer.transform.position.x , myFpsPlayer.transform.position.y - 1f, myFpsPlayer.transform.position.z);
			robotDeathScene.transform.rotation = fpsCam.transform.rotation;
		}

		robotDeathScene.SetActive(true);
		StartCoroutine(ManageDeathScene());
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the fail dialogue appears after 2 seconds of game time,
	/// not real time.
	/// </summary>
	IEnumerator ManageDeathScene()
	{
		SoundManager.instance.PlaySparkSound(true);
		SoundManager.instance.PlaySparkSound(false);
		SoundManager.instance.PlayRobotOffSound(false);
		yield return new WaitForSeconds(2f);
		gpUiManager.ShowLevelFailDialogue();
	}

	/// <summary>
	/// The shared isShowingWarning flag stops repeat calls from stacking coroutines. The beep is
	/// switched off by OffBeepSound after 3 seconds even if CancelWarning never runs.
	/// </summary>
	void ShowWarning()
	{
		if(!GameConstants.isShowingWarning)
		{
			GameConstants.isShowingWarning = true;
			SoundManager.instance.PlayWarningBeepSound(true);
			// Started by name so that CancelWarning's StopCoroutine("DisplayWarning") can stop it;
			// string-based StopCoroutine only stops coroutines started by string.
			StartCoroutine("DisplayWarning");
			StartCoroutine(OffBeepSound());
		}
	}

	void CancelWarning()
	{
		GameConstants.isShowingWarning = false;
		SoundManager.instance.PlayWarningBeepSound(false);
		StopCoroutine("DisplayWarning");
		SetTexture(robotTextures[GameConstants.currentRobot]);
	}

	/// <summary>
	/// Restarts itself every 0.75 seconds while isShowingWarning is true, setting the current
	/// robot's texture each time; the chain ends at the first run that finds the flag false.
	/// </summary>
	IEnumerator DisplayWarning()
	{
		if(GameConstants.isShowingWarning)
		{
			yield return new WaitForSeconds(0.75f);
			SetTexture(robotTextures[GameConstants.currentRobot]);
			StartCoroutine("DisplayWarning");
		}
	}

	IEnumerator OffBeepSound()
	{
		yield return new WaitForSeconds(3f);
		SoundManager.instance.PlayWarningBeepSound(false);
	}

	void SetTexture(Texture robotTexture)
	{
		robotMaterial.mainTexture = robotTexture;
	}

	/// <summary>
	/// When PlayerState() is false the robot starts flying, otherwise it stops; either way the UI
	/// is then given the state read back after the change.
	/// </summary>
	void OnFlyPressed()
	{
		if(!playerController.PlayerState())
		{
			playerController.StartFlying();
			SetFlying(playerController.PlayerState());
		}
		else
		{
			playerController.StopFlying();
			SetFlying(playerController.PlayerState());
		}
	}

	/// <summary>
	/// Flips doFly after 0.1 seconds and then reports the resulting state to the UI.
	/// </summary>
	IEnumerator flyHandler()
	{
		yield return new WaitForSeconds(0.1f);
		playerController.doFly = !playerController.doFly;
		SetFlying(playerController.PlayerState());
	}

	/// <summary>
	/// Pitch limits for the robot camera, sent by the minigun handler.
	/// </summary>
	void SetYAxis(int minY, int maxY)
	{
		playerCamera.minAngleY = minY;
		playerCamera.maxAngleY = maxY;
	}

	void OnPickUpPressed()
	{
		playerController.PickUpPerson();
	}

	/// <summary>
	/// doCombat is flipped here and flipped back 0.1 seconds later by equipWeaponHandler. The
	/// controller sees the toggled value briefly and the flag ends up as it started: a
	/// true–false–true cycle leaves it true.
	/// </summary>
	void OnEquipWeaponPressed()
	{
		playerController.doCombat = !playerController.doCombat;
		StartCoroutine("equipWeaponHandler");
	}

	IEnumerator equipWeaponHandler(){
		yield return new WaitForSeconds(0.1f);
		playerController.doCombat = !playerController.doCombat;
	}

	void OnRocketFirePressed()
	{
		rocketLauncherHandler.rocketLauncher_Clicked();
	}

	void SetRocketButton(bool check)
	{
		gpUiManager.setRocketLauncherButton (check);
	}

	void ConsumePlayerHealth(float damage)
	{
		playerControllerExtension.ApplyDamage(damage);
	}

	void NormalizedHealthLeft(float healthLeft)
	{
		gpUiManager.UpdateHealthBar(healthLeft);
	}

	/// <summary>
	/// The int overload of Random.Range excludes the upper bound, so each hit deals 3 to 7 damage.
	/// </summary>
	void GunBulletsFired(GameObject enemy)
	{
		enemy.GetComponent<CharacterDamage>().ApplyDamage(Random.Range(3,8), Vector3.zero, Vector3.zero, myPlayer.transform, true, false, null, 0f);
	}

	/// <summary>
	/// The missile object is destroyed before the fixed 200 damage is applied to the target.
	/// </summary>
	void RocketFired(GameObject enemy, HomingMissile_Launcher referenceObject)
	{
		referenceObject.DestroyGameobject();
		enemy.GetComponent<CharacterDamage>().ApplyDamage(200f, Vector3.zero, Vector3.zero, myPlayer.transform, true, false, null, 0f);
	}

	/// <summary>
	/// Stored and also passed to the UI, which chooses its controls from it.
	/// </summary>
	void SetLevelType(int type)
	{
		currentLevelType = type;
		gpUiManager.SetLevelType(type);
	}

	void SetLevelObjectiveText(string objectiveText)
	{
		gpUiManager.ShowObjectiveDialogue(objectiveText);
	}

	void ShowControls(GameObject dialogueReference)
	{
		gpUiManager.ShowControls(dialogueReference);
	}

	void ShowWeaponary()
	{
		playerControllerExtension.ShowWeaponary();
	}

	void SetStartPosition(Transform startPosition)
	{
		myPlayer.transform.position = startPosition.position;
		myPlayer.transform.rotation = startPosition.rotation;
	}

	void SetPickUpPosition(Transform pickingPosition)
	{
		pickingUpPosition = pickingPosition;
	}

	/// <summary>
	/// Swaps the UI to level type 2 controls (hide first, then show), sets isPickingUp so Update
	/// keeps the robot on the pick-up spot, and snaps it there at once so it doesn't wait a frame.
	/// </summary>
	void OnPickingPosition()
	{
		gpUiManager.HideControls();
		SetLevelType(2);
		gpUiManager.ShowControls(null);
		isPickingUp = true;
		gpUiManager.ManagePickUp();
		myPlayer.transform.position = pickingUpPosition.position;
		myPlayer.transform.rotation = pickingUpPosition.rotation;
		SetFlying(playerController.PlayerState());
	}

	/// <summary>
	/// Dropping a person runs the same steps as leaving the pick-up spot.
	/// </summary>
	void OnDropingPosition()
	{
		OnExitPickingPosition();
	}

	void HasPickedUpPerson()
	{
		isPickingUp = false;
		gpUiManager.HasPickedUp();
	}

	void SwitchPersons()
	{
		personSwitchingHandler.SwitchPersons();
	}

	/// <summary>
	/// Zeroes the controller's h and v axis values so the robot stops responding to any stick input
	/// held at that moment.
	/// </summary>
	void DisableJoyStick()
	{
		Debug.Log("DisableJoyStick");
		playerController.h = 0f;
		playerController.v = 0f;
	}

	void ShowLevelObjective()
	{
		levelHandler.SetObjectiveText();
	}

	#region Level End Methods

	/// <summary>
	/// Restores normal time, which EnemyKilled slows to 0.3 just before it schedules this method.
	/// </summary>
	void LevelCompleteHandler()
	{
		Time.timeScale = 1f;
		gpUiManager.ShowLevelCompleteDialogue();
	}

	void TutuorialEnd()
	{
		gpUiManager.TutuorialEnd();
	}

	#region Enemies Handling

	/// <summary>
	/// Only the target changes; the kill count is left as it is.
	/// </summary>
	void SetEnemiesToKill(int enemyCount)
	{
		totalEnemiesToKill = enemyCount;
		StartCoroutine(UpdateEnemyBar(0f));
	}

	/// <summary>
	/// Up to TotalLevels, each kill refreshes the bar, and the kill that makes the count equal the
	/// target slows time to 0.3. Invoke counts scaled time, so the 1.3 second delay lasts about 1.3
	/// / 0.3 ≈ 4.3 real seconds. Beyond TotalLevels, play runs in waves: each kill restores 10
	/// health, and clearing a wave resets the counter and starts the next wave through the level 17
	/// handler or the prison escape handler.
	/// </summary>
	void EnemyKilled()
	{
		enemiesKilledSoFar++;

		if(GameConstants.currentLevel <= GameConstants.TotalLevels)
		{
			StartCoroutine(UpdateEnemyBar(0f));
			if(enemiesKilledSoFar == totalEnemiesToKill)
			{
				Time.timeScale = 0.3f;
				// Invoke finds the method by name, so renaming LevelCompleteHandler would break
				// this call without a compile error.
				Invoke("LevelCompleteHandler",1.3f);
			}
		}
		else
		{
			StartCoroutine(UpdateEnemyBar(0f));
			if(enemiesKilledSoFar == totalEnemiesToKill)
			{
				enemiesKilledSoFar = 0;
				playerControllerExtension.AddHealth(10f);
				if(GameConstants.currentLevel == 17)
				{
					robotBattleHandler.ManageEnemies();
				}
				else
				{
					prisonEscapeHandler.ManageEnemies();
				}
			}
			else
			{
				playerControllerExtension.AddHealth(10f);
			}
		}
	}

	/// <summary>
	/// Formats the text from the current fields when the wait ends, e.g. 3 kills of 10 shows
	/// "3/10".
	/// </summary>
	IEnumerator UpdateEnemyBar(float wait)
	{
		yield return new WaitForSeconds(wait);
		gpUiManager.UpdateEnemyBar(enemiesKilledSoFar.ToString() + "/" + totalEnemiesToKill.ToString());
	}

	#endregion

	/// <summary>
	/// Next and restart both reload the GamePlay scene, which recreates this object with fresh
	/// counters.
	/// </summary>
	void OnNextPressed()
	{
		gpUiManager.ShowLoading();
		Application.LoadLevel("GamePlay");
	}

	void OnRestartPressed()
	{
		gpUiManager.ShowLoading();
		Application.LoadLevel("GamePlay");
	}

	#endregion

	void StopRobotFlying()
	{
		playerController.StopFlying();
	}

	void SetFlying(bool value)
	{
		gpUiManager.SetFlying(value);
	}

	void SetGamePaused(bool value)
	{
		gpUiManager.SetGamePaused(value);
	}

	void RobotFlyingStopped()
	{
		SetFlying(playerController.PlayerState());
	}

	/// <summary>
	/// Switches to level type 3 controls, hides the carried person and returns the robot controller
	/// to normal mode; isPickingUp is cleared by HasPickedUpPerson, not here.
	/// </summary>
	void OnExitPickingPosition()
	{
		gpUiManager.HideControls();
		SetLevelType(3);
		gpUiManager.ShowControls(null);
		personSwitchingHandler.HidePersonInHand();
		playerController.GotoNormalMode();
	}

	void OnKickPressed()
	{
		playerController.DoKick();
	}

	void OnPunchPressed()
	{
		playerController.DoPunch();
	}

	void OnFirePressed(bool condition)
	{
		playerInputControl.FirePressed(condition);
	}

	void OnTogglePressed()
	{
		playerInputControl.TogglePressed();
	}

	void OnReloadPressed(bool check)
	{
		playerInputControl.ReloadPressed(check);
	}

	/// <summary>
	/// Sprint also presses forward, so sprinting moves the player without the walk button.
	/// </summary>
	void OnSprintPressed(bool check)
	{
		playerInputControl.SprintButtonPressed(check);
		playerInputControl.ForwardButtonPressed(check);
	}

	void OnWalkPressed(bool check)
	{
		playerInputControl.ForwardButtonPressed(check);
	}

	void OnGrenadePressed()
	{
		playerInputControl.GrendadePressed();
	}

	void OnSwitchGunsPressed(int gunNumber)
	{
		playerInputControl.SwitchGunsPressed(gunNumber);
	}

	void OnHealthPackPressed()
	{
		// Heals the first-person player by 50.
		myFpsPlayer.GetComponent<FPSPlayer>().HealPlayer(50f, false);
	}

	void ShowHpButton()
	{
		gpUiManager.ShowHealthPackButton(true);
	}

	/// <summary>
	/// The first-person player's health writes to the same UI health bar that NormalizedHealthLeft
	/// fills for the robot.
	/// </summary>
	void UpdateHealthPoints(float hp)
	{
		gpUiManager.UpdateHealthBar(hp);
	}

	void UpdateBulletsCount(string bulletsCount)
	{
		gpUiManager.UpdateBulletsCount(bulletsCount);
	}

	void OnSwitchEngines()
	{
		gpUiManager.FadeHandler();
	}
	
	/// <summary>
	/// Moves the FPS player onto the robot's position and gives the camera only the robot's yaw,
	/// zeroing pitch and roll.
	/// </summary>
	void SetPosition(){
		myFpsPlayer.transform.position = myPlayer.transform.position;
		fpsCam.transform.eulerAngles = new Vector3(0f, myPlayer.transform.eulerAngles.y, 0f);
	}

	/// <summary>
	/// Copies the robot's pose first, then hides the robot and its camera and shows the FPS player.
	/// Setting isFps makes a later OnRobotDied take the first-person branch.
	/// </summary>
	void SwitchPlayers()
	{
		SetPosition();
		myPlayer.SetActive(false);
		myPlayerCam.SetActive(false);
		playerObj.SetActive(true);
		GameConstants.isFps = true;
		gpUiManager.ShowControls(myPlayer);
	}

	/// <summary>
	/// Shows dust for 0.5 seconds and shakes the robot camera when the robot lands.
	/// </summary>
	void OnLandingEffect()
	{
		Debug.Log("ShakingCam");
		dustParticles.SetActive(true);
		camObj.DoShake();
		StartCoroutine(HideParticles());
	}

	IEnumerator HideParticles()
	{
		yield return new WaitForSeconds(0.5f);
		dustParticles.SetActive(false);
	}
}
