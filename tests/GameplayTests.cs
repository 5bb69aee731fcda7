/*
 * Plays the example scene through the scripted player Play and checks gameplay: cut scenes, the
 * level timer, stamina, health, enemies, weapons, rescues, the soldier and robot waves. A test
 * opens a level with Play.Level, or with Level when it needs saved prefs, and passes the cut scene
 * with ToObjective or Ok. It then issues Play.Do commands ("send object message", "enter zone
 * object", "wait seconds", "drag") and reads state through the small helpers at the end: On, Off,
 * Alive, Sound, Fill and Text. The constructor sends the error stream to a StringWriter, and
 * Dispose fails the test if anything was written there, so a script exception fails a test whose
 * own assertions passed.
 */
using System;
using System.IO;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 4 to 13 of jobs.md, through the example scene.
public class GameplayTests : IDisposable
{
    // The engine stand-in reports a script's exception on the error stream and carries on.
    readonly TextWriter errors = Console.Error;
    readonly StringWriter thrown = new StringWriter();

    public GameplayTests() => Console.SetError(thrown);

    public void Dispose()
    {
        // The console is shared by the whole process, so the stream is restored before the
        // assertion; if the assertion fails, later tests still write to the real error stream.
        Console.SetError(errors);
        Assert.Equal("", thrown.ToString());
    }

    [Fact]
    public void EveryCutSceneEndsInItsObjectiveAndOkShowsTheControlsOfItsType()
    {
        // Cut-scene music number for each level, read as "cutScene" + track[n - 1]; level 3, for
        // example, expects "cutScene6".
        string[] track = "1 1 6 2 8 2 3 4 1 2 9 2 3 8 6 7".Split(' ');
        string[] actors = { "realCriminals1", "dyingPerson2", "realCriminals3", "man_inPain4", "realCivilian5", "realCriminals6", "patient7" };
        for (int n = 1; n <= 16; n++)
        {
            Play.Level(n);
            string music = "cutScene" + track[n - 1], at = " on level " + n, cam = "cutSceneCam" + n;
            // Only levels 1 to 7 have an actor, taken from actors[n - 1]; level 4 gives
            // "man_inPain4". The actor stays hidden during the cut scene and shows once it ends.
            string actor = n <= 7 ? actors[n - 1] : null;
            Assert.True(Sound(music) && On(cam) && Off("ObjectiveDialogue") && (actor == null || Off(actor)), at);
            ToObjective(n);
            Assert.True(!Sound(music) && Off(cam) && (actor == null || On(actor)), at);
            // The objectives array is indexed by the level number itself, not by n - 1.
            Assert.Equal(Play.Get<LevelHandler>("LevelHandler").objectives[n], Text("ObjectiveText"));
            // Gameplay music starts only after OK is pressed, not when the objective appears.
            Assert.False(Sound("gp"), at);
            Play.Do("send OkButton Click", "wait 1");
            // Levels 2, 4, 7 and 9 are rescues without the fire button or minigun. Rockets exist
            // only on non-rescue levels up to 10. Up to level 10 the timer bar is shown and has
            // already drained a little in the one second after OK; past 10 it is either hidden or
            // full.
            bool rescue = n == 2 || n == 4 || n == 7 || n == 9;
            Assert.True(Sound("gp") && On("Joystick", "FlyButton", "KickButton") && Off("ObjectiveDialogue", "PickUpButton"), at);
            Assert.Equal(!rescue, On("FireButton", "MiniGun"));
            Assert.Equal(!rescue && n <= 10, On("RocketButton"));
            Assert.Equal(n <= 10, On("TimerBar") && Fill("TimerBar") < 1);
        }
    }

    [Fact]
    public void TimerDrainsAndAtZeroFailsWithTheTimeReasonAndTheDoubleTimeOffer()
    {
        Go(8);
        Play.Do("wait 10");
        // Ten seconds take about a tenth of the bar, so a full bar lasts about 100 s; the next
        // 90.5 s take the total to 100.5 s, past the end.
        Assert.InRange(Fill("TimerBar"), 0.89f, 0.91f);
        Play.Do("wait 90.5");
        Assert.Equal(0f, Fill("TimerBar"));
        Assert.True(On("LevelFailDialogue") && Sound("levelFail"));
        Assert.True(!Sound("gp") && Off("Joystick", "TimeUpReason"));
        // The ad runs in the 2.1 s after the fail dialogue opens, and the reason and offer only
        // appear after it.
        Assert.Contains("Ad: interstitial 2 shown", Play.Output("wait 2.1"));
        Assert.True(On("TimeUpReason", "FailDoubleTimeButton") && Off("HealthLostReason", "FailDoubleHealthButton"));
    }

