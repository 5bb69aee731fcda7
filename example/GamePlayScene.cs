// The engine's part for the one scene, "GamePlay": it makes the scene's objects from the game's own
// classes and wires their inspector fields as Unity's scene would, with blank placeholders for art
// and sound. Host.Load calls Build again on every Application.LoadLevel.
using System;
using System.Collections.Generic;
using System.Reflection;
using CnControls;
using SWS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build makes every object of the scene in one pass, and the helpers share state through the
/// static fields. levels is the LevelHandler whose arrays Level and PickUpPoint fill by level
/// index. prefix, enemies and start describe the level or wave being built, and Melee and Gunner
/// read them to name and place enemies. fade is the HUD's fade image that Scene and Rescue hand on,
/// and persons collects the people to rescue. Order matters: Hud must run before BuildLevels so
/// fade is set, levels must be assigned before the first Level call, and personsAtSpot is filled
/// only after every rescue has added its person.
/// </summary>
public static class GamePlayScene
{
    /// <summary>
    /// Number of level slots, 0 to 17: it sizes every LevelHandler array and the row of
    /// level-selection buttons; BuildLevels fills 0 to 16 and Build itself fills 17.
    /// </summary>
    public const int Levels = 18;
    /// <summary>
    /// Enemy counter for the level or wave being built; Level and Waves set it to 0 and Melee and
    /// Gunner pre-increment it, so the first enemy is number 1.
    /// </summary>
    static int enemies;
    /// <summary>
    /// Level or wave number with a dot, e.g. "3.", placed between the kind and the counter so enemy
    /// names read like Gunner3.1 and differ between levels.
    /// </summary>
    static string prefix;
    /// <summary>
    /// World position of the current level's start, (i, 0, 0) after Level(i, ...); Waves resets it
    /// to the origin, and enemy positions are offsets from it.
    /// </summary>
    static Vector3 start;
    /// <summary>
    /// Set in Hud; Scene and Rescue copy it into their handlers, so it is null if they run before
    /// Hud.
    /// </summary>
    static Image fade;
    static LevelHandler levels;
    /// <summary>
    /// People the PersonSwitchingHandler can pick up: each Rescue adds one, level 5 adds two, and
    /// Build copies the list into personsAtSpot at its end.
    /// </summary>
    static List<GameObject> persons;

