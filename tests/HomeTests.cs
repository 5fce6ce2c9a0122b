/*
 * Covers the splash and home scenes through the lines the host prints and the saved data. This
 * includes the timed scene change, the mode and sound toggles and how they persist, the share,
 * rate, logo and start buttons, and the ad and analytics calls. Launch keeps the data folder but
 * resets the engine and the static fields, so a second Launch in one test stands for reopening the
 * app.
 */
using System;
using System.IO;
using admob;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HomeTests : GameTest
{
    /// <summary>
    /// The init line the ads module prints with the default platform setting; the ads test expects
    /// different ids after switching to LinuxPlayer.
    /// </summary>
    const string AdsInit = "[admob] init banner ca-app-pub-0000000000000000/0000000000 interstitial ca-app-pub-0000000000000000/1111111111";

    [Fact]
    public void SplashLoadsHomeAfterThreeSeconds()
    {
        Launch("Scene00");
        // Still on the splash at 2.9 s and on home by 3.1 s, so the switch falls between the two.
        Player.Run(2.9f);
        Assert.Equal("Scene00", SceneManager.GetActiveScene().name);
        Player.Run(0.2f);
        Assert.Equal("Scene01", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ModeCyclesIsSavedAndLastsAcrossLaunches()
    {
        Launch();
        Assert.Equal("ENDLESS MODE", TextOf("mode"));
        Do("click mode");
        Assert.Equal("TIMING MODE", TextOf("mode"));
        Assert.Equal(1, Count("[umeng] event gameMode timeLimit"));
        Do("click mode");
        Assert.Equal("FREE MODE", TextOf("mode"));
        // Launch reads the saved mode into GameController.gameMode, so FREE survives the relaunch.
        Launch();
        Assert.Equal(GameController.GameMode.FREE_STYLE, GameController.gameMode);
        Assert.Equal("FREE MODE", TextOf("mode"));
        // The cycle wraps from FREE back to ENDLESS and saves that mode.
        Do("click mode");
        Assert.Equal("ENDLESS MODE", TextOf("mode"));
        Assert.Equal(GameController.GameMode.ENDLESS, Data.getGameMode());
    }

    [Fact]
    public void SoundOffSilencesClipsAndLastsAcrossLaunches()
    {
        Launch();
        Assert.True(Shown("voice_on"));
        Assert.False(Shown("voice_off"));
        Do("click voice_on");
        Assert.False(Shown("voice_on"));
        Assert.True(Shown("voice_off"));
        Assert.Equal(1, Count("[umeng] event mute"));
        Launch();
        // With sound off, sharing, starting and half a second of play print no sound line; only
        // lines containing pause are let through.
        Do("click share", "click start", "wait 0.5");
        Assert.DoesNotContain(Player.Lines, l => l.StartsWith("[sound] ") && !l.Contains("pause"));
        Launch();
        Assert.True(Shown("voice_off"));
        // Turning sound back on plays the button click itself, so exactly one button sound
        // follows.
        Do("click voice_off");
        Assert.True(Shown("voice_on"));
        Assert.Equal(1, Count("[sound] button"));
        Assert.True(Data.getVoice());
    }

    [Fact]
    public void StartPlaysTheClicksAndLoadsTheGameInTheChosenMode()
    {
        Launch();
        // Home plays the start clip once on opening, and each of the two clicks then adds one
        // button sound.
        Assert.Equal(1, Count("[sound] start"));
        Do("click mode", "click start");
        Assert.Equal("Scene02", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Count("[sound] button"));
        // The mode chosen on home carries into Scene02, which shows the clock in timing mode.
        Assert.Equal("TIMING MODE", TextOf("mode"));
        Assert.True(Shown("time"));
    }

    [Fact]
    public void ShareWritesAScreenshotAndPassesTheTextAndPath()
    {
        Launch();
        Data.saveLastScore(7);
        Do("click share");
        string path = data + "/Screenshot.png";
        byte[] png = File.ReadAllBytes(path);
        // Checks the PNG signature, then reads the width and height as big-endian ints at bytes 16
        // and 20, inside the IHDR chunk. They match the stub's 1080 by 1920 screen.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
        Assert.Equal(1080, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
        Assert.Equal(1920, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
        // The share line holds the text with the last score and the store link for the package,
        // then " | " and the screenshot path.
        Assert.Contains(Player.Lines, l => l.StartsWith("[share] I have got 7 scores") && l.EndsWith("details?id=com.example.bottleflip | " + path));
        Assert.Equal(1, Count("[umeng] event share"));
    }

    [Fact]
    public void RateOpensTheStorePageOfThePackage()
    {
        // Set before Launch so the store link is built from this package name.
        Application.bundleIdentifier = "com.example.other";
        Launch();
        Do("click rate");
        Assert.Equal(1, Count("[url] https://play.google.com/store/apps/details?id=com.example.other"));
        Assert.Equal(1, Count("[sound] button"));
    }

    [Fact]
    public void AdsStartOnceAndReloadAfterACloseOrAFailedLoad()
    {
        Launch();
        Do("click start", "wait 0.1");
        Assert.Equal(1, Count(AdsInit));
        Ads.showInterstitial();
        Assert.Equal(1, Count("[admob] interstitial shown"));
        Assert.Equal(1, Count("[umeng] event showInterstitial"));
        // Two loads have happened by now: one after init and a reload after the shown ad. A
        // failed-load event then triggers a third.
        Assert.Equal(2, Count("[admob] interstitial loaded"));
        Admob.Instance().interstitialEventHandler(AdmobEvent.onAdFailedToLoad, "");
        Assert.Equal(3, Count("[admob] interstitial loaded"));

        // Clears the log, switches to LinuxPlayer and resets showedAds. After that, showing an ad
        // prints nothing, and starting prints an init line with an empty banner id.
        Player.Reset();
        Application.platform = RuntimePlatform.LinuxPlayer;
        SetStatic(typeof(Ads), "showedAds", false);
        Ads.showInterstitial();
        Assert.Empty(Player.Lines);
        Ads.start();
        Assert.Equal(1, Count("[admob] init banner  interstitial YOUR_ADMOB_INTERSTITIAL_ID"));
    }

    [Fact]
    public void AnalyticsStartOnHomeAndReportPauseResumeAndQuitAcrossScenes()
    {
        Launch("Scene00");
        // 3.1 s lets the splash hand over to home, where analytics start once and send event 1.
        Player.Run(3.1f);
        Assert.Equal(1, Count("[umeng] start UMENG_ANDROID_APP_KEY GP"));
        Assert.Equal(1, Count("[umeng] event 1"));
        // Pause and resume each report once, and entering the game scene starts level1 once.
        Do("click start", "wait 0.1", "pause", "resume");
        Assert.Equal(1, Count("[umeng] pause"));
        Assert.Equal(1, Count("[umeng] resume"));
        Assert.Equal(1, Count("[umeng] start level level1"));
        Host.Game.Quit();
        Assert.Equal(1, Count("[umeng] kill process"));
    }

    [Fact]
    public void EveryFifthLogoClickShowsTheHiddenInfo()
    {
        Launch();
        string info = "chanel:GP\numengid:UMENG_ANDROID_APP_KEY\nads:ca-app-pub-0000000000000000/0000000000  ca-app-pub-0000000000000000/1111111111\n";
        // Two rounds show that the counter keeps going. Clicks 5 and 10 show the info, while
        // clicks 1 to 4 and 6 to 9 leave the cleared text empty.
        for (int round = 0; round < 2; round++)
        {
            Find("msg").GetComponent<UnityEngine.UI.Text>().text = "";
            for (int i = 0; i < 4; i++) Do("click logo");
            Assert.Equal("", TextOf("msg"));
            Do("click logo");
            Assert.Equal(info, TextOf("msg"));
        }
    }
}