    [Fact]
    public void OwnedDoubleTimeAndStaminaHalveTheirDrainAndTheTimeFailOffersNothing()
    {
        // With both owned, the 4 s of flight take 0.02 of the timer (a 200 s bar) and about 0.2 of
        // stamina, half of the 0.2 drained in 2 s in the test without them.
        Level(8, (MyPlayerPrefs.doubleTime, 1), (MyPlayerPrefs.doubleStamina, 1));
        Ok(8);
        Play.Do("send FlyButton Click", "wait 4");
        Assert.InRange(Fill("TimerBar"), 0.975f, 0.98f);
        Assert.InRange(Fill("StaminaBar"), 0.79f, 0.8f);
        // 4 + 190 = 194 s is still under 200 s, so nothing fails; the next 10.1 s pass the limit,
        // and since double time is owned no double-time offer appears.
        Play.Do("send FlyButton Click", "wait 190");
        Assert.False(On("LevelFailDialogue"));
        Play.Do("wait 10.1");
        Assert.True(On("LevelFailDialogue", "TimeUpReason") && Off("FailDoubleTimeButton", "FailDoubleHealthButton"));
    }

    [Fact]
    public void LevelsPastTenHaveNoTimerAndSendPrisonEscapeWavesWithoutEndingTheLevel()
    {
        // 110 s is past the 100 s a timer would last, so an unchanged full bar and no fail
        // dialogue show this level has none.
        Go(14);
        Play.Do("wait 110");
        Assert.True(Off("TimerBar", "LevelFailDialogue") && Fill("TimerBar") == 1);
        Shoot("Gunner14.1");
        Shoot("Gunner14.2");
        Play.Do("wait 5");
        // Killing both gunners brings the prisoner wave, but the kill count stays at 0/2 and time
        // is not slowed, so the level has not been completed.
        Assert.True(Alive("Prisoner1.1") && Alive("Prisoner1.2") && Off("LevelCompleteDialogue"));
        Assert.True(Text("EnemyCount") == "0/2" && Time.timeScale == 1);
    }

