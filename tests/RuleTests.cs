/*
 * Checks game rules through the test host. It covers per-mode score storage, diamonds, bottle
 * unlocks and promotions in Data, how the event bus subscribes and publishes, Timer progress and
 * pausing, limits on swipe-to-throw force, camera screenshots, and effects that keep running while
 * the game is paused. Most facts start with Launch or Play, advance time with Player.Run, and then
 * inspect PlayerPrefs, components or found objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void DataKeepsScoresPerModeDiamondsUnlocksAndPromotions()
    {
        Launch();
        Assert.Equal(100, Data.getDiamond());
        foreach (GameController.GameMode mode in new[] { GameController.GameMode.ENDLESS, GameController.GameMode.TIME_LIMIT, GameController.GameMode.FREE_STYLE })
        {
            GameController.gameMode = mode;
            Assert.Equal(0, Data.getBestScore());
            // Each mode saves its own best score, (int)mode + 5. The following save of 1 is lower,
            // so the best score stays unchanged.
            Data.saveBestScore((int)mode + 5);
            Data.saveBestScore(1);
            Data.saveLastScore((int)mode + 1);
        }
        GameController.gameMode = GameController.GameMode.TIME_LIMIT;
        // A best score of 6 and a last score of 2 place TIME_LIMIT at value 1 (1 + 5 and 1 + 1).
        Assert.Equal(6, Data.getBestScore());
        Assert.Equal(2, Data.getLastScore());
        // The raw keys show how each mode is stored: TIME_LIMIT uses the key with no suffix,
        // FREE_STYLE (value 2, best 7) uses "_free", and ENDLESS (value 0, last 1) uses
        // "_endless".
        Assert.Equal(6, PlayerPrefs.GetInt("best_score", 0));
        Assert.Equal(7, PlayerPrefs.GetInt("best_score_free", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("last_score_endless", 0));
        PlayerPrefs.SetInt("game_mode", 9);
        // A stored mode number outside the enum falls back to ENDLESS.
        Assert.Equal(GameController.GameMode.ENDLESS, Data.getGameMode());

        Assert.Equal(new[] { 0 }, Data.getUnlockedBottle());
        Data.unlockBottle(3);
        Data.unlockBottle(6);
        // Bottle 0 is unlocked from the start, and later unlocks are appended in call order.
        Assert.Equal(new[] { 0, 3, 6 }, Data.getUnlockedBottle());

        // A null address counts as already promoted.
        Assert.True(Data.isPromotioned(null));
        Assert.False(Data.isPromotioned("https://store.example/a"));
        Data.savePromotion("https://store.example/a");
        Data.savePromotion("https://store.example/b");
        Assert.True(Data.isPromotioned("https://store.example/a"));
        Assert.True(Data.isPromotioned("https://store.example/b"));
        Assert.False(Data.isPromotioned("https://store.example/c"));
        PlayerPrefs.SetString("promotioned", "2012825984");
        // Writing the stored promotion value directly still leaves the first address reported as
        // promoted.
        Assert.True(Data.isPromotioned("https://store.example/a"));
    }

    [Fact]
    public void EventsSubscribeOnceUnsubscribeAndClear()
    {
        EventService.Instance.ClearAll();
        Messages.PROMOTION_CLICK click = EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>();
        // GetEvent returns one shared instance per message type until ClearAll is called.
        Assert.Same(click, EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>());
        List<string> got = new List<string>();
        int plain = 0;
        System.Action<string> handler = url => got.Add(url);
        System.Action count = () => plain++;
        click.Subscribe(handler);
        click.Subscribe(handler);
        click.Subscribe(count);
        // Subscribing the same handler twice still delivers each publish once. Typed and
        // parameterless subscribers are kept apart: Publish("a") reaches only handler, and
        // Publish() reaches only count.
        click.Publish("a");
        click.Publish();
        Assert.Equal(new[] { "a" }, got);
        Assert.Equal(1, plain);
        click.Unsubscribe(handler);
        click.Publish("b");
        Assert.Single(got);

        click.Subscribe(handler);
        ((EventBase)click).Clear();
        click.Publish();
        click.Publish("c");
        Assert.Equal(1, plain);
        Assert.Equal(new[] { "a", "c" }, got);
        click.Subscribe(count);
        // Called on the typed event, Clear drops both kinds, so neither of the next two publishes
        // is seen.
        click.Clear();
        click.Publish();
        click.Publish("d");
        Assert.Equal(1, plain);
        Assert.Equal(2, got.Count);

        System.Action<string> typedOnce = null;
        typedOnce = url => click.Unsubscribe(typedOnce);
        click.Subscribe(typedOnce);
        click.Subscribe(handler);
        // A handler that unsubscribes itself during a publish does not stop handler, added after
        // it, from receiving "e". By "f" only handler remains.
        click.Publish("e");
        click.Publish("f");
        Assert.Equal(new[] { "a", "c", "e", "f" }, got);

        Messages.PROMOTION_CLOSE close = EventService.Instance.GetEvent<Messages.PROMOTION_CLOSE>();
        System.Action once = null;
        once = () => close.Unsubscribe(once);
        close.Subscribe(once);
        close.Subscribe(count);
        // Parameterless subscribers can remove themselves the same way: once fires a single time,
        // and count fires on both publishes, taking plain from 1 to 3.
        close.Publish();
        close.Publish();
        Assert.Equal(3, plain);
        // ClearAll silences existing instances and makes GetEvent create new ones.
        EventService.Instance.ClearAll();
        close.Publish();
        Assert.Equal(3, plain);
        Assert.NotSame(close, EventService.Instance.GetEvent<Messages.PROMOTION_CLOSE>());
    }

    [Fact]
    public void TimerReportsProgressSkipsPausedTimeCompletesOnceAndRemovesItself()
    {
        Launch("Scene00");
        List<float> progress = new List<float>();
        int done = 0;
        Timer timer = Timer.createTimer("Timer");
        // With these flags the timer reports progress, stops while pauseTimer is in effect, keeps
        // running through GameController.Pause, and destroys its object when it completes.
        timer.startTiming(1, () => done++, p => progress.Add(p), true, false, true);
        Player.Run(0.5f);
        Assert.Equal(0.5f, progress.Last(), 3);
        timer.pauseTimer();
        Player.Run(1);
        Assert.Equal(0.5f, progress.Last(), 3);
        timer.connitueTimer();
        GameController.Pause();
        // The 0.5 s run before the pause plus 0.6 s here passes the 1-second duration. Completion
        // fires once, and the last progress value is exactly 1.
        Player.Run(0.6f);
        Assert.Equal(1, done);
        Assert.Equal(1f, progress.Last());
        Assert.Null(Find("Timer"));

        Timer scaled = Timer.createTimer("Scaled");
        // With the other flags the timer follows game time and repeats. Nothing completes during
        // the paused second; then 1.02 s covers two 0.5-second periods, taking done from 1 to 3,
        // and the object remains.
        scaled.startTiming(0.5f, () => done++, p => { }, false, true, false);
        Player.Run(1);
        Assert.Equal(1, done);
        GameController.UnPause();
        Player.Run(1.02f);
        Assert.Equal(3, done);
        Assert.NotNull(Find("Scaled"));
    }

    /// <summary>The bottle's vertical speed one fixed step after a vertical swipe of that many pixels.</summary>
    float ThrowSpeed(int pixels, int holdMs)
    {
        Play(GameController.GameMode.ENDLESS);
        Player.Run(0.2f);
        Host.Game.Swipe(500, 500, 500, 500 + pixels, holdMs);
        Player.Frame();
        // Adding one step of gravity back leaves only the speed the swipe itself gave.
        return Bottle.GetComponent<Rigidbody2D>().velocity.y + 9.81f * Player.Step;
    }

    [Fact]
    public void SwipesTooShortAreIgnoredShortOnesScaledUpStrongOnesCappedAndSlowOnesWeaker()
    {
        // perForce converts a force value into the speed it gives in one fixed step, so the bounds
        // below read as forces.
        float perForce = Player.Step / 0.00025f;
        // A 40-pixel swipe is ignored: no fly sound plays and the bottle stays still.
        ThrowSpeed(40, 0);
        Assert.Equal(0, Count("[sound] fly"));
        Assert.Equal(Vector2.zero, Bottle.GetComponent<Rigidbody2D>().velocity);
        // A 100-pixel swipe still yields at least 2/36 ≈ 0.056 of force, so short swipes are
        // scaled up.
        Assert.InRange(ThrowSpeed(100, 0), 2 / 36f * perForce, 2 / 26f * perForce);
        Assert.Equal(0.175f * perForce, ThrowSpeed(1000, 0), 2);
        // Holding for 600 ms over the same 1000 pixels gives between 10/130 ≈ 0.077 and 10/86 ≈
        // 0.116, below the 0.175 cap.
        Assert.InRange(ThrowSpeed(1000, 600), 10 / 130f * perForce, 10 / 86f * perForce);
    }

    [Fact]
    public void CameraCaptureWritesTheRenderedCameraToTheWritableDataPath()
    {
        Play(GameController.GameMode.ENDLESS);
        // The install path is moved under data, yet the screenshot must appear directly in data.
        Application.dataPath = data + "/install";
        Camera camera = Camera.main;
        Texture2D shot = ScreenCapture.CaptureCamera(camera, new Rect(0, 0, 200, 100));
        // Capturing must leave both the camera's target texture and the active render texture at
        // null.
        Assert.Null(camera.targetTexture);
        Assert.Null(RenderTexture.active);
        StbImageSharp.ImageResult png = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(data + "/Screenshot.png"), StbImageSharp.ColorComponents.RedGreenBlue);
        Assert.Equal((200, 100), (png.Width, png.Height));
        Assert.Equal(new byte[] { 99, 55, 177 }, png.Data[..3]);
        Assert.Equal(200, shot.width);
    }

    [Fact]
    public void EffectsRunOnRealTimeWhilePausedAndTheCameraWidensOnNarrowScreens()
    {
        Play(GameController.GameMode.ENDLESS);
        Assert.Equal(9.6f, Camera.main.orthographicSize);
        GameController.Pause();
        bool done = false;
        Animation diamond = Find("diamond").GetComponent<Animation>();
        // Passing true plays the clip on real time, so it advances while the game is paused and
        // calls back within 0.6 s.
        Controller.StartCoroutine(diamond.Play("deductDiamond", true, () => done = true));
        Player.Run(0.2f);
        Assert.InRange(diamond["deductDiamond"].normalizedTime, 0.3f, 0.5f);
        Player.Run(0.4f);
        Assert.True(done);

        GameObject star = Bottle.transform.GetChild(0).gameObject;
        star.SetActive(true);
        Player.Run(1);
        Assert.InRange(star.GetComponent<ParticleSystem>().time, 0.9f, 1);
        GameController.UnPause();
        // ParticalSystemUnscaledTime removes its object after the effect ends: it is still there
        // after 0.4 s and gone by 0.6 s, while the bottle's star remains.
        GameObject effect = new GameObject("effect", typeof(ParticleSystem), typeof(ParticalSystemUnscaledTime));
        Player.Run(0.4f);
        Assert.NotNull(Find("effect"));
        Player.Run(0.2f);
        Assert.Null(Find("effect"));
        Assert.NotNull(Find("star"));

        // On a screen 2340 pixels tall the new scene's camera widens: 10.8 / (2160 / 2340) = 11.7,
        // above the default of 9.6.
        Screen.height = 2340;
        SceneManager.LoadScene("Scene01");
        Player.Run(0.04f);
        Assert.Equal(10.8f / (2 * 1080f / 2340), Camera.main.orthographicSize, 3);
    }
}
