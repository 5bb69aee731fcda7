/*
 * Checks store purchases, sound settings, traffic cars and the trail through the Play helper.
 * Purchases clicked in the store are answered as not paid, and a typed PurchaseSuccessful command
 * is refused. Tests that need a paid purchase therefore call PurchaseSuccessful directly on the
 * StoreHandler component, using product ids built from the store's own prefix. Ownership and
 * volume settings are checked in PlayerPrefs and again after a relaunch that keeps prefs. Car
 * tests use enter and exit commands on the triggers in front of the cars, and Cars() gives a
 * compact view of which cars remain.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreAndSettingsTests
{
    // The store's product id prefix, read from the store itself.
    static string Id
    {
        // Reads the StoreHandler's private instance field prefix by reflection, so product ids
        // always match the store's own. It needs a loaded scene with a Store object, so it is used
        // only after a launch.
        get { return (string)typeof(StoreHandler).GetField("prefix", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Play.Get<StoreHandler>("Store")); }
    }

    static AudioSource Audio(string name)
    {
        return Play.Get<AudioSource>("Audio." + name);
    }

    [Fact]
    public void AStorePurchaseIsAnsweredUnpaidAndBackReturnsToTheMenu()
    {
        Play.Launch();
        Play.Do("send StoreButton Click");
        string log = Play.Output("send StoreDoubleTime Click");
        // A clicked purchase is logged as not paid. The item stays on offer and the pref stays at
        // 0.
        Assert.Contains("Purchase " + Id + "double_time: not paid", log);
        Assert.True(Play.Active("StoreDoubleTime"));
        Assert.Equal(0, PlayerPrefs.GetInt(MyPlayerPrefs.doubleTime));
        Play.Do("send StoreBack Click");
        Assert.True(Play.Active("MainMenu"));
        Assert.False(Play.Active("Store"));
    }

    [Fact]
    public void ATypedPurchaseAnswerIsRefused()
    {
        Play.Launch();
        Play.Do("send StoreButton Click");
        // The typed command is refused with this message, and nothing is bought.
        Assert.Contains("the billing service answers purchases", Play.Output("send Store PurchaseSuccessful " + Id + "double_time"));
        Assert.True(Play.Active("StoreDoubleTime"));
        Assert.Equal(0, PlayerPrefs.GetInt(MyPlayerPrefs.doubleTime));
    }

    [Fact]
    public void PaidDoubleTimeIsSavedAndHidesTheLevelFailOffer()
    {
        Play.Level(8);
        // Letting the level run out for 101 seconds shows the fail dialogue and its double-time
        // offer.
        Play.Do("wait 5", "send OkButton Click", "wait 101");
        Assert.True(Play.Active("FailDoubleTimeButton"));
        Assert.Contains("double_time: not paid", Play.Output("send FailDoubleTimeButton Click"));
        Assert.True(Play.Active("FailDoubleTimeButton"));
        // A direct call stands in for a paid answer. activeSelf is used because the store screen
        // is closed here, so the store item would be inactive in the hierarchy either way.
        Play.Get<StoreHandler>("Store").PurchaseSuccessful(Id + "double_time");
        Assert.False(Play.Active("FailDoubleTimeButton"));
        Assert.False(Play.Find("StoreDoubleTime").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(MyPlayerPrefs.doubleTime));
    }

    [Fact]
    public void PaidAndOwnedUpgradesStayHiddenInTheStore()
    {
        Play.Launch();
        // Two upgrades are marked owned through prefs and two are paid for in this session. After
        // a relaunch keeping prefs, all four must stay hidden while the two unbought items remain.
        PlayerPrefs.SetInt(MyPlayerPrefs.noReload, 1);
        PlayerPrefs.SetInt(MyPlayerPrefs.unlimitedGrenades, 1);
        Play.Do("send StoreButton Click");
        StoreHandler store = Play.Get<StoreHandler>("Store");
        store.PurchaseSuccessful(Id + "double_health");
        store.PurchaseSuccessful(Id + "double_stamina");
        Assert.False(Play.Active("StoreDoubleHealth") || Play.Active("StoreDoubleStamina"));
        Assert.Equal(1, PlayerPrefs.GetInt(MyPlayerPrefs.doubleHealth));
        Assert.Equal(1, PlayerPrefs.GetInt(MyPlayerPrefs.doubleStamina));
        Play.Launch(keepPrefs: true);
        Play.Do("send StoreButton Click");
        foreach (string owned in new[] { "DoubleHealth", "DoubleStamina", "NoReload", "UnlimitedGrenades" })
        {
            Assert.False(Play.Active("Store" + owned), owned);
        }
        Assert.True(Play.Active("StoreRemoveAds") && Play.Active("StoreDoubleTime"));
    }

    [Fact]
    public void RemoveAdsStopsBannersAndAdsAfterwards()
    {
        Play.Launch();
        Play.Do("send StoreButton Click");
        Play.Get<StoreHandler>("Store").PurchaseSuccessful(Id + "remove_ads");
        Assert.False(Play.Active("StoreRemoveAds"));
        // Level 11 is past TotalLevels, so it opens without unlocking. The log must still show the
        // level selection message but contain no "Ad:" line, which covers both the banner and the
        // pause interstitial.
        string log = Play.Output("send StoreBack Click", "send PlayButton Click", "send LevelButton11 Click", "wait 5", "send OkButton Click", "send PauseButton Click");
        Assert.Contains("Back To Level Selection Screen", log);
        Assert.True(Play.Active("PauseDialogue"));
        Assert.DoesNotContain("Ad:", log);
    }

    [Fact]
    public void SoundSlidersAreSavedAndUsedByTheNextSound()
    {
        Play.Launch();
        // 0.4 is the music volume on a fresh launch.
        Assert.Equal(0.4f, Audio("mm").volume);
        // Music applies at once to the playing menu source, and effects apply to the next sound
        // played, here the click from TestButton. Level selection music and a relaunch keeping
        // prefs both use the saved music value. Comparisons allow four decimal places.
        Play.Do("send MusicSlider Slide 0.2", "send EffectsSlider Slide 0.6");
        Assert.Equal(0.2f, PlayerPrefs.GetFloat(MyPlayerPrefs.musicValue), 4);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat(MyPlayerPrefs.fxValue), 4);
        Assert.Equal(0.2f, Audio("mm").volume, 4);
        Play.Do("send TestButton Click");
        Assert.Equal(0.6f, Audio("buttonClickSound").volume, 4);
        Play.Do("send PlayButton Click");
        Assert.Equal(0.2f, Audio("ss").volume, 4);
        Play.Launch(keepPrefs: true);
        Assert.Equal(0.2f, Audio("mm").volume, 4);
    }

    [Fact]
    public void ACarWaitsWhileThePlayerIsInFrontAndDrivesOnWhenItLeaves()
    {
        Play.Level(8);
        Transform car = Play.Find("Car0").transform;
        // Simulates the hero entering the trigger in front of Car0. The car must hold its position
        // and stop its wheel animation, then move on once the hero exits.
        Play.Do("enter CarFront0 Hero");
        float x = car.position.x;
        Play.Do("wait 1");
        Assert.Equal(x, car.position.x);
        Assert.False(Play.Get<Animation>("CarWheels0").isPlaying);
        Play.Do("exit CarFront0 Hero", "wait 1");
        Assert.True(car.position.x > x);
        Assert.True(Play.Get<Animation>("CarWheels0").isPlaying);
    }

    [Fact]
    public void EnemiesStopCarsWhileOtherObjectsDoNot()
    {
        Play.Level(8);
        // An enemy, a hand and the ground enter three car triggers, and only the enemy pauses its
        // car.
        Play.Do("enter CarFront1 Gunner8.1", "enter CarFront2 RightHand", "enter CarFront3 Ground", "wait 1");
        Assert.True(Play.Get<splineMove>("Car1").paused);
        Assert.True(Play.Get<splineMove>("Car2").moving && Play.Get<splineMove>("Car3").moving);
    }

    static string Cars()
    {
        // One digit per car, 1 if active. For example, "00111" means Car0 and Car1 are hidden.
        return string.Concat(Enumerable.Range(0, 5).Select(i => Play.Active("Car" + i) ? 1 : 0));
    }

    [Fact]
    public void TrafficThinsByLevelAfterFiveSeconds()
    {
        // In level 2 all five cars are present at 4 seconds, and Car0 and Car1 are gone at 5.
        // Level 0 keeps only Car0 and Car1. Level 10 keeps all five cars but hides both civilians
        // from the start.
        Play.Level(2);
        Play.Do("wait 4");
        Assert.Equal("11111", Cars());
        Play.Do("wait 1");
        Assert.Equal("00111", Cars());
        Play.Level(0);
        Play.Do("wait 5");
        Assert.Equal("11000", Cars());
        Play.Level(10);
        Assert.False(Play.Active("Civilian0") || Play.Active("Civilian1"));
        Play.Do("wait 5");
        Assert.Equal("11111", Cars());
    }

    [Fact]
    public void TheTrailPulsesAndTheTestButtonPlaysTheClick()
    {
        Play.Launch();
        Play.Do("send TestButton Click");
        // On a fresh launch the click plays once at the default effects volume of 0.8.
        Assert.Equal(1, Audio("buttonClickSound").timesPlayed);
        Assert.Equal(0.8f, Audio("buttonClickSound").volume);
        Play.Level(1);
        TrailRenderer trail = Play.Get<TrailRenderer>("Trail");
        var times = new List<float>();
        // Ten samples 0.1 seconds apart cover one second. The trail time must dip below 0.06 and
        // rise above 0.09, and some sample after the lowest must be higher again, so the trail
        // pulses rather than shrinking once.
        for (int i = 0; i < 10; i++)
        {
            Play.Do("wait 0.1");
            times.Add(trail.time);
        }
        int low = times.IndexOf(times.Min());
        Assert.True(times.Min() < 0.06f && times.Max() > 0.09f);
        Assert.Contains(times.Skip(low), t => t > times.Min());
    }
}