    [Fact]
    public void KillsReachingTheTargetAfterATimeFailCompleteNothing()
    {
        Go(1);
        // 101 s ends the 100 s timer, and the kills that follow must not count as a completion.
        Play.Do("wait 101");
        Assert.True(On("LevelFailDialogue"));
        Hit("Enemy1.1", 2);
        Hit("Enemy1.2", 2);
        Play.Do("wait 4.5");
        Assert.Equal("2/2", Text("EnemyCount"));
        Assert.False(On("LevelCompleteDialogue"));
        // No coins and no newly unlocked level: levels unlocked stays at the 1 set by the test.
        Assert.Equal(0, PlayerPrefs.GetInt(MyPlayerPrefs.coins));
        Assert.Equal(1, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
    }

    [Fact]
    public void FlyButtonTakesOffAndLandsWithDustAndCameraShake()
    {
        Go(8);
        var hero = Play.Get<HeroCtrl>("Hero");
        Play.Do("send FlyButton Click", "wait 2");
        // Two seconds of flight leave stamina between 0.79 and 0.8, about a tenth per second.
        Assert.True(hero.flying && On("FlyParticles") && Sound("flyTakeOff"));
        float stamina = Fill("StaminaBar");
        Assert.InRange(stamina, 0.79f, 0.8f);
        Transform camera = Play.Find("MainCamera").transform;
        Vector3 still = camera.position;
        Play.Do("send FlyButton Click");
        Assert.True(!hero.flying && Off("FlyParticles") && On("DustParticles"));
        // The camera moves at once on landing and is back exactly where it was 0.6 s later, when
        // the dust is also gone.
        Assert.True(Vector3.Distance(still, camera.position) > 0);
        Play.Do("wait 0.6");
        Assert.True(Off("DustParticles") && Vector3.Distance(still, camera.position) == 0);
        // On the ground stamina comes back more slowly than it drains: 0.6 s return only 0.03 to
        // 0.04.
        Assert.InRange(Fill("StaminaBar"), stamina + 0.03f, stamina + 0.04f);
    }

    [Fact]
    public void EmptyStaminaLandsTheHeroAndTheGroundRefillsIt()
    {
        Go(8);
        var hero = Play.Get<HeroCtrl>("Hero");
        // At about a tenth per second the bar lasts roughly 10 s: still flying at 9.8 s and landed
        // by 10.1 s with the bar nearly empty.
        Play.Do("send FlyButton Click", "wait 9.8");
        Assert.True(hero.flying);
        Play.Do("wait 0.3");
        Assert.True(!hero.flying && Off("FlyParticles") && On("DustParticles"));
        Assert.InRange(Fill("StaminaBar"), 0f, 0.02f);
        // Twenty seconds on the ground fill the bar completely again.
        Play.Do("wait 20");
        Assert.Equal(1f, Fill("StaminaBar"));
    }

    [Fact]
    public void EnemiesStopChasingAFlyingHeroAndResumeAfterItLands()
    {
        Go(1);
        Transform enemy = Play.Find("Enemy1.1").transform;
        Play.Do("enter Enemy1.1AttackZone Hero", "wait 0.3");
        Vector3 at = enemy.position;
        Play.Do("wait 0.3");
        // Entering the attack zone starts a chase fast enough to cover more than 0.5 units in 0.3
        // s.
        Assert.True(Vector3.Distance(at, enemy.position) > 0.5f);
        Play.Do("send FlyButton Click", "wait 0.1");
        at = enemy.position;
        Play.Do("wait 1.2");
        // While the hero flies the enemy stays exactly where it was and plays idle, and its attack
        // zone stays active so it can pick the hero up again.
        Assert.Equal(0f, Vector3.Distance(at, enemy.position));
        Assert.Equal("idle", Play.Get<Animation>("Enemy1.1").lastPlayed);
        Assert.True(On("Enemy1.1AttackZone"));
        // After landing, the zone has to be entered again for the chase to resume.
        Play.Do("send FlyButton Click", "enter Enemy1.1AttackZone Hero", "wait 0.3");
        Assert.True(Vector3.Distance(at, enemy.position) > 0.5f);
        Assert.Equal("run", Play.Get<Animation>("Enemy1.1").lastPlayed);
    }

    [Fact]
    public void HitsLowerHealthWarnAtFortyPercentAndDeathFailsWithTheDoubleHealthOffer()
    {
        Go(1);
        Bite(5);
        // Five bites halve health, so each bite takes 0.1 and ten bites kill.
        Assert.Equal(0.5f, Fill("HealthBar"), 3);
        Assert.True(Off("Glow") && !Sound("warningBeep"));
        // The sixth bite brings health to 0.4, where the glow and warning beep start.
        Bite(1);
        Assert.True(On("Glow") && Sound("warningBeep"));
        Play.Do("wait 3.1");
        // The beep stops within 3.1 s, while the glow stays on.
        Assert.True(On("Glow") && !Sound("warningBeep"));
        Bite(4);
        Assert.Equal(0f, Fill("HealthBar"));
        // On death the hero and joystick are hidden and the death scene plays; the fail dialogue
        // follows 2.1 s later, and its reason and offer 2.1 s after that.
        Assert.True(On("RobotDeathScene") && Sound("robotDeath") && Off("Hero", "Joystick", "LevelFailDialogue"));
        Play.Do("wait 2.1");
        Assert.True(On("LevelFailDialogue"));
        Play.Do("wait 2.1");
        Assert.True(On("HealthLostReason", "FailDoubleHealthButton") && Off("TimeUpReason", "FailDoubleTimeButton"));
    }

    [Fact]
    public void OwnedDoubleHealthDoublesTheHitsToDieAndTheHealthFailOffersNothing()
    {
        Level(1, (MyPlayerPrefs.doubleHealth, 1));
        Ok(1);
        Bite(1);
        // With double health one bite takes 0.05, so twenty bites kill: the hero is still alive
        // after 19 and dies on the 20th.
        Assert.Equal(0.95f, Fill("HealthBar"), 3);
        Bite(18);
        Assert.True(On("Hero"));
        Bite(1);
        Play.Do("wait 4.3");
        // 4.3 s covers both delays before the reason shows, and the double-health offer is absent
        // because it is owned.
        Assert.True(Off("Hero", "FailDoubleHealthButton", "FailDoubleTimeButton") && On("HealthLostReason"));
    }

    [Fact]
    public void MeleeEnemiesChaseAndHurtTwoHitsKillAndTheLastKillCompletesTheLevel()
    {
        Go(1);
        Assert.Equal("0/2", Text("EnemyCount"));
        var ai = Play.Get<EnemyAI>("Enemy1.1");
        Play.Do("enter Enemy1.1AlertZone Hero");
        // The alert zone switches the AI to alert and starts its waypoint mover.
        Assert.True(ai.currentState == EnemyAI.State.alert && Play.Get<splineMove>("Enemy1.1").moving);
        Play.Do("enter Enemy1.1AttackZone Hero", "wait 3");
        // After 3 s in the attack zone the enemy stops about 2 units from the hero and attacks.
        Assert.InRange(Vector3.Distance(ai.transform.position, Play.Find("Hero").transform.position), 1.8f, 2.1f);
        Assert.Equal("attack", Play.Get<Animation>("Enemy1.1").lastPlayed);
        Bite(1);
        Assert.Equal(0.9f, Fill("HealthBar"), 3);
        // The right hand enters the hit box twice during one punch; the assertion after the 1.1 s
        // wait shows that counts as one hit, since two hits kill and the enemy is still alive.
        Play.Do("send PunchButton Click", "enter Enemy1.1HitBox RightHand", "enter Enemy1.1HitBox RightHand");
        Assert.Equal("punch", Play.Get<HeroCtrl>("Hero").state);
        Play.Do("wait 1.1");
        Assert.NotEqual(EnemyAI.State.death, ai.currentState);
        Hit("Enemy1.1", 1);
        Assert.True(ai.currentState == EnemyAI.State.death && Text("EnemyCount") == "1/2" && Time.timeScale == 1);
        Hit("Enemy1.2", 2);
        // The last kill slows time to 0.3 straight away, and the complete dialogue waits until
        // time is back at 1.
        Assert.True(Text("EnemyCount") == "2/2" && Time.timeScale == 0.3f && Off("LevelCompleteDialogue"));
        Play.Do("wait 3.5");
        Assert.True(On("LevelCompleteDialogue") && Sound("levelComplete") && Time.timeScale == 1);
        // Completing level 1 unlocks level 2 and pays 50 coins.
        Assert.True(PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked) == 2 && PlayerPrefs.GetInt(MyPlayerPrefs.coins) == 50);
        Assert.Contains("Ad: interstitial 2 shown", Play.Output("wait 2.1"));
        Assert.True(On("CoinText") && Text("CoinText") == "50");
        float timer = Fill("TimerBar");
        Play.Do("wait 100");
        // After completion the timer is frozen, so 100 more seconds neither drain it nor fail the
        // level.
        Assert.True(Fill("TimerBar") == timer && Off("LevelFailDialogue"));
    }

