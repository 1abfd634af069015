/*
 * Checks settings, achievements, leaderboards, social buttons, the rate prompt and audio through
 * the host, mostly from a fresh Play whose first start confirms the restore prompt. Progress reads
 * what the social platform has recorded. Two platforms declared here model a board without the
 * player's score and a failed sign-in, and a test puts one into Social.Active once the menu has
 * loaded. Several tests start further Play runs on the same folder while the first is still open;
 * each new run captures the previous one's writer as its console and hands it back on disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using WelbeVel.Serialize;
using Xunit;
using Object = UnityEngine.Object;

public class SocialTests
{

    // The percent of each achievement as the sign-in platform keeps it.
    static Dictionary<string, double> Progress()
    {
        var result = new Dictionary<string, double>();
        // The dictionary is returned right after the call, so it holds entries only if the
        // platform runs the callback before LoadAchievements returns.
        Social.LoadAchievements(all => { foreach (IAchievement a in all) result[a.id] = a.percentCompleted; });
        return result;
    }

    /// <summary>
    /// Only stars whose objects are active count.
    /// </summary>
    static int Stars(AchievementRow row) { return row.stars.Count(s => s.gameObject.activeSelf); }

    [Fact]
    public void SettingsSetTheMixerControlsAndVibration()
    {
        using var p = new Play();
        p.Do("wait 4", "click MessageConfirm", "click NextPage", "wait 1", "click OpenSettings",
            "slide MusicVolume 0.25", "slide SoundVolume 0.5", "click Controls", "toggle Vibration");
        Assert.True(AudioManager.instance.masterMixer.GetFloat("Music", out float music));
        Assert.True(AudioManager.instance.masterMixer.GetFloat("FX", out float fx));
        // The sliders' 0.25 and 0.5 land in the mixer as −60 and −40.
        Assert.Equal((-60f, -40f), (music, fx));
        // A single Controls click turns the label to the right wheel and sets invertControls to 1.
        Assert.Equal("Wheel right", p.Text("ControlsRight"));
        Assert.Equal(1, GameData.instance.invertControls);
        Assert.False(GameData.instance.vibration);
        p.Do("click Back");
        // Leaving settings logs a screen event for analytics.
        Assert.Contains("[analytics] screen: Settings", p.Log);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PlayingReportsProgressAndTheMenuShowsStarsClaimsOnceAndCountsTheBadge()
    {
        using var p = new Play();
        // With the gear slider at 3, the gas is held for two seconds and then the brake for 1.5,
        // before the car is left through the pause menu.
        p.Do("wait 4", "click MessageConfirm", "click PlayEasy", "click EasyMission1", "wait 6.5",
            "slide GearSlider 3", "down Gas", "wait 2", "up Gas", "down Brake", "wait 1.5", "up Brake");
        float driven = Object.FindObjectOfType<CarPlayer>().transform.position.z;
        p.Do("click PauseButton", "click PauseMainMenu", "wait 5");
        // The manager's distance matches the car's z to within a centimetre.
        Assert.InRange(AchievementsManager.instance.DrivenDistance, driven - 0.01f, driven + 0.01f);
        Dictionary<string, double> progress = Progress();
        Assert.Equal(10, progress["ach_gear"]);      // 1 of 10 switches, by increments
        Assert.Equal(3, progress["ach_distance"]);   // 18 of 500 m, by percent on the scene change

        p.Do("click NextPage", "wait 1", "click OpenSettings", "click Back", "click Facebook", "click OpenAchievements", "wait 1");
        AchievementRow gear = p.Get<AchievementRow>("AchievementRow(Clone)#2");
        AchievementRow settings = p.Get<AchievementRow>("AchievementRow(Clone)#12");
        // Gear Head has no star yet and nothing to claim, while Tinkerer has two stars and a
        // claim.
        Assert.Equal(("Gear Head", 0, false), (gear.achievementName.text, Stars(gear), gear.claimButtonActive.gameObject.activeSelf));
        Assert.Equal(("Tinkerer", 2, true), (settings.achievementName.text, Stars(settings), settings.claimButtonActive.gameObject.activeSelf));
        p.Do("click Back");
        // The badge counts two achievements that are waiting to be claimed.
        Assert.Equal("2", p.Text("ClaimCount"));

        // The first claim pays 100 and gives Tinkerer its third star.
        p.Do("click OpenAchievements", "wait 1", "click Claim#1");
        Assert.Equal(100, GameData.instance.totalmoney);
        Assert.Equal((3, false), (Stars(settings), settings.claimButtonActive.gameObject.activeSelf));
        p.Do("click Back");
        Assert.Equal("1", p.Text("ClaimCount"));

        // The second claim adds 200, bringing money to 300, and the badge goes.
        p.Do("click OpenAchievements", "wait 1", "click Claim", "click Back");
        Assert.Equal(300, GameData.instance.totalmoney);
        Assert.Null(p.Find("ClaimBadge"));
        p.Do("click OpenAchievements", "wait 1");
        // No claim button is left.
        Assert.Null(p.Find("Claim"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ASavedListWithoutOneAchievementStillSyncsTheOthers()
    {
        using var p = new Play();
        p.Do("wait 4");
        // A save made before the gear achievement was added.
        PlayerPrefs.SetString("Achievements", AchievementsManager.instance.achievements.Where(a => a.GlobalID != "gear").ToList().XmlSerializeToString());
        // later is built while p is open, so it captures p's writer as its console; it is disposed
        // first and hands the console back to p, which then restores the original.
        using var later = new Play(p.Folder);
        later.Do("wait 4");
        // The loaded list lacks gear, and the sync still covers every other achievement.
        Assert.Equal(Example.Prefabs.AchievementList.Length - 1, AchievementsManager.instance.SyncedAchievements.Count);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AFinishedLevelShowsTheRankAndTimeHighlightedOnItsOwnBoard()
    {
        using var p = new Play();
        p.Do("wait 4", "click MessageConfirm", "click PlayHard", "click HardBoard1", "wait 1");
        // Before any level is finished, the player's own line shows only dashes.
        Assert.Equal(("-", "--:--:--"), (p.Text("PlayerRank"), p.Text("PlayerTime")));
        Assert.Null(p.Find("LeaderboardRow(Clone)"));

        p.Do("click Back", "click HardMission1", "wait 6.5", "slide GearSlider 3", "down Gas", "wait 3.8", "up Gas",
            "down Brake", "wait 1.2", "up Brake", "slide GearSlider 0", "wait 5");
        // The level's other missions, each parked at its spot.
        foreach (float spot in new[] { 50f, 60f, 70f })
        {
            p.Do("click NextLevel", "wait 6.5");
            // Each mission's car is moved straight to its spot, and the park timer runs out while
            // it stands there.
            GameManager.instance.currentCar.transform.position = new Vector3(0, 0, spot);
            p.Do("wait 8");
        }
        p.Do("click CompletedMainMenu", "wait 5", "click PlayHard", "click HardBoard1", "wait 1");
        Assert.Contains("[social] score 8 reported to board_hard_0", p.Log);
        string time = UtilityFunctions.FormatedToTime((long)LevelManager.instance.levelRecordsHard[0].levelRecord);
        Assert.Equal(("1", "1", "Player", time), (p.Text("BoardNumber"), p.Text("PlayerRank"), p.Text("PlayerName"), p.Text("PlayerTime")));
        LeaderboardRow row = p.Get<LeaderboardRow>("LeaderboardRow(Clone)");
        // The player's own row has its time in yellow.
        Assert.Equal(("1", time, Color.yellow), (row.positionText.text, row.time.text, row.time.color));

        // The easy board of the same level (the home page's button) has no score yet.
        p.Do("click Back", "click Back", "click NextPage", "wait 1", "click OpenLeaderboard", "wait 1");
        Assert.Equal(("-", "--:--:--"), (p.Text("PlayerRank"), p.Text("PlayerTime")));
        Assert.Null(p.Find("LeaderboardRow(Clone)"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A platform whose board holds a rival's score and no entry for the signed-in player.
    class RivalOnly : ISocialPlatform, ILocalUser, ILeaderboard, IScore
    {
        /// <summary>
        /// One object serves as platform, signed-in user, leaderboard and the board's only score,
        /// which belongs to "rival" with value 30 and rank 1; localUserScore is null, so the player
        /// has no entry.
        /// </summary>
        public ILocalUser localUser => this;
        public string userName => "Me";
        public string id { get; set; } = "me";
        public bool authenticated => true;
        public void Authenticate(Action<bool> callback) { callback(true); }
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback(new IUserProfile[0]); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
        public void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }
        public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public ILeaderboard CreateLeaderboard() { return this; }
        public void ShowAchievementsUI() { }
        public IScore[] scores => new IScore[] { this };
        public IScore localUserScore => null;
        public void LoadScores(Action<bool> callback) { callback(true); }
        public string userID => "rival";
        public long value => 30;
        public int rank => 1;
    }

    [Fact]
    public void ABoardWithoutThePlayersScoreShowsDashesAndTheOtherRows()
    {
        using var p = new Play();
        p.Do("wait 4", "click MessageConfirm");
        // Set after the menu has loaded, so only the board opened next uses this platform.
        Social.Active = new RivalOnly();
        p.Do("click PlayHard", "click HardBoard1", "wait 1");
        Assert.Equal(("-", "-", "--:--:--"), (p.Text("PlayerName"), p.Text("PlayerRank"), p.Text("PlayerTime")));
        LeaderboardRow row = p.Get<LeaderboardRow>("LeaderboardRow(Clone)");
        // The value 30 reads as 0 minutes, 30 seconds and 0 sixtieths; LoadUsers gives no
        // profiles, and the row still shows Player.
        Assert.Equal(("1", "Player", "00:30:00"), (row.positionText.text, row.nickName.text, row.time.text));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SocialButtonsOpenTheirAddressesCountTheShareAndTheRatePromptComesOnTheFifthStart()
    {
        using var p = new Play();
        // Each button writes an open-url line or an event to the log.
        p.Do("wait 4", "click MessageConfirm", "click Facebook", "click Instagram", "click Twitter", "click Website",
            "click Home/RateMe", "click Home/Achievements");
        foreach (string line in new[] { "[open url] https://www.facebook.com/SampleStudio", "[open url] https://instagram.com/sample_studio/",
            "[open url] https://twitter.com/samplestudio", "[open url] market://search?q=pub:Example+Studio",
            "[open url] https://play.google.com/store/apps/details?id=com.example.busparking", "[social] achievements UI shown",
            "[analytics] event: Social / Achievements" })
        {
            Assert.Contains(line, p.Log);
        }
        // A share counts the share achievement as complete.
        Assert.Equal(100, Progress()["ach_share"]);

        // p was the first start; these are the second to the fourth, and none of them asks for a
        // rating.
        for (int i = 0; i < 3; i++)
        {
            using var start = new Play(p.Folder);
            start.Do("wait 4");
            Assert.Null(start.Find("Rate"));
        }
        using var later = new Play(p.Folder);
        later.Do("wait 4");
        // The fifth start asks.
        Assert.Equal("Do you like to rate this game?", later.Text("Rate/Message"));
        later.Do("click RateCancel");
        Assert.Null(later.Find("Rate"));
        // Declining opens nothing and closes the prompt.
        Assert.DoesNotContain("[open url]", later.Log);

        // With rateMe at 4 the next start prompts again, and confirming opens the store page and
        // closes the prompt.
        PlayerPrefs.SetInt("rateMe", 4);
        using var rate = new Play(p.Folder);
        rate.Do("wait 4", "click RateConfirm");
        Assert.Contains("[open url] https://play.google.com/store/apps/details?id=com.example.busparking", rate.Log);
        Assert.Null(rate.Find("Rate"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MusicFollowsMenuAndMissionEffectsPlayAndMuteSilencesAll()
    {
        using var p = new Play();
        p.Do("wait 4", "click MessageConfirm");
        // Each scene gets its own AudioManager (its Awake skips the singleton's), so the sources are looked up anew.
        AudioSource music = AudioManager.instance.musicAudioSource, fx;
        Assert.Equal(("menu music", true), (music.clip.name, music.isPlaying));
        // Muting stops the music and drops the listener volume to 0; unmuting restores both.
        AudioManager.instance.SetAudioActive(false);
        Assert.Equal((false, 0f), (music.isPlaying, AudioListener.volume));
        AudioManager.instance.SetAudioActive(true);
        Assert.Equal((true, 1f), (music.isPlaying, AudioListener.volume));

        p.Do("click PlayEasy", "click EasyMission1", "wait 6.5");
        (music, fx) = (AudioManager.instance.musicAudioSource, AudioManager.instance.fxAudioSource);
        // Starting a mission switches the music and plays four one-shots, the last one "go".
        Assert.Equal(("game music", true, "go", 4), (music.clip.name, music.isPlaying, fx.lastOneShot.name, fx.oneShotCount));
        p.Do("slide GearSlider 3", "down Gas", "wait 2.9", "up Gas", "down Brake", "wait 1.2", "up Brake", "slide GearSlider 0", "wait 1.2");
        // While the car stands parked, the park timer's tick plays.
        Assert.Equal("tick", fx.lastOneShot.name);
        p.Do("wait 3");
        // Finishing plays its sound and stops the music.
        Assert.Equal(("mission finished", false), (fx.lastOneShot.name, music.isPlaying));

        // The replayed mission is left alone for 67 seconds, long enough for it to fail.
        p.Do("click CompletedReplay", "wait 67");
        (music, fx) = (AudioManager.instance.musicAudioSource, AudioManager.instance.fxAudioSource);
        Assert.Equal(("mission failed", false), (fx.lastOneShot.name, music.isPlaying));
        // Whichever rewind button the failure screen shows is clicked.
        p.Do("click " + (p.Host.Look().Contains("WatchAdRewind") ? "WatchAdRewind" : "Rewind"), "wait 0.5");
        // During the rewind the music plays at 1.5 pitch, and three seconds later it is back at 1.
        Assert.Equal((true, 1.5f), (music.isPlaying, music.pitch));
        p.Do("wait 3");
        Assert.Equal((true, 1f), (music.isPlaying, music.pitch));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AnAudioManagerWithoutAMixerMakesItsSourcesAndPlaysAtTheSavedVolume()
    {
        using var p = new Play();
        p.Do("wait 4", "click MessageConfirm", "click NextPage", "wait 1", "click OpenSettings", "slide MusicVolume 0.25", "click Back");
        // A bare AudioManager has no mixer or sources; PlayMusic makes a music source and plays at
        // the saved 0.25 volume.
        AudioManager bare = new GameObject("BareAudio").AddComponent<AudioManager>();
        bare.PlayMusic(AudioManager.instance.musicAudioSource.clip);
        Assert.Equal((0.25f, true), (bare.musicAudioSource.volume, bare.musicAudioSource.isPlaying));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A platform where sign-in fails, as without a connection.
    class Offline : ISocialPlatform, ILocalUser
    {
        /// <summary>
        /// Sign-in always fails, and there is no leaderboard object to create.
        /// </summary>
        public ILocalUser localUser => this;
        public string userName => "";
        public string id => "";
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) { callback(false); }
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback(new IUserProfile[0]); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
        public void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }
        public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public ILeaderboard CreateLeaderboard() { return null; }
        public void ShowAchievementsUI() { }
    }

    [Fact]
    public void WithoutSignInAchievementsAndBoardsOpenTheNoConnectionMessage()
    {
        using var p = new Play();
        p.Do("wait 4", "click MessageConfirm", "click NextPage", "wait 1");
        // Switched after the start so only the menus opened next use it.
        Social.Active = new Offline();
        p.Do("click OpenAchievements", "wait 1");
        Assert.Equal("Fail to login", p.Text("NoConnection/Message"));
        // No achievement rows are made without sign-in.
        Assert.Null(p.Find("AchievementRow(Clone)"));
        p.Do("click NoConnectionConfirm", "click Back", "click OpenLeaderboard", "wait 1");
        Assert.Equal("Fail to login", p.Text("NoConnection/Message"));
        Assert.Empty(EngineHost.Exceptions);
    }
}