    public static void Build(string scene)
    {
        // A fresh list on each Build, so persons from an earlier load of the scene are not carried
        // into the new personsAtSpot.
        persons = new List<GameObject>();
        var sound = Make("SoundManager").AddComponent<SoundManager>();
        // Every public field of type AudioSource gets its own child object named Audio.<field>
        // under the SoundManager, holding an AudioClip with only its name set; fields of other
        // types are left alone.
        foreach (FieldInfo f in typeof(SoundManager).GetFields())
        {
            if (f.FieldType != typeof(AudioSource)) continue;
            var source = Make("Audio." + f.Name, sound.gameObject).AddComponent<AudioSource>();
            source.clip = new AudioClip { name = f.Name };
            f.SetValue(sound, source);
        }
        Make("DataMaster").AddComponent<DataMaster>();
        var game = Make("GameManager").AddComponent<GameManager>();

        // Main menu with its settings, test button and store; level selection; daily award.
        game.mainMenu = Make("MainMenu", null, false);
        // The menu handler sits on the main menu object; its PlayClicked and LevelClicked are the
        // targets of the play and level buttons.
        var menu = game.mainMenu.AddComponent<MainMenuHandler>();
        Button("PlayButton", game.mainMenu, menu.PlayClicked);
        // Sliders are UiButtons with no click; their slide delegate carries the value to the
        // SoundManager's handlers instead.
        Button("MusicSlider", game.mainMenu, null).slide = sound.musicValueChanged;
        Button("EffectsSlider", game.mainMenu, null).slide = sound.soundValueChanged;
        var test = Button("TestButton", game.mainMenu, null);
        // The Testing component is added to the test button's own object, so its click can only be
        // wired once the button exists.
        test.click = test.gameObject.AddComponent<Testing>().ButtonClicked;
        // The store starts inactive; StoreButton only switches it on, and StoreBack calls its
        // BackButtonClicked.
        var store = Make("Store", game.mainMenu, false).AddComponent<StoreHandler>();
        Button("StoreButton", game.mainMenu, () => store.gameObject.SetActive(true));
        // Each purchase button passes its product suffix to InAppClicked, e.g. StoreRemoveAds
        // sends "remove_ads"; the level-fail dialogue in Hud reuses "double_time" and
        // "double_health".
        store.removeAdsButton = StoreButton(store, "RemoveAds", "remove_ads");
        store.doubleTimeButton = StoreButton(store, "DoubleTime", "double_time");
        store.doubleStaminaButton = StoreButton(store, "DoubleStamina", "double_stamina");
        store.doubleHealthButton = StoreButton(store, "DoubleHealth", "double_health");
        store.noReloadButton = StoreButton(store, "NoReload", "no_reload");
        store.unlimitedGrenadesButton = StoreButton(store, "UnlimitedGrenades", "unlimited_grenades");
        Button("StoreBack", store.gameObject, store.BackButtonClicked);
        var selection = Make("LevelSelection", null, false);
        // The game manager sees the level selection as the single element of ssDetails.
        game.ssDetails = new[] { selection };
        for (int i = 0; i < Levels; i++)
        {
            // A copy per pass: a for loop shares one variable i across iterations, so lambdas
            // capturing i would all read 18 after the loop; with level, LevelButton3 calls
            // LevelClicked(3).
            int level = i;
            Button("LevelButton" + i, selection, () => menu.LevelClicked(level));
        }
        game.dailyAwardDialogue = Make("DailyAwardDialogue", null, false);
        // Closing the award dialogue only deactivates it; no handler runs.
        Button("DailyAwardClose", game.dailyAwardDialogue, () => game.dailyAwardDialogue.SetActive(false));

        // Environment with its traffic.
        game.Environment = Make("Environment", null, false);
        // The ground's MeshCollider has no mesh; it becomes the only entry of the hero's
        // environmentColliders.
        var ground = Make("Ground", game.Environment).AddComponent<MeshCollider>();
        var traffic = Make("Traffic", game.Environment).AddComponent<TrafficHandler>();
        // Five cars under Traffic, each with its own mover, front trigger and wheel animation.
        traffic.trafficCars = new GameObject[5];
        for (int i = 0; i < traffic.trafficCars.Length; i++)
        {
            var car = Make("Car" + i, traffic.gameObject);
            // Car i drives along x from -200 to 200 at speed 5 in its own lane z = 30 + i * 10, so
            // car 0 runs at z 30 and car 4 at z 70.
            var move = Mover(car, new Vector3(-200, 0, 30 + i * 10), new Vector3(200, 0, 30 + i * 10), 5);
            // The front child carries the TrafficController and a box collider, and is given the
            // car's mover.
            var front = Make("CarFront" + i, car).AddComponent<TrafficController>();
            front.gameObject.AddComponent<BoxCollider>();
            front.car = move;
            front.wheelAnims = new[] { Make("CarWheels" + i, car).AddComponent<Animation>() };
            // The wheels play "drive" and the car starts moving at build time, while Environment
            // is still inactive.
            front.wheelAnims[0].Play("drive");
            move.StartMove();
            traffic.trafficCars[i] = car;
        }
        traffic.civilians = new[] { Make("Civilian0", traffic.gameObject), Make("Civilian1", traffic.gameObject) };

        // The hero, with the rig HeroControllerExtension looks up at child 0/0/1/0/0.
        var hero = Make("Hero", null, false, "Player");
        // The hero was made inactive and tagged Player; the FPSPlayer below carries the same tag.
        game.character = hero;
        hero.AddComponent<CapsuleCollider>();
        hero.AddComponent<HeroCtrl>();
        var extension = hero.AddComponent<HeroControllerExtension>();
        hero.AddComponent<HeroCamera>();
        // Rig must be the hero's first child and LeftUpLeg must come before RightUpLeg, so
        // 0/0/1/0/0 resolves to Rig, Hips, RightUpLeg, RightLeg, RightFoot; adding a child to the
        // hero earlier would shift that path.
        var hips = Make("Hips", Make("Rig", hero));
        Make("LeftUpLeg", hips);
        // The right foot and right hand are tagged attack and carry colliders, a capsule on the
        // foot and a box on the hand.
        Make("RightFoot", Make("RightLeg", Make("RightUpLeg", hips)), true, "attack").AddComponent<CapsuleCollider>();
        Make("RightHand", hero, true, "attack").AddComponent<BoxCollider>();
        // The chained assignment starts the hero at full health: both values are 100.
        extension.healthLeft = extension.totalHealth = 100;
        extension.environmentColliders = new[] { ground };
        extension.environmentBoxColliders = new BoxCollider[0];
        extension.flyParticles = new[] { Make("FlyParticles", hero, false) };
        extension.miniGun = Make("MiniGun", hero, false);
        var miniGun = extension.miniGun.AddComponent<MiniGun_FireScript_Handler>();
        miniGun.minY = -10;
        miniGun.maxY = 40;
        miniGun.bullets = Make("MiniGunBullets", extension.miniGun, false);
        extension.rocketLauncher = Make("RocketLauncher", hero, false);
        var launcher = extension.rocketLauncher.AddComponent<LauncherMechanics_Handler>();
        // The launcher fires from its own transform, a child of the hero that sits at the world
        // origin as made.
        launcher.launchPoint = launcher.transform;
        launcher.reloadTime = 3;
        // The missile is a separate inactive object at the scene root, handed to the launcher as a
        // GameObject rather than as its component.
        var missile = Make("HomingMissile", null, false).AddComponent<HomingMissile_Launcher>();
        missile.speed = 40;
        missile.hitRadius = 1;
        launcher.homingMissile = missile.gameObject;
        var trail = Make("Trail", hero);
        trail.AddComponent<TrailRenderer>().time = 0.2f;
        trail.AddComponent<TrailEffectManager>();
        // The main camera is a plain inactive object here; GamePlayManager gets it as myPlayerCam
        // below.
        game.mainCam = Make("MainCamera", null, false);
        var shake = game.mainCam.AddComponent<ShakeCamera>();
        shake.shakeDuration = 0.5f;
        shake.shakeAmount = 0.3f;

        // The soldier, its camera and guns.
        var soldier = Make("Soldier", null, false);
        // FPSPlayer is active itself but stays inactive in the hierarchy until Soldier, which
        // GamePlayManager knows as playerObj, is switched on.
        var fpsPlayer = Make("FPSPlayer", soldier, true, "Player");
        fpsPlayer.AddComponent<CapsuleCollider>();
        // One InputControl on FPSPlayer is given to both the touch script and the weapons, so they
        // share the same instance.
        var input = fpsPlayer.AddComponent<InputControl>();
        var fps = fpsPlayer.AddComponent<FPSPlayer>();
        var fpsCam = Make("FPSCamera", fpsPlayer);
        fps.mouseLook = fpsCam.AddComponent<SmoothMouseLook>();
        var touch = fpsCam.AddComponent<TouchScriptNavy>();
        touch.inputControl = input;
        Make("Weapons", fpsCam).AddComponent<WeaponBehavior>().inputControl = input;

        game.npcManager = Make("EnemyManager", null, false);
        game.npcManager.AddComponent<EnemyManager>();
        // Hud runs here, before BuildLevels, because it sets fade, which Scene and Rescue copy
        // into the level handlers; it also hooks the level-fail buttons into the store made above.
        var ui = Hud(game, store, touch);
        game.levelHandler = Make("LevelHandler", null, false);
        // levels is stored statically before any Level call, and each array gets Levels slots that
        // Level fills by index; pickUpPositions stays null except at the rescue levels 2, 4, 5, 7
        // and 9.
        levels = game.levelHandler.AddComponent<LevelHandler>();
        levels.levels = new GameObject[Levels];
        levels.levelTypes = new int[Levels];
        levels.objectives = new string[Levels];
        levels.startPositions = new Transform[Levels];
        levels.enemiesToKill = new int[Levels];
        levels.pickUpPositions = new Transform[Levels];

        game.gpManager = Make("GamePlayManager", null, false);
        var gpm = game.gpManager.AddComponent<GamePlayManager>();
        gpm.myPlayer = hero;
        gpm.myPlayerCam = game.mainCam;
        gpm.miniGunFireHandler = miniGun;
        gpm.rocketLauncherHandler = launcher;
        gpm.gpUiManager = ui;
        gpm.levelHandler = levels;
        // The switching handler sits on the GamePlayManager's own object; its personsAtSpot is
        // filled at the end of Build.
        gpm.personSwitchingHandler = game.gpManager.AddComponent<PersonSwitchingHandler>();
        gpm.personSwitchingHandler.personInHand = Make("PersonInHand", hero, false);
        // The robot texture and material carry only names.
        gpm.robotTextures = new[] { new Texture { name = "RobotTexture" } };
        gpm.robotMaterial = new Material { name = "RobotMaterial" };
        gpm.robotDeathScene = Make("RobotDeathScene", null, false);
        gpm.dustParticles = Make("DustParticles", null, false);
        gpm.fpsCam = fpsCam;
        gpm.myFpsPlayer = fpsPlayer;
        gpm.playerObj = soldier;
        // BuildLevels covers levels 0 to 16 and fills persons; level 17 follows next.
        BuildLevels();
        // Level(17, 1, 0, ...) runs first as an argument, recording level 17 with no kills and
        // returning the root the robot battle lives under; Waves then sets start, prefix and
        // enemies for its own waves of 3 and 4 robots.
        gpm.robotBattleHandler = Waves("RobotBattle", "Robot", Level(17, 1, 0, "Win the robot battle: destroy every wave."), 3, 4);
        // The prison escape has no level root, so its handler is made inactive at the scene root,
        // with waves of 2 and 3 prisoners.
        gpm.prisonEscapeHandler = Waves("PrisonEscape", "Prisoner", null, 2, 3);
        // Copied last, after every Rescue and level 5 have added their people.
        gpm.personSwitchingHandler.personsAtSpot = persons.ToArray();
    }