    [Fact]
    public void MiniGunDealsThreeToSevenAndEachRocketKillsWithTheButtonOffUntilReloaded()
    {
        Go(3);
        Play.Do("send FireButton Press true");
        Assert.True(On("MiniGunBullets") && Sound("miniGunFireSound"));
        // Shots alternate between the two gunners (1 + k % 2), 14 each; at most 7 damage a shot
        // that is 98 of their 100 hit points, so neither dies during the loop.
        for (int k = 0; k < 28; k++)
        {
            var gunner = Play.Get<CharacterDamage>("Gunner3." + (1 + k % 2));
            float hp = gunner.hitPoints;
            Play.Do("send MiniGun OnParticleCollision " + gunner.name);
            Assert.InRange(hp - gunner.hitPoints, 3f, 7f);
        }
        Play.Do("send FireButton Press false");
        Assert.True(Off("MiniGunBullets") && !Sound("miniGunFireSound"));
        var rocket = Play.Get<Button>("RocketButton");
        Play.Do("send RocketButton Click");
        Assert.True(!rocket.interactable && Sound("rocketFireSound"));
        // The missile is a clone of its prefab, found by its "(Clone)" name, and starts within 2
        // units of the hero.
        Vector3 launched = Play.Find("HomingMissile(Clone)").transform.position;
        Assert.InRange(Vector3.Distance(launched, Play.Find("Hero").transform.position), 0f, 2f);
        Play.Do("wait 1.5");
        Assert.Equal("1/2", Text("EnemyCount"));
        // The rocket kills the gunner in 1.5 s and is itself destroyed, while the button stays off
        // until the reload ends.
        Assert.True(!Alive("Gunner3.1") && !Alive("HomingMissile(Clone)") && Sound("blastSound") && !rocket.interactable);
        Play.Do("wait 1.5", "send RocketButton Click", "wait 1.5");
        // The second rocket can only have fired if the button came back within the 1.5 s wait,
        // since the sound counts two plays.
        Assert.Equal(2, Play.Get<AudioSource>("Audio.rocketFireSound").timesPlayed);
        Assert.Equal("2/2", Text("EnemyCount"));
        Play.Do("wait 4.4");
        Assert.True(On("LevelCompleteDialogue"));
    }

    [Fact]
    public void MiniGunBulletsHurtNobodyWhileTheFireButtonIsUp()
    {
        Go(3);
        // The fire button is never pressed here, so the gunner keeps its full 100 hit points.
        Play.Do("send MiniGun OnParticleCollision Gunner3.1");
        Assert.Equal(100f, Play.Get<CharacterDamage>("Gunner3.1").hitPoints);
    }

