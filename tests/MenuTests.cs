/*
 * Drives the game through the Play helper to check the main menu, level selection, in-level
 * dialogues, the tutorial and the daily reward. Each test starts from Play.Launch or Play.Level,
 * which reset static state and prefs. It then sends clicks and timed waits as text commands and
 * checks active objects, component values, saved PlayerPrefs and the console log. Ad and reward
 * messages are read from output captured by LaunchLog or Play.Output, so a message printed while
 * the scene loads is seen only when the launch itself is captured. Timed rules are checked with
 * one wait just below the threshold and one just above it.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LaunchShowsTheMainMenuWithItsMusic()
    {
        Play.Launch();
        Assert.True(Play.Active("MainMenu"));
        Assert.False(Play.Active("LevelSelection"));
        Assert.True(Play.Get<AudioSource>("Audio.mm").isPlaying);
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter around Play.Launch and returns what the game printed
    /// while loading. The finally restores the console even if the launch throws, so later tests do
    /// not keep writing into a dead writer.
    /// </summary>
    static string LaunchLog(bool keepPrefs = false)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { Play.Launch(keepPrefs); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void FirstMenuVisitShowsTheBannerAfterFiveSecondsALaterOneWithTheHomeAdAtOnce()
    {
        // The launch log is joined with 4.8 seconds of play, so a banner printed at load time
        // would also fail this check. The 0.3-second wait after it brings the total to 5.1
        // seconds, just past the five-second mark.
        string first = LaunchLog() + Play.Output("wait 4.8");
        Assert.DoesNotContain("Ad:", first);
        Assert.Contains("Ad: banner shown", Play.Output("wait 0.3"));
        // Going to the store and back is the second menu visit, which must show the banner and the
        // interstitial at once, with no wait.
        string later = Play.Output("send StoreButton Click", "send StoreBack Click");
        Assert.True(Play.Active("MainMenu"));
        Assert.Contains("Ad: banner shown", later);
        Assert.Contains("Ad: interstitial 1 shown", later);
    }

    [Fact]
    public void GameplayStartedWithinFiveSecondsOfTheFirstVisitGetsNoBanner()
    {
        Play.Launch();
        // The tutorial level is started well inside the first five seconds. The six-second wait
        // then crosses the mark, and the banner must be hidden and never shown.
        Play.Do("send PlayButton Click");
        string log = Play.Output("send LevelButton0 Click", "wait 6");
        Assert.Contains("Ad: banner hidden", log);
        Assert.DoesNotContain("banner shown", log);
    }

    [Fact]
    public void PlayOpensTheLevelSelectionWithItsMusicAndBanner()
    {
        Play.Launch();
        string log = Play.Output("send PlayButton Click");
        Assert.True(Play.Active("LevelSelection"));
        Assert.False(Play.Active("MainMenu"));
        Assert.True(Play.Get<AudioSource>("Audio.ss").isPlaying);
        Assert.Contains("Back To Level Selection Screen", log);
        Assert.Contains("Ad: banner shown", log);
    }

    [Fact]
    public void AnUnlockedLevelStartsGameplayWithItsTargetAndWeapons()
    {
        // Play.Level sets LevelsUnlocked to 8 before clicking, so level 8 is open. Every object in
        // the list must be active together once gameplay starts.
        Play.Level(8);
        foreach (string on in new[] { "Environment", "Level8", "MainCamera", "EnemyManager", "GpUiManager", "GamePlayManager", "Hero", "MiniGun", "RocketLauncher" })
        {
            Assert.True(Play.Active(on), on);
        }
        Assert.False(Play.Active("LevelSelection"));
        Assert.Equal("0/2", Play.Get<Text>("EnemyCount").text);
        // Vector3.ToString rounds each component, so comparing strings tolerates tiny float drift
        // in the hero's start position.
        Assert.Equal(new Vector3(8, 0, 0).ToString(), Play.Find("Hero").transform.position.ToString());
    }

    [Fact]
    public void LockedLevelsDoNothingWhileLevelsPastTheTotalAreAlwaysOpen()
    {
        Play.Launch();
        // With 2 unlocked and TotalLevels set to 10 by Play.Launch, levels 3 and 10 stay locked
        // and the selection screen stays up. Level 11, past the total, must open anyway. Each
        // click gets half a second for the scene to change.
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 2);
        Play.Do("send PlayButton Click", "send LevelButton3 Click", "wait 0.5", "send LevelButton10 Click", "wait 0.5");
        Assert.True(Play.Active("LevelSelection"));
        Assert.False(Play.Active("Level3") || Play.Active("Level10"));
        Play.Do("send LevelButton11 Click", "wait 0.5");
        Assert.True(Play.Active("Level11"));
    }

    [Fact]
    public void PauseNearlyStopsTimeWithAnAdResumeGoesOnAndRestartReplays()
    {
        Play.Level(8);
        // Five seconds and OkButton bring up the in-level controls, as the pause button test
        // shows. The extra second lets the timer bar start draining before the pause.
        Play.Do("wait 5", "send OkButton Click", "wait 1");
        Image timer = Play.Get<Image>("TimerBar");
        string log = Play.Output("send PauseButton Click");
        Assert.True(Play.Active("PauseDialogue"));
        // The time scale is only required to be nearly zero, not exactly zero.
        Assert.True(Time.timeScale < 0.001f);
        Assert.Contains("Ad: interstitial 3 shown", log);
        float paused = timer.fillAmount;
        // With time nearly stopped, five more seconds must leave the timer fill unchanged. After
        // resume it must fall below the paused value.
        Play.Do("wait 5");
        Assert.Equal(paused, timer.fillAmount);
        Play.Do("send ResumeButton Click", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Active("PauseDialogue"));
        Assert.True(Play.Active("FlyButton"));
        Assert.True(timer.fillAmount < paused);
        // Restarting from the pause dialogue must put the time scale back to 1, replay the level's
        // cutscene camera and hide the controls again.
        Play.Do("send PauseButton Click", "send PauseRestartButton Click", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Active("Level8") && Play.Active("cutSceneCam8"));
        Assert.False(Play.Active("PauseDialogue") || Play.Active("FlyButton"));
    }

    [Fact]
    public void ThePauseButtonShowsOnlyWithTheControls()
    {
        Play.Level(8);
        Assert.False(Play.Active("PauseButton"));
        Play.Do("wait 5", "send OkButton Click");
        Assert.True(Play.Active("PauseButton"));
        // 101 seconds without play runs the level out and shows the fail dialogue. The pause
        // button must hide along with the controls.
        Play.Do("wait 101");
        Assert.True(Play.Active("LevelFailDialogue"));
        Assert.False(Play.Active("PauseButton"));
    }

    /// <summary>
    /// Two rocket shots four seconds apart, then a nine-second wait, finish level 3. The test below
    /// calls this twice, and each call relaunches from scratch.
    /// </summary>
    static void CompleteLevel3()
    {
        Play.Level(3);
        Play.Do("wait 5", "send OkButton Click", "send RocketButton Click", "wait 4", "send RocketButton Click", "wait 9");
        Assert.True(Play.Active("LevelCompleteDialogue"));
    }

    [Fact]
    public void LevelCompleteNextPlaysTheNextLevelAndRestartThisOne()
    {
        CompleteLevel3();
        Play.Do("send NextButton Click", "wait 0.5");
        Assert.True(Play.Active("Level4"));
        Assert.False(Play.Active("Level3"));
        CompleteLevel3();
        Play.Do("send RestartButton Click", "wait 0.5");
        Assert.True(Play.Active("Level3") && Play.Active("cutSceneCam3"));
        Assert.False(Play.Active("LevelCompleteDialogue"));
    }

    [Fact]
    public void TutorialShowsTipsOneAtATimeHoldingTheHeroThenEndsWithCoins()
    {
        Play.Level(0);
        Assert.True(Play.Active("Tip1"));
        Assert.False(Play.Active("Tip2"));
        HeroCtrl hero = Play.Get<HeroCtrl>("Hero");
        // Input is set to 1 so the next tip visibly zeroes it, showing the hero is held while a
        // tip is shown.
        hero.h = hero.v = 1;
        Play.Do("send TipNextButton Click");
        Assert.False(Play.Active("Tip1"));
        Assert.True(Play.Active("Tip2"));
        Assert.Equal(0f, hero.h);
        Assert.Equal(0f, hero.v);
        Assert.False(Play.Active("TutorialEndDialogue"));
        // Two more clicks step past the last tip. Three seconds later the end dialogue shows 50
        // coins, which are saved, and LevelsUnlocked goes from 0 (set by Play.Level(0)) to 1.
        Play.Do("send TipNextButton Click", "send TipNextButton Click", "wait 3");
        Assert.False(Play.Active("Tip3"));
        Assert.True(Play.Active("TutorialEndDialogue") && Play.Active("CoinText2"));
        Assert.Equal("50", Play.Get<Text>("CoinText2").text);
        Assert.Equal(50, PlayerPrefs.GetInt(MyPlayerPrefs.coins));
        Assert.Equal(1, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
        Play.Do("send TutorialNextButton Click", "wait 0.5");
        Assert.True(Play.Active("Level1"));
    }

    [Fact]
    public void ReplayingTheTutorialPaysCoinsButUnlocksNothing()
    {
        Play.Launch();
        // Replaying with 5 levels unlocked and 100 coins: the three tip clicks pay 50 more, giving
        // 150, but the unlock count stays at 5.
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 5);
        PlayerPrefs.SetInt(MyPlayerPrefs.coins, 100);
        Play.Do("send PlayButton Click", "send LevelButton0 Click", "wait 0.5");
        Play.Do("send TipNextButton Click", "send TipNextButton Click", "send TipNextButton Click");
        Assert.Equal(5, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
        Assert.Equal(150, PlayerPrefs.GetInt(MyPlayerPrefs.coins));
    }

    [Fact]
    public void FirstLaunchShowsTheDailyRewardAfterOneSecond()
    {
        Play.Launch();
        // Waits of 0.9 and then 0.2 seconds bracket the one-second delay.
        Play.Do("wait 0.9");
        Assert.False(Play.Active("DailyAwardDialogue"));
        Play.Do("wait 0.2");
        Assert.True(Play.Active("DailyAwardDialogue"));
        Play.Do("send DailyAwardClose Click");
        Assert.False(Play.Active("DailyAwardDialogue"));
    }

    static string LaunchAfter(double playedHours, double awayHours)
    {
        // Stores the played total as a TimeSpan string under "differnce" and a moment awayHours in
        // the past, as DateTime.ToBinary, under "sysString". It then relaunches keeping prefs and
        // captures two more seconds of log.
        PlayerPrefs.SetString("differnce", TimeSpan.FromHours(playedHours).ToString());
        PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-awayHours).ToBinary().ToString());
        return LaunchLog(keepPrefs: true) + Play.Output("wait 2");
    }

    static TimeSpan SavedTotal()
    {
        // Host.Quit runs first so the total stored on quitting is the one read back.
        Host.Quit();
        return TimeSpan.Parse(PlayerPrefs.GetString("differnce"));
    }

    [Fact]
    public void ALaterLaunchShowsTheRewardWhenPlayAndAwayTimeMakeADayAndStartsTheTotalAgain()
    {
        Play.Launch();
        // 12 hours played plus 11 away makes 23, short of a day: no reward, and the saved total
        // keeps at least those 23 hours. With 12 plus 12 the sum reaches 24, so the reward is
        // claimed and the total restarts near zero.
        Assert.DoesNotContain("Reward Claimed", LaunchAfter(12, 11));
        Assert.False(Play.Active("DailyAwardDialogue"));
        Assert.True(SavedTotal() >= TimeSpan.FromHours(23));
        Assert.Contains("Daily Reward Claimed", LaunchAfter(12, 12));
        Assert.True(Play.Active("DailyAwardDialogue"));
        Assert.True(SavedTotal() < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void ALaterSceneLoadInTheSameLaunchClaimsNothingAgain()
    {
        Play.Launch();
        // 11 plus 13 hours claims once on launch. Closing the dialogue and opening level selection
        // in the same launch must not claim again.
        Assert.Contains("Daily Reward Claimed", LaunchAfter(11, 13));
        Assert.DoesNotContain("Reward Claimed", Play.Output("send DailyAwardClose Click", "send PlayButton Click", "wait 1.5"));
        Assert.False(Play.Active("DailyAwardDialogue"));
    }
}