    /// <summary>The gameplay HUD: controls, bars and dialogues.</summary>
    static GpUiManager Hud(GameManager game, StoreHandler store, TouchScriptNavy touch)
    {
        var hud = Make("GpUiManager", null, false);
        game.gpUiManager = hud;
        var ui = hud.AddComponent<GpUiManager>();
        // The joystick starts inactive; JoystickBase under it and JoystickHome beside it each get
        // a RectTransform.
        var joystick = Make("Joystick", hud, false);
        joystick.AddComponent<SimpleJoystick>();
        ui.joystickBase = Make("JoystickBase", joystick).AddComponent<RectTransform>();
        ui.joyStickPosition = Make("JoystickHome", hud).AddComponent<RectTransform>();
        var timer = Make("TimerBar", hud, false);
        // The pause button is listed in both commonControls and fpsControls, so each set of
        // controls includes it.
        var pauseButton = Button("PauseButton", hud, ui.ShowPauseDialogue, false).gameObject;
        ui.timerFiller = timer.AddComponent<Image>();
        ui.commonControls = new[] { joystick, Button("FlyButton", hud, ui.flyButtonPressed, false).gameObject,
            Button("KickButton", hud, ui.KickButtonPressed, false).gameObject, Button("PunchButton", hud, ui.PunchButtonPressed, false).gameObject, timer, pauseButton };
        // The rocket button is kept as a UiButton so its object can join shootingControls, while
        // ui gets the Unity Button that Button added.
        var rocket = Button("RocketButton", hud, ui.rocketFireButtonPressed, false);
        ui.rocketLauncherButton = rocket.GetComponent<Button>();
        var fire = Button("FireButton", hud, null, false);
        // The fire button reports press and release through press rather than a click.
        fire.press = ui.fireButtonPressed;
        ui.shootingControls = new[] { Make("Crosshair", hud, false), Button("EquipButton", hud, ui.equipWeaponButtonPressed, false).gameObject, rocket.gameObject, fire.gameObject };
        ui.rescueControls = new[] { Button("PickUpButton", hud, ui.pickUpButtonPressed, false).gameObject };
        var switchGun = Button("SwitchGunButton", hud, ui.SwitchGunsPressed, false);
        // The switch-gun button also gets an Image, which goes to ui along with three sprites that
        // carry only names.
        ui.switchGunButton = switchGun.gameObject.AddComponent<Image>();
        ui.gunSprites = new[] { new Sprite { name = "Rifle" }, new Sprite { name = "Shotgun" }, new Sprite { name = "Sniper" } };
        var healthPack = Button("HealthPackButton", hud, ui.HealthPackUsed, false);
        ui.healthPackButton = healthPack.GetComponent<Button>();
        ui.bulletsCountTextField = Make("BulletsCount", hud, false).AddComponent<Text>();
        ui.healthPacksField = Make("HealthPacks", hud, false).AddComponent<Text>();
        var touchArea = Make("TouchArea", hud, false);
        touchArea.AddComponent<GSFPSTouchesHandler>();
        // The zoom slider sends its value to the touch script's updateTouchDragWithSlider.
        var zoomSlider = Button("ZoomSlider", hud, null, false);
        zoomSlider.slide = touch.updateTouchDragWithSlider;
        // Hold makes inactive buttons that report press and release; fpsControls also holds
        // switch-gun, health-pack, the two text fields, the touch area, the zoom slider and pause.
        ui.fpsControls = new[] { Hold("FpsFireButton", hud, ui.FireButtonPressed), Hold("ReloadButton", hud, ui.ReloadButtonPressed),
            Hold("WalkButton", hud, ui.WalkButtonPressed), Hold("SprintButton", hud, ui.SprintButtonPressed),
            Button("ZoomButton", hud, ui.ToggleButtonPressed, false).gameObject, Button("GrenadeButton", hud, ui.GrenadeButtonPressed, false).gameObject,
            switchGun.gameObject, healthPack.gameObject, ui.bulletsCountTextField.gameObject, ui.healthPacksField.gameObject, touchArea, zoomSlider.gameObject, pauseButton };
        ui.map = Make("Map", hud, false);
        ui.healthBarFiller = Make("HealthBar", hud).AddComponent<Image>();
        ui.staminaFiller = Make("StaminaBar", hud).AddComponent<Image>();
        ui.criminalCount = Make("EnemyCount", hud).AddComponent<Text>();
        ui.GlowImage = Make("Glow", hud, false);
        ui.realLoading = Make("Loading", hud, false);
        ui.dummyLoading = Make("DummyLoading", hud, false);
        // The fade image is also kept in the static fade, starting as fully transparent black
        // (alpha 0).
        fade = ui.fadeImage = Make("FadeImage", hud, false).AddComponent<Image>();
        ui.fadeImage.color = new Color(0, 0, 0, 0);
        // fadeAmount 0.05 and fadeDelay 0.02 are the same values given to DrugDealing,
        // TriosLevelHandler, StreetFight and every DropPerson.
        ui.fadeAmount = 0.05f;
        ui.fadeDelay = 0.02f;
        ui.timeDecreaseAmount = 0.01f;
        ui.staminaIncreaseAmount = 0.05f;
        ui.staminaDecreaseAmount = 0.1f;

        ui.objectiveDialogue = Make("ObjectiveDialogue", hud, false);
        var objective = ui.objectiveDialogue.AddComponent<ObjectiveDialogueHandler>();
        objective.objectiveText = Make("ObjectiveText", ui.objectiveDialogue).AddComponent<Text>();
        Button("OkButton", ui.objectiveDialogue, objective.OkClicked);
        ui.levelCompleteDialogue = Make("LevelCompleteDialogue", hud, false);
        // LevelEndHandler serves three dialogues, each with its own instance: level complete (next
        // and restart), level fail (restart) and tutorial end (next).
        var complete = ui.levelCompleteDialogue.AddComponent<LevelEndHandler>();
        Button("NextButton", ui.levelCompleteDialogue, complete.NextClicked);
        Button("RestartButton", ui.levelCompleteDialogue, complete.RestartClicked);
        ui.coinField = Make("CoinField", ui.levelCompleteDialogue, false);
        ui.coinText = Make("CoinText", ui.coinField).AddComponent<Text>();
        ui.pauseDialogue = Make("PauseDialogue", hud, false);
        var pause = ui.pauseDialogue.AddComponent<PauseHandler>();
        // PauseHandler is given its own object as the dialogue it controls.
        pause.pauseDialogue = ui.pauseDialogue;
        Button("ResumeButton", ui.pauseDialogue, pause.ResumeClicked);
        Button("PauseRestartButton", ui.pauseDialogue, pause.RestartClicked);
        ui.levelFailDialogue = Make("LevelFailDialogue", hud, false);
        var fail = ui.levelFailDialogue.AddComponent<LevelEndHandler>();
        Button("FailRestartButton", ui.levelFailDialogue, fail.RestartClicked);
        // The chained assignment gives the same inactive button to both the store and the HUD; a
        // click buys through InAppClicked with the same suffix as the store's DoubleTime button.
        store.doubleTimeButtonLevelFail = ui.doubleTimeButton = Button("FailDoubleTimeButton", ui.levelFailDialogue, () => store.InAppClicked("double_time"), false).gameObject;
        store.doubleHealthButtonLevelFail = ui.doubleHealthButton = Button("FailDoubleHealthButton", ui.levelFailDialogue, () => store.InAppClicked("double_health"), false).gameObject;
        // Index 0 is the time-up reason, index 1 the health-lost one.
        ui.reasonsOfLevelFail = new[] { Make("TimeUpReason", ui.levelFailDialogue, false), Make("HealthLostReason", ui.levelFailDialogue, false) };
        ui.tutorialEndDialogue = Make("TutorialEndDialogue", hud, false);
        var tutorialEnd = ui.tutorialEndDialogue.AddComponent<LevelEndHandler>();
        Button("TutorialNextButton", ui.tutorialEndDialogue, tutorialEnd.NextClicked);
        // The tutorial end dialogue has its own coin field and text, separate from the
        // level-complete ones.
        ui.coinField2 = Make("CoinField2", ui.tutorialEndDialogue, false);
        ui.coinText2 = Make("CoinText2", ui.coinField2).AddComponent<Text>();
        return ui;
    }