    [Fact]
    public void RescuePickUpPinsTheHeroThenTheDropAndFinalSpotEndTheLevel()
    {
        Go(2);
        var hero = Play.Get<HeroCtrl>("Hero");
        // Entering the spot while flying lands the hero and swaps the movement controls for the
        // pick-up button.
        Play.Do("send FlyButton Click", "enter dummySpot2 Hero");
        Assert.True(On("PickUpButton") && Off("Joystick", "FlyButton", "KickButton") && !hero.flying);
        // Positions are compared by their formatted strings, which absorbs small float
        // differences.
        Assert.Equal(new Vector3(2, 0, 15).ToString(), hero.transform.position.ToString());
        // A drift of 0 means the hero is held in place while waiting to pick up.
        Assert.Equal(0f, Drift());
        Play.Do("send PickUpButton Click");
        Assert.True(hero.pickingUp && Off("PickUpButton"));
        // The animation events are sent one by one by name, in the order the pick-up animation
        // would raise them.
        Play.Do("send Hero SwitchPersonInHand");
        Assert.True(Off("dyingPerson2") && On("PersonInHand"));
        Play.Do("send Hero pickupAnimHandler", "send Hero HasPickedUp");
        // Once carrying, the hero moves again, so the push is no longer undone.
        Assert.True(hero.carrying && On("Joystick", "FlyButton") && Drift() > 1);
        Play.Do("enter DropPoint2 Hero");
        Assert.False(On("DropMapPoint2") || Play.Get<SkinnedMeshRenderer>("DropMesh2").enabled);
        // The fade starts within 2.2 s of reaching the drop point and is gone 2 s later, together
        // with the carried person and the first spot.
        Play.Do("wait 2.2");
        Assert.True(On("FadeImage", "PersonInHand"));
        Play.Do("wait 2");
        Assert.True(Off("FadeImage", "PersonInHand", "dummySpot2") && !hero.carrying && On("FinalSpot2", "Joystick", "KickButton"));
        Play.Do("enter FinalSpot2 Hero");
        // Reaching the final spot disables the hero's controller, and the complete dialogue
        // follows 2.1 s later.
        Assert.False(hero.enabled);
        Play.Do("wait 2.1");
        Assert.True(On("LevelCompleteDialogue") && !Play.Get<SkinnedMeshRenderer>("FinalSpot2Mesh").enabled);
    }

    [Fact]
    public void DualLevelShowCriminalsLeavesTheFirstSpotAndSetsTheSecondPickUpPoint()
    {
        Go(5);
        // This level has two pick-up points; only the first is shown at the start, and it keeps
        // the fire button.
        Assert.True(On("FireButton", "pickingPosition15") && Off("PickUpButton", "pickingPosition25"));
        Play.Do("enter pickingPosition15 Hero");
        Assert.True(On("PickUpButton"));
        Play.Do("send PickUpButton Click", "send Hero SwitchPersonInHand", "send Hero pickupAnimHandler", "send Hero HasPickedUp");
        Assert.False(On("realCivilian5"));
        // Showing the criminals replaces the picked civilian with criminals and a second civilian,
        // then fades.
        Play.Do("send TriosLevelHandler ShowCriminals");
        Assert.True(On("realCriminals5", "realCivilian25", "FadeImage"));
        Play.Do("wait 1.5");
        // Halfway through the fade the weapons and joystick are back and the carried person is
        // dropped, not carried on.
        Assert.True(On("FadeImage", "FireButton", "RocketButton", "Joystick") && Off("PersonInHand", "PickUpButton"));
        Assert.False(Play.Get<HeroCtrl>("Hero").carrying);
        Play.Do("wait 1.5");
        Assert.False(On("FadeImage"));
        Play.Do("send TriosLevelHandler ShowPickingPosition", "enter pickingPosition25 Hero");
        Assert.True(On("PickUpButton"));
        // The second pick-up pins the hero at that point, as the first one does.
        Assert.Equal(new Vector3(5, 0, 25).ToString(), Play.Find("Hero").transform.position.ToString());
        Play.Do("send PickUpButton Click", "send Hero SwitchPersonInHand");
        Assert.False(On("realCivilian25"));
    }

