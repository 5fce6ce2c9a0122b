/*
 * Drives endless mode through whole throws and through direct calls on the scene's controller.
 * Each test checks the score, record, diamonds, saved best score and the log lines the host prints
 * for analytics, ads and sounds. Each test starts from Play, which saves the mode and loads the
 * game scene as a new launch with its own data folder, so the log line counts begin at zero. Land
 * and ThrowOnGround run frames until the score changes or a fail sound appears, so the checks
 * after them see the settled result.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EndlessTests : GameTest
{
    [Fact]
    public void LandingUprightScoresScrollsAndNarrowPlanesSwing()
    {
        Play(GameController.GameMode.ENDLESS);
        // Kept so that, after the scroll, the test can show the new left plane has taken the right
        // plane's old height.
        Vector3 right = Find("plane_right").transform.position;
        Land();
        Assert.Equal("1", TextOf("score"));
        Assert.Equal("1", TextOf("record"));
        // Each landing adds one diamond. A fresh folder reads 101 here, while the continue test
        // sees 97 after spending three.
        Assert.Equal("101", TextOf("diamond"));
        Assert.Equal(101, Data.getDiamond());
        Assert.Equal(1, Count("[umeng] finish level level1"));
        Assert.True(Shown("good"));
        GameObject star = Bottle.transform.GetChild(0).gameObject;
        Assert.True(star.activeSelf);
        // The star under the bottle is gone 0.52 s after landing, and the good banner is gone by
        // 2.02 s.
        Player.Run(0.52f);
        Assert.False(star.activeSelf);
        Player.Run(1.5f);
        Assert.False(Shown("good"));
        Assert.Equal(right.y, Find("plane_left").transform.position.y, 3);
        // The new right plane is narrower: after the first landing its x scale is 1 - 0.007 / 0.25
        // = 0.972.
        Assert.Equal(1 - 0.007f / 0.25f, Find("plane_right").transform.localScale.x, 3);

        for (int score = 2; score <= 5; score++)
        {
            Land();
            Assert.Equal(score + "", TextOf("score"));
            // Waits two seconds between throws, as the first landing did with 0.52 + 1.5 s.
            Player.Run(2);
        }
        float x = Find("plane_right").transform.position.x;
        Player.Run(0.5f);
        // By score 5, plane_right moves on its own: its x changes within half a second with no
        // throw.
        Assert.NotEqual(x, Find("plane_right").transform.position.x, 2);
        Assert.Equal(5, Data.getBestScore());
    }

    [Fact]
    public void AMissResetsTheBottleWithoutAScoreAndReloadsWithOne()
    {
        Play(GameController.GameMode.ENDLESS);
        Vector3 spot = Bottle.transform.position;
        Transform camera = Camera.main.transform;
        // ThrowOnGround returns true only if the camera left (0, 0, -10) before the fail sound, so
        // this asserts that the miss shook it.
        Assert.True(ThrowOnGround());
        Assert.Equal(1, Count("[umeng] fail level level1"));
        Assert.Equal(1, Count("[admob] interstitial shown"));
        Player.Run(0.5f);
        // Half a second later the bottle is back on its spawn spot, and the shake has stopped and
        // been switched off.
        Assert.Equal(spot, Bottle.transform.position);
        Assert.Equal(new Vector3(0, 0, -10), camera.position);
        Assert.False(Camera.main.GetComponent<CameraShake>().enabled);

        Land();
        Assert.Equal("1", TextOf("score"));
        Player.Run(2);
        // A miss after scoring differs from the first miss. The shown score drops to 0 and a
        // second start-level event shows the level began again, while the record keeps 1.
        ThrowOnGround();
        Player.Frame();
        Assert.Equal("0", TextOf("score"));
        Assert.Equal("1", TextOf("record"));
        Assert.Equal(2, Count("[umeng] start level level1"));
        // There is still only one interstitial, because the second miss falls between the first
        // and the sixth.
        Assert.Equal(1, Count("[admob] interstitial shown"));
    }

    [Fact]
    public void InterstitialOnTheFirstMissSinceLaunchAndEveryFifthAfter()
    {
        Play(GameController.GameMode.ENDLESS);
        for (int miss = 1; miss <= 11; miss++)
        {
            // Calls the result handler directly, with no throw, so only the miss counter and the
            // ad rule are exercised. Clearing Lines makes each Count cover a single miss.
            Controller.onSingleResult(false);
            Assert.Equal(miss == 1 || miss == 6 || miss == 11 ? 1 : 0, Count("[admob] interstitial shown"));
            Player.Lines.Clear();
        }
        // Launch resets the static failCount and firstShowAds, so a new launch counts misses from
        // one again.
        Play(GameController.GameMode.ENDLESS);
        Controller.onSingleResult(false);
        Assert.Equal(1, Count("[admob] interstitial shown"));
    }

    [Fact]
    public void ContinueBuysAnotherTryForThreeDiamonds()
    {
        Play(GameController.GameMode.ENDLESS);
        Player.Run(0.5f);
        Vector3 spot = Bottle.transform.position;
        // Moving the bottle off its spot lets the next checks show that continueInEndless put it
        // back.
        Bottle.transform.position = Vector3.zero;
        Controller.continueInEndless();
        Assert.Equal("97", TextOf("diamond"));
        Assert.Equal(97, Data.getDiamond());
        Assert.Equal(spot, Bottle.transform.position);
        Assert.Equal(1, Count("[umeng] event continueBtn"));
        // With 2 diamonds, fewer than the 3 a continue costs, continuing leaves the count
        // unchanged and plays buyf once.
        Data.saveDiamond(2);
        Play(GameController.GameMode.ENDLESS);
        Controller.continueInEndless();
        Assert.Equal("2", TextOf("diamond"));
        Assert.Equal(1, Count("[sound] buyf"));
    }

    [Fact]
    public void ModeInTheGameCyclesSavesAndReloadsThatLayout()
    {
        Play(GameController.GameMode.ENDLESS);
        // Every step of the loop reads the colour and ground arrays from this first controller.
        Controller controller = Controller;
        Assert.Equal(controller.colors[1], Camera.main.backgroundColor);
        string[] expected = { "TIMING MODE", "FREE MODE", "ENDLESS MODE" };
        // The indices into colors and grounds expected after each click: timing 3, free 4, endless
        // 1.
        int[] index = { 3, 4, 1 };
        for (int i = 0; i < 3; i++)
        {
            Do("click mode");
            Assert.Equal(expected[i], TextOf("mode"));
            Assert.Equal(GameController.gameMode, Data.getGameMode());
            Assert.Equal(controller.colors[index[i]], Camera.main.backgroundColor);
            Assert.Equal(controller.grounds[index[i]].name, Find("ground").GetComponent<SpriteRenderer>().sprite.name);
            // The clock shows only in timing mode, and free mode is the only one without
            // plane_left.
            Assert.Equal(i == 0, Shown("time"));
            Assert.Equal(i != 1, Find("plane_left") != null);
        }
        Assert.Equal(1, Count("[umeng] event gameMode free"));
    }
}