    /// <summary>
    /// Level 0 is the tutorial, levels 1 to 16 each open with one of the intro cut scenes, and 17 is the
    /// robot battle. Levels 2, 4, 7 and 9 are rescues, 5 is dual; past 10 the kills come in waves,
    /// and level 12 switches to the soldier.
    /// </summary>
    static void BuildLevels()
    {
        // Level 0 has type 0 and no kills; each of the three inactive tips gets a button named
        // TipNextButton, so the three share one name.
        var tutorial = Make("Tutorial", Level(0, 0, 0, "Learn to fly, kick and punch.")).AddComponent<TutorialHandler>();
        tutorial.tips = new[] { Make("Tip1", tutorial.gameObject, false), Make("Tip2", tutorial.gameObject, false), Make("Tip3", tutorial.gameObject, false) };
        foreach (GameObject tip in tutorial.tips) Button("TipNextButton", tip, tutorial.NextTipClicked);

        // Level 1 counts 2 kills, matching the two Melee enemies below: Enemy1.1 at start (1, 0,
        // 0) + (3, 0, 10) = (4, 0, 10), and Enemy1.2 at (7, 0, 10).
        GameObject root = Level(1, 1, 2, "Stop the drug deal: beat the two dealers.");
        // dummyCriminals1 and realCriminals1 start inactive, so the enemies made under
        // realCriminals stay inactive in the hierarchy until it is switched on.
        var drugs = Scene<DrugDealing>(root, 1, "dummyCriminals", "realCriminals");
        drugs.fadeAmount = 0.05f;
        drugs.fadeDelay = 0.02f;
        Melee(drugs.realCriminals);
        Melee(drugs.realCriminals);

        // Level 2 is a rescue: type 2, no kills.
        root = Level(2, 2, 0, "A car crash: carry the injured man to the hospital.");
        var accident = Scene<AccidentHandler>(root, 2, "hitParticle", "dyingPerson", "damagedCar", "dummySpot");
        // slowCar2, made by Scene, gets a path from the origin 20 along z at speed 10; unlike the
        // traffic, StartMove is not called here.
        Mover(accident.slowCar, Vector3.zero, new Vector3(0, 0, 20), 10);
        accident.timeDelay = 2;
        accident.timeOfHit = 2;
        // dummySpot2 was made inactive by Scene and becomes the pick-up spot for the dying person.
        Rescue(2, root, accident.dyingPerson, accident.dummySpot);

        root = Level(3, 1, 2, "Robbers hold the police station: shoot them down.");
        var heist = Scene<HiestHandler>(root, 3, "pickingPosition", "realOfficers", "realCriminals");
        heist.delayTime = 4;
        // Gunners stand 40 ahead of the start: Gunner3.1 at (3 + 3, 0, 40) = (6, 0, 40), Gunner3.2
        // at (9, 0, 40).
        Gunner(heist.realCriminals, 40);
        Gunner(heist.realCriminals, 40);

        root = Level(4, 2, 0, "A gas station blast: carry the burnt man to the hospital.");
        var blast = Scene<gasBlast>(root, 4, "explosionParticles", "man_inPain", "pickingSpot", "burncar");
        Rescue(4, root, blast.man_inPain, blast.pickingSpot);

        // Level 5, type 3, has two people to save and two kills, so it builds its rescue by hand:
        // two pick-up spots, both civilians in persons and one pick-up point, but no DropPerson or
        // final spot.
        root = Level(5, 3, 2, "Criminals shot a civilian: save both civilians and stop the criminals.");
        var trios = Scene<TriosLevelHandler>(root, 5, "pickingPosition1", "realCivilian", "realCriminals", "pickingPosition2", "realCivilian2");
        trios.delayTime = 4;
        trios.fadeAmount = 0.05f;
        trios.fadeDelay = 0.02f;
        foreach (string runner in new[] { "Runner1", "Runner2" })
        {
            // Two runners under dummyCriminals5 each cross 30 along x at speed 6 and get an
            // Animation of their own.
            Mover(Make(runner, trios.dummyCriminals), Vector3.zero, new Vector3(30, 0, 0), 6).gameObject.AddComponent<Animation>();
        }
        Make("ShotCivilian", trios.dummyCivilians).AddComponent<Animation>();
        Spot(trios.pickingPosition1);
        Spot(trios.pickingPosition2);
        persons.Add(trios.realCivilian);
        persons.Add(trios.realCivilian2);
        PickUpPoint(5, root);
        // The second pick-up spot is moved to (5, 0, 25); the first stays where Make put it.
        trios.pickingPosition2.transform.position = new Vector3(5, 0, 25);
        Gunner(trios.realCriminals, 40);
        Gunner(trios.realCriminals, 40);

        root = Level(6, 1, 2, "A street fight: beat the two attackers.");
        var fight = Scene<StreetFight>(root, 6, "dummyCriminals", "realCriminals");
        fight.fadeAmount = 0.05f;
        fight.fadeDelay = 0.02f;
        // criminal3 and criminal4 run apart, 30 to either side of the origin along x, at speed 6.
        Mover(fight.criminal3, Vector3.zero, new Vector3(-30, 0, 0), 6);
        Mover(fight.criminal4, Vector3.zero, new Vector3(30, 0, 0), 6);
        Melee(fight.realCriminals);
        Melee(fight.realCriminals);

        root = Level(7, 2, 0, "The ambulance broke down: carry the patient to the hospital.");
        var ambulance = Scene<AmbulanceHandler>(root, 7, "patient", "ambulanceDriver", "pickingSpot", "dummyAmbulance");
        // The ambulance mover is made here rather than by Scene, and it starts moving 100 along z
        // at build time.
        ambulance.ambulance = Mover(Make("ambulance7", root), Vector3.zero, new Vector3(0, 0, 100), 10);
        ambulance.ambulance.StartMove();
        Rescue(7, root, ambulance.patient, ambulance.pickingSpot);

        // Levels 8 to 16 use CutScene; their type 1 levels get two gunners each.
        CutScene<CarTheft>(8, 1, "Car thieves: shoot them down.");
        // Level 9 is a rescue built on a cut scene: Person9 and PickUpSpot9 are made under its
        // root, which CutScene returns and levels.levels[9] holds.
        GameObject person = Make("Person9", CutScene<CarAccident>(9, 2, "A car accident: carry the driver to the hospital."));
        Rescue(9, levels.levels[9], person, Make("PickUpSpot9", levels.levels[9]));
        CutScene<BusBlast>(10, 1, "A bus blast: shoot the bombers.");
        CutScene<RobotInvasion>(11, 1, "Robots invade the city: destroy them.");
        // Level 12 adds a SwitchEnginesHandler trigger with a marker, a mesh, a map point and an
        // inactive FinalSpot12, a plain object that FinalSpot does not make.
        root = CutScene<petrolPumpBlastHandler>(12, 1, "The petrol pump is burning: reach the soldier, then fight.");
        var engines = Make("SwitchSpot12", root).AddComponent<SwitchEnginesHandler>();
        engines.gameObject.AddComponent<BoxCollider>();
        Make("SwitchMarker12", engines.gameObject);
        Make("SwitchMesh12", engines.gameObject).AddComponent<SkinnedMeshRenderer>();
        engines.finalSpot = Make("FinalSpot12", root, false);
        engines.mapPoint = Make("SwitchMapPoint12", root);
        CutScene<PersonHitHandler>(13, 1, "A hit and run: catch the gang.");
        CutScene<RoofTopFireHandler>(14, 1, "Fire on the roof top: fight the arsonists.");
        CutScene<BeatingAnInnocent>(15, 1, "Thugs beat an innocent man: stop them.");
        CutScene<OfficeRobbery>(16, 1, "An office robbery: shoot the robbers.");
    }