    [Fact]
    public void SwitchToTheSoldierThenFireReloadSwitchGunsThrowAndWalk()
    {
        Go(12);
        Play.Do("enter SwitchSpot12 Hero");
        // The switch spot starts a fade and hides the joystick; 2.5 s later the hero is replaced
        // by the soldier and its touch controls.
        Assert.True(On("FadeImage", "FinalSpot12") && Off("SwitchMapPoint12", "Joystick"));
        Play.Do("wait 2.5");
        Assert.True(Off("Hero", "MainCamera", "FadeImage", "Joystick") && On("Soldier", "FpsFireButton", "TouchArea", "ZoomSlider"));
        Play.Do("send FpsFireButton Press true", "wait 0.5", "send FpsFireButton Press false");
        // The clip starts at 30 with 90 in reserve; "26/90", for example, gives 4 rounds fired.
        int fired = 30 - int.Parse(Text("BulletsCount").Replace("/90", ""));
        Assert.InRange(fired, 3, 6);
        Play.Do("send ReloadButton Press true", "send ReloadButton Press false");
        // Reloading fills the clip from the reserve: 4 fired leaves "30/86".
        Assert.Equal("30/" + (90 - fired), Text("BulletsCount"));
        var gun = Play.Get<Image>("SwitchGunButton");
        // Each click shows the next gun's sprite, cycling Shotgun, Sniper, Rifle and back to
        // Shotgun.
        foreach (string next in new[] { "Shotgun", "Sniper", "Rifle", "Shotgun" })
        {
            Assert.Equal(next, gun.sprite.name);
            Play.Do("send SwitchGunButton Click");
        }
        Play.Do("send GrenadeButton Click");
        // One throw leaves 2 grenades.
        Assert.Equal(2, Play.Get<WeaponBehavior>("Weapons").grenades);
        Transform soldier = Play.Find("FPSPlayer").transform;
        Play.Do("send WalkButton Press true", "wait 1", "send WalkButton Press false");
        Assert.InRange(soldier.position.z, 4f, 4.3f);
        Play.Do("send SprintButton Press true", "wait 1", "send SprintButton Press false", "wait 1");
        // One second of sprint plus one more second, in which the soldier keeps moving after
        // release, take it from about 4 to about 12 units along z.
        Assert.InRange(soldier.position.z, 12f, 12.8f);
    }

    [Fact]
    public void TheSoldierShootsTheGunnersDownThenTheFirstWaveComesAndAGrenadeHurtsOnlyThoseNearby()
    {
        Go(12);
        Play.Do("enter SwitchSpot12 Hero", "wait 2.5");
        Assert.Equal("30/90", Text("BulletsCount"));
        Play.Do("send FpsFireButton Press true");
        // The gunners must both fall within 3 s of firing.
        Until(() => !Alive("Gunner12.1") && !Alive("Gunner12.2"), 3);
        Play.Do("send FpsFireButton Press false", "wait 0.1");
        // Their deaths bring the prisoner wave but do not change the 0/2 kill count.
        Assert.True(Alive("Prisoner1.1") && Alive("Prisoner1.2") && Text("EnemyCount") == "0/2");
        // Places the soldier close to Prisoner1.1 only, so the grenade shows its damage stays near
        // where it lands.
        Play.Find("FPSPlayer").transform.position = new Vector3(-5, 0, 20);
        Play.Do("send GrenadeButton Click");
        Assert.True(!Alive("Prisoner1.1") && Play.Get<CharacterDamage>("Prisoner1.2").hitPoints == 100);
    }

    [Fact]
    public void TheHealthPackButtonStaysOffOnceNoPackIsLeft()
    {
        var soldier = SoldierInRange(1);
        // The soldier is first hurt, so the one pack can be used.
        Until(() => soldier.hitPoints < 100, 5);
        Play.Do("send HealthPackButton Click");
        float hp = soldier.hitPoints;
        Until(() => soldier.hitPoints < hp, 3);
        // After the only pack is used and the soldier is hurt again, the button stays off.
        Assert.False(Play.Get<Button>("HealthPackButton").interactable);
        Play.Do("send HealthPackButton Click");
        // A second click on the off button leaves the count at 0.
        Assert.Equal(0, PlayerPrefs.GetInt(MyPlayerPrefs.healthPacks));
    }

    [Fact]
    public void TouchDragTurnsTheSoldiersViewSlowerWhenZoomedAndTheSliderSetsZoomedSpeed()
    {
        Go(12);
        // A drag of 100 by 50 pixels turns the view 20 degrees in yaw and 10 in pitch: 0.2 degrees
        // per pixel.
        Play.Do("enter SwitchSpot12 Hero", "wait 2.5", "drag TouchArea 0 0 100 50");
        Transform view = Play.Find("FPSCamera").transform;
        var player = Play.Get<FPSPlayer>("FPSPlayer");
        Assert.Equal(10f, view.eulerAngles.x, 2);
        Assert.Equal(20f, view.eulerAngles.y, 2);
        // Zoomed, 100 pixels add only 2 degrees of yaw, 0.02 degrees per pixel.
        Play.Do("send ZoomButton Click", "drag TouchArea 0 0 100 0");
        Assert.True(player.zoomed && Math.Abs(view.eulerAngles.y - 22) < 0.01);
        // With the slider at 0.5, 55 pixels add 2 more degrees, taking yaw to 24.
        Play.Do("send ZoomSlider Slide 0.5", "drag TouchArea 0 0 55 0");
        Assert.Equal(24f, view.eulerAngles.y, 2);
        // Unzoomed again, 10 pixels add 2 degrees: back at 0.2 degrees per pixel.
        Play.Do("send ZoomButton Click", "drag TouchArea 0 0 10 0");
        Assert.True(!player.zoomed && Math.Abs(view.eulerAngles.y - 26) < 0.01);
    }