    static GameObject Level(int i, int type, int kills, string objective)
    {
        // Each level root starts inactive; making a level also resets prefix and enemies, so enemy
        // names and positions count from 1 again.
        var root = Make("Level" + i, null, false);
        prefix = i + ".";
        enemies = 0;
        levels.levels[i] = root;
        levels.levelTypes[i] = type;
        levels.enemiesToKill[i] = kills;
        levels.objectives[i] = objective;
        levels.startPositions[i] = Make("Start" + i, root).transform;
        // The start sits at x = level number, so level 3 starts at (3, 0, 0), and start takes the
        // same value for the enemies made next.
        levels.startPositions[i].position = start = new Vector3(i, 0, 0);
        return root;
    }

    /// <summary>A plain intro cut scene; shooting levels get two gunners, out of range until the hero comes near.</summary>
    static GameObject CutScene<T>(int i, int type, string objective) where T : CutSceneHandler
    {
        // Rescue cut scenes (type 2) count no kills; the others count 2, matching the two gunners
        // below, e.g. Gunner8.1 and Gunner8.2 for level 8.
        GameObject root = Level(i, type, type == 2 ? 0 : 2, objective);
        var scene = Make(typeof(T).Name, root).AddComponent<T>();
        // The camera is named cutSceneCam plus the level number and starts inactive; every cut
        // scene gets delay 4.
        scene.cutSceneCam = Make("cutSceneCam" + i, root, false);
        scene.delay = 4;
        if (type != 2)
        {
            Gunner(root, 40);
            Gunner(root, 40);
        }
        return root;
    }