    [Fact]
    public void SoldiersHealthPackHealsFiftyIsSavedAndItsDeathFailsTheLevel()
    {
        var soldier = SoldierInRange(2);
        var pack = Play.Get<Button>("HealthPackButton");
        // With health still above half the pack button is off, and the count shows the saved 2
        // packs.
        Assert.True(Text("HealthPacks") == "2" && !pack.interactable);
        Until(() => soldier.hitPoints <= 50, 15);
        // The health bar follows the soldier's hit points out of 100.
        Assert.Equal(soldier.hitPoints / 100, Fill("HealthBar"), 3);
        Assert.True(pack.interactable);
        float hp = soldier.hitPoints;
        Play.Do("send HealthPackButton Click");
        // A pack adds exactly 50 hit points, and the lower count is saved to prefs at once.
        Assert.Equal(hp + 50, soldier.hitPoints);
        Assert.True(Text("HealthPacks") == "1" && PlayerPrefs.GetInt(MyPlayerPrefs.healthPacks) == 1 && !pack.interactable);
        Until(() => soldier.hitPoints < hp + 50, 3);
        // The button turns off after use and on again once the soldier is hurt.
        Assert.True(pack.interactable);
        Until(() => soldier.hitPoints == 0, 25);
        Vector3 at = soldier.transform.position;
        // The death scene is placed one unit below the soldier's position.
        Assert.Equal(new Vector3(at.x, at.y - 1, at.z).ToString(), Play.Find("RobotDeathScene").transform.position.ToString());
        Assert.True(On("RobotDeathScene") && Off("FpsFireButton"));
        Play.Do("wait 4.3");
        Assert.True(On("LevelFailDialogue", "HealthLostReason", "FailDoubleHealthButton"));
    }

    [Fact]
    public void RobotBattleKillsHealTenAndEachClearedWaveSendsTheNext()
    {
        // Level 17 is played without the Go helper: only the OK click is needed.
        Play.Level(17);
        Assert.Equal(Play.Get<LevelHandler>("LevelHandler").objectives[17], Text("ObjectiveText"));
        Play.Do("send OkButton Click");
        Assert.True(On("FireButton") && Off("RocketButton", "TimerBar") && Text("EnemyCount") == "0/3");
        Until(() => Fill("HealthBar") <= 0.4f, 15);
        Assert.True(On("Glow") && Sound("warningBeep"));
        float health = Fill("HealthBar");
        Shoot("Robot1.1");
        // Each robot kill restores 0.1 of health and ends the low-health warning.
        Assert.Equal(health + 0.1f, Fill("HealthBar"), 3);
        Assert.Equal(Play.Get<HeroControllerExtension>("Hero").healthLeft, GameConstants.hitPointsLeft);
        Assert.True(Off("Glow") && !Sound("warningBeep"));
        Shoot("Robot1.2");
        // The second wave only comes once all three robots of the first are dead.
        Assert.False(Alive("Robot2.1"));
        Shoot("Robot1.3");
        Assert.True(Enumerable.Range(1, 4).All(k => Alive("Robot2." + k)) && Text("EnemyCount") == "0/4");
        for (int k = 1; k <= 4; k++) Shoot("Robot2." + k);
        // Clearing the second wave sends the first again, with the count reset to 0/3 and no
        // completion.
        Assert.True(Alive("Robot1.1") && Text("EnemyCount") == "0/3" && Time.timeScale == 1 && Off("LevelCompleteDialogue"));
    }

    [Fact]
    public void AWaveKillShowsInTheKillCountAtOnce()
    {
        Go(11);
        Shoot("Gunner11.1");
        Play.Do("wait 0.1");
        // Unlike level 14, a gunner kill on level 11 counts at once.
        Assert.Equal("1/2", Text("EnemyCount"));
    }

    [Fact]
    public void ABulletAtADeadRobotsNameMeetsNothing()
    {
        Play.Level(17);
        Play.Do("send OkButton Click");
        Shoot("Robot1.1");
        Play.Do("wait 0.1");
        // A dead robot is only inactive: it is still in the object list, but a bullet aimed at its
        // name meets nothing and does not change the count.
        Assert.Contains("no active object named Robot1.1", Play.Output("send MiniGun OnParticleCollision Robot1.1", "wait 0.1"));
        Assert.True(Text("EnemyCount") == "1/3" && Alive("Robot1.2") && !Alive("Robot2.1"));
        Assert.Contains(Host.Objects, o => o.name == "Robot1.1");
    }

    /// <summary>
    /// Starts a fresh game, stores the given prefs, then unlocks level n so that its menu button
    /// opens it; the prefs are set before the buttons are pressed.
    /// </summary>
    static void Level(int n, params (string key, int value)[] prefs)
    {
        Play.Launch();
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, n);
        Play.Do("send PlayButton Click", "send LevelButton" + n + " Click", "wait 0.5");
    }

    /// <summary>Level 12 with that many health packs: the switch to the soldier, who walks within the gunners' range.</summary>
    static FPSPlayer SoldierInRange(int healthPacks)
    {
        Level(12, (MyPlayerPrefs.healthPacks, healthPacks));
        Ok(12);
        Play.Do("enter SwitchSpot12 Hero", "wait 2.5", "send WalkButton Press true", "wait 3", "send WalkButton Press false");
        return Play.Get<FPSPlayer>("FPSPlayer");
    }

    /// <summary>
    /// Levels 1 and 6 move on only after their scripted cut-scene steps are sent; every level then
    /// waits up to 10 s for the objective dialogue.
    /// </summary>
    static void ToObjective(int n)
    {
        if (n == 1) Play.Do("send DrugDealing StopCar2", "wait 3", "send DrugDealing GotoTalking");
        if (n == 6) Play.Do("send StreetFight StopCar1", "wait 3", "send StreetFight GotoHit");
        Until(() => Play.Active("ObjectiveDialogue"), 10);
    }

    static void Ok(int n) { ToObjective(n); Play.Do("send OkButton Click"); }

    static void Go(int n) { Play.Level(n); Ok(n); }

    /// <summary>
    /// Advances the game in 0.1 s steps until the condition holds, failing with "timed out" once
    /// the time given runs out first.
    /// </summary>
    static void Until(Func<bool> done, float seconds)
    {
        for (float t = 0; !done(); t += 0.1f)
        {
            Assert.True(t < seconds, "timed out");
            Play.Do("wait 0.1");
        }
    }

    /// <summary>
    /// Each ApplyDamage message sent to Enemy1.1 counts as one hit on the hero, as the health
    /// checks above show.
    /// </summary>
    static void Bite(int n) { for (int k = 0; k < n; k++) Play.Do("send Enemy1.1 ApplyDamage"); }

    /// <summary>
    /// The 1.1 s wait after each entry lets every hit land separately.
    /// </summary>
    static void Hit(string enemy, int n) { for (int k = 0; k < n; k++) Play.Do("enter " + enemy + "HitBox RightHand", "wait 1.1"); }

    static void Shoot(string enemy)
    {
        Play.Do("send FireButton Press true");
        // At least 3 damage a shot, 40 shots make 120, enough for a 100 hit point enemy; the loop
        // stops early once it is dead.
        for (int k = 0; k < 40 && Alive(enemy); k++) Play.Do("send MiniGun OnParticleCollision " + enemy);
        Assert.False(Alive(enemy), enemy + " still alive");
    }

    /// <summary>Pushes the hero away for a moment: how far it stays from where it was.</summary>
    static float Drift()
    {
        Transform hero = Play.Find("Hero").transform;
        Vector3 at = hero.position;
        hero.position = at + new Vector3(5, 0, 5);
        Play.Do("wait 0.1");
        return Vector3.Distance(at, hero.position);
    }

    /// <summary>
    /// Off with several names means none of them is active, not merely that one is off.
    /// </summary>
    static bool On(params string[] names) => names.All(Play.Active);
    static bool Off(params string[] names) => !names.Any(Play.Active);
    /// <summary>
    /// Looks the object up among all objects, so an object that is only deactivated counts as not
    /// alive.
    /// </summary>
    static bool Alive(string name) => Host.Objects.Any(o => o.name == name && o.activeInHierarchy);
    static bool Sound(string name) => Play.Get<AudioSource>("Audio." + name).isPlaying;
    static float Fill(string name) => Play.Get<Image>(name).fillAmount;
    static string Text(string name) => Play.Get<Text>(name).text;
}