    /// <summary>
    /// One of the cut scenes in src/, its objects placeholders named after its fields and the level:
    /// GameObjects with an Animation, active unless named in hidden; Animation arrays of two wheels;
    /// the fade image the HUD shares.
    /// </summary>
    static T Scene<T>(GameObject root, int i, params string[] hidden) where T : MonoBehaviour
    {
        // Only public fields are found, each matched by exact type; fields of other types keep
        // their defaults, so callers set delays and fades themselves afterwards.
        var scene = Make(typeof(T).Name, root).AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.FieldType == typeof(GameObject))
            {
                // Array.IndexOf gives -1 for a name not in hidden, and only those objects start
                // active.
                var placeholder = Make(f.Name + i, root, Array.IndexOf(hidden, f.Name) < 0);
                placeholder.AddComponent<Animation>();
                f.SetValue(scene, placeholder);
            }
            else if (f.FieldType == typeof(Animation))
            {
                f.SetValue(scene, Make(f.Name + i, root).AddComponent<Animation>());
            }
            else if (f.FieldType == typeof(Animation[]))
            {
                // The two objects get the suffixes A and B, e.g. <field>3A and <field>3B at level
                // 3.
                f.SetValue(scene, new[] { Make(f.Name + i + "A", root).AddComponent<Animation>(), Make(f.Name + i + "B", root).AddComponent<Animation>() });
            }
            else if (f.FieldType == typeof(Image))
            {
                // fade is still null if Hud has not run yet.
                f.SetValue(scene, fade);
            }
        }
        return scene;
    }

    /// <summary>A rescue: the person waits at the pick-up spot; the drop point leads on to the final spot.</summary>
    static void Rescue(int i, GameObject root, GameObject person, GameObject spot)
    {
        // The pick-up spot gets a collider and a PickUpHandler, and the person goes into persons
        // for personsAtSpot.
        Spot(spot);
        persons.Add(person);
        // The level's pick-up point sits at (i, 0, 15), e.g. (7, 0, 15) for level 7.
        PickUpPoint(i, root);
        // The drop point has a collider, marker and mesh; lastPoint is the pick-up spot and
        // nextObj is an inactive FinalSpot<i>.
        var drop = Make("DropPoint" + i, root).AddComponent<DropPerson>();
        drop.gameObject.AddComponent<BoxCollider>();
        Make("DropMarker" + i, drop.gameObject);
        Make("DropMesh" + i, drop.gameObject).AddComponent<SkinnedMeshRenderer>();
        drop.mapPoint = Make("DropMapPoint" + i, root);
        drop.lastPoint = spot;
        drop.nextObj = FinalSpot("FinalSpot" + i, root);
        drop.fadeImage = fade;
        drop.fadeAmount = 0.05f;
        drop.fadeDelay = 0.02f;
    }

    static void PickUpPoint(int i, GameObject root)
    {
        levels.pickUpPositions[i] = Make("PickUpPoint" + i, root).transform;
        levels.pickUpPositions[i].position = new Vector3(i, 0, 15);
    }

    static void Spot(GameObject spot)
    {
        spot.AddComponent<BoxCollider>();
        spot.AddComponent<PickUpHandler>();
    }

    static GameObject FinalSpot(string name, GameObject root)
    {
        // Made inactive, with a collider, a FinalSpotHandler, a marker and a mesh.
        var spot = Make(name, root, false);
        spot.AddComponent<BoxCollider>();
        spot.AddComponent<FinalSpotHandler>();
        Make(name + "Marker", spot);
        Make(name + "Mesh", spot).AddComponent<SkinnedMeshRenderer>();
        return spot;
    }

    /// <summary>A melee enemy: child 8 its attack zone, 9 its alert zone, 10 its hit box.</summary>
    static void Melee(GameObject parent)
    {
        // Pre-increment: with prefix "6." the first melee enemy of level 6 is Enemy6.1, under a
        // root object Enemy6.1Root.
        string name = "Enemy" + prefix + ++enemies;
        var body = Make(name, Make(name + "Root", parent), true, "Enemy");
        // Each enemy stands 3 further along x than the last and 10 ahead of the start: the second
        // at level 6 sits at (6 + 6, 0, 10) = (12, 0, 10).
        body.transform.position = start + new Vector3(enemies * 3, 0, 10);
        body.AddComponent<BoxCollider>();
        body.AddComponent<CharacterDamage>();
        body.AddComponent<EnemyHealth>();
        var ai = body.AddComponent<EnemyAI>();
        ai.animation_ = body.AddComponent<Animation>();
        ai.idlePrefix = "idle";
        ai.walkPrefix = "walk";
        ai.runPrefix = "run";
        ai.attackPrefix = "attack";
        ai.hitPrefix = "hit";
        ai.deathPrefix = "death";
        ai.walkSpeed = 1;
        ai.runSpeed = 3;
        ai.attackSpeed = 4;
        ai.attackForce = 10;
        ai.attackDistance = 2;
        ai.isHuman = true;
        // Eight bones are made first so the three zones land at child indices 8, 9 and 10;
        // pivotForFood is bone 0.
        for (int k = 0; k < 8; k++) Make(name + "Bone" + k, body);
        ai.pivotForFood = body.transform.GetChild(0);
        var attack = Make(name + "AttackZone", body);
        attack.AddComponent<BoxCollider>();
        attack.AddComponent<ActivateAttack>().parent_ = body.transform;
        var alert = Make(name + "AlertZone", body);
        alert.AddComponent<BoxCollider>();
        alert.AddComponent<ActivateAlert>().parent_ = body.transform;
        var hitBox = Make(name + "HitBox", body);
        hitBox.AddComponent<BoxCollider>();
        var hit = hitBox.AddComponent<Hit>();
        hit.parent_ = body.transform;
        hit.pivot = hitBox.transform;
        // The hit box gets a Rigidbody and forceAmount 100; bloodSplashes is an empty array.
        hit.rb = hitBox.AddComponent<Rigidbody>();
        hit.forceAmount = 100;
        hit.bloodSplashes = new GameObject[0];
        // Mover comes last, so its two waypoint children take indices 11 and 12 and leave 0 to 10
        // as listed above; the enemy walks 10 along z from its spot at speed 1.
        Mover(body, body.transform.position, body.transform.position + new Vector3(0, 0, 10), 1);
    }

    /// <summary>An enemy gunner at the given distance ahead of the start (of the origin for waves); it fires within 30.</summary>
    static void Gunner(GameObject parent, float distance, string kind = "Gunner")
    {
        // Named from kind, prefix and counter, e.g. Robot2.3 for the third robot of the second
        // wave.
        var gunner = Make(kind + prefix + ++enemies, parent, true, "Enemy");
        // Operators bind as (enemies % 5) * 3, so the x offsets cycle 3, 6, 9, 12, 0 for counts 1
        // to 5; the z offset is the given distance.
        gunner.transform.position = start + new Vector3(enemies % 5 * 3, 0, distance);
        gunner.AddComponent<BoxCollider>();
        gunner.AddComponent<CharacterDamage>();
        gunner.AddComponent<NPCAttack>();
    }

    /// <summary>Wave handler with two waves of gunners within range; a level root starts it.</summary>
    static RobotBattleHandler Waves(string name, string kind, GameObject root, int first, int second)
    {
        // With a null root, as for the prison escape, the handler is made at the scene root and
        // left inactive.
        var handler = Make(name, root, root != null).AddComponent<RobotBattleHandler>();
        handler.waves = new GameObject[2];
        // start goes to the origin so the waves do not inherit the last level's start; their
        // gunners stand 20 ahead of it.
        start = Vector3.zero;
        for (int w = 0; w < 2; w++)
        {
            // Wave objects are inactive scene roots, not children of the handler; prefixes "1."
            // and "2." with enemies reset to 0 restart the count in each wave.
            handler.waves[w] = Make(name + "Wave" + (w + 1), null, false);
            prefix = w + 1 + ".";
            enemies = 0;
            for (int k = 0; k < (w == 0 ? first : second); k++) Gunner(handler.waves[w], 20, kind);
        }
        return handler;
    }

    static splineMove Mover(GameObject go, Vector3 from, Vector3 to, float speed)
    {
        // Two waypoint children, <name>From and <name>To, are placed at the given world positions;
        // only the cars and the ambulance are started at build time.
        var move = go.AddComponent<splineMove>();
        move.waypoints = new[] { Make(go.name + "From", go).transform, Make(go.name + "To", go).transform };
        move.waypoints[0].position = from;
        move.waypoints[1].position = to;
        move.speed = speed;
        return move;
    }

    static GameObject StoreButton(StoreHandler store, string name, string postfix)
    {
        return Button("Store" + name, store.gameObject, () => store.InAppClicked(postfix)).gameObject;
    }

    static UiButton Button(string name, GameObject parent, Action click, bool active = true)
    {
        // Each button object gets a Unity Button and a UiButton; click may be null where the
        // caller sets slide or press instead.
        var go = Make(name, parent, active);
        go.AddComponent<Button>();
        var button = go.AddComponent<UiButton>();
        button.click = click;
        return button;
    }

    static GameObject Hold(string name, GameObject parent, Action<bool> press)
    {
        UiButton button = Button(name, parent, null, false);
        // press receives the pressed state as a bool; the button starts inactive.
        button.press = press;
        return button.gameObject;
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        // The new object is tagged, then parented, and only then set active or inactive; names are
        // not checked for repeats.
        var go = new GameObject(name);
        go.tag = tag;
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }
}
