/*
 * Checks timing mode, free mode and the bottle shop through the game scene. In timing mode it
 * covers the start countdown, the clock, the closing countdown and the result panel. In free mode
 * it covers scoring on the ground, and in the shop it covers pausing, buying and selecting, with
 * the bought and selected bottle kept into a later launch. Frames advance through Player.Run and
 * Player.Frame, and results are read from UI texts, visibility, saved data and log lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ModeTests : GameTest
{
    [Fact]
    public void TimedPlayCountsDownMissesAndEndsWithTheResultPanel()
    {
        Play(GameController.GameMode.TIME_LIMIT);
        Assert.Equal("3", TextOf("countDownStart"));
        Assert.Equal("01:30:00", TextOf("time"));
        // A swipe during the start countdown produces no actionDown log, so input is ignored until
        // the countdown ends.
        Do("swipe 200 600 700 1200 50");
        Assert.Equal(0, Count("[log] actionDown"));
        // The countdown steps once a second through 3, 2, 1 and go, then hides, and only then does
        // the clock leave 01:30:00.
        Player.Run(0.9f);
        Assert.Equal("2", TextOf("countDownStart"));
        Player.Run(1);
        Assert.Equal("1", TextOf("countDownStart"));
        Player.Run(1);
        Assert.Equal("go", TextOf("countDownStart"));
        Player.Run(1);
        Assert.False(Shown("countDownStart"));
        Assert.StartsWith("01:29:", TextOf("time"));

        ThrowOnGround();
        Assert.True(Shown("miss"));
        Assert.Equal("0", TextOf("score"));
        // In timing mode a miss only shows the miss label for about a second, with no
        // interstitial.
        Player.Run(1.1f);
        Assert.False(Shown("miss"));
        Assert.Equal(0, Count("[admob] interstitial shown"));

        // Runs up to 5000 frames until the closing countdown appears.
        for (int i = 0; i < 5000 && !Shown("countDown"); i++) Player.Frame();
        string left = TextOf("time");
        // The clock reads minutes:seconds:hundredths, so seconds plus hundredths / 100 is the time
        // left. For example, 00:09:95 gives 9 + 0.95 = 9.95, inside 9.9 to 10.
        Assert.InRange(int.Parse(left[3..5]) + int.Parse(left[6..]) / 100f, 9.9f, 10);
        Assert.Equal("10", TextOf("countDown"));
        Assert.Equal(1, Count("[sound] countdown"));
        // The closing countdown ticks once a second from 10, and 9.1 s more runs the clock to
        // zero.
        Player.Run(1);
        Assert.Equal("9", TextOf("countDown"));
        Player.Run(9.1f);
        Assert.Equal("00:00:00", TextOf("time"));
        Assert.True(Shown("result"));
        Assert.Equal("SCORE:0", TextOf("result_score"));
        Assert.Equal("BEST:0", TextOf("best_score"));
        // With continue hidden, replay's horizontal anchors both sit at 0.5.
        Assert.False(Shown("continue"));
        RectTransform replay = Find("replay").GetComponent<RectTransform>();
        Assert.Equal(0.5f, replay.anchorMin.x);
        Assert.Equal(0.5f, replay.anchorMax.x);
        // The interstitial comes with the result panel, and the Timer object is gone once time is
        // up.
        Assert.Equal(1, Count("[admob] interstitial shown"));
        Assert.Null(Find("Timer"));

        // Within 0.02 s, replay hides the panel and resets the clock to 01:30:00.
        Do("click replay", "wait 0.02");
        Assert.False(Shown("result"));
        Assert.Equal("01:30:00", TextOf("time"));
    }

    [Fact]
    public void FreeStyleScoresUprightOnTheGroundAndFailsOnASide()
    {
        Play(GameController.GameMode.FREE_STYLE);
        Assert.Null(Find("plane_left"));
        Assert.False(Shown("time"));
        Player.Run(0.2f);
        Vector3 spot = Bottle.transform.position;
        // After 0.2 s the bottle rests on the ground at -7.6 + 0.75, which is the height
        // ThrowOnGround aims at minus its 0.05 margin.
        Assert.Equal(-7.6f + 0.75f, spot.y, 3);
        // A 51-step throw back onto its own spot lands upright, giving score 1 and rotation 0.
        Throw(spot, 51);
        Player.Run(1.5f);
        Assert.Equal("1", TextOf("score"));
        Assert.Equal(0f, Bottle.transform.eulerAngles.z);
        // A 13-step throw in place ends on a side. This gives the fail sound and a level2 fail
        // event, sets the score back to 0 and keeps the record at 1.
        Throw(Bottle.transform.position, 13);
        Player.Run(1.5f);
        Assert.Equal(1, Count("[sound] fail"));
        Assert.Equal(1, Count("[umeng] fail level level2"));
        Assert.Equal("0", TextOf("score"));
        Assert.Equal("1", TextOf("record"));
    }

    [Fact]
    public void BottleShopPausesSellsSelectsAndCloses()
    {
        Data.saveDiamond(250);
        Play(GameController.GameMode.TIME_LIMIT);
        // Four seconds clears the 3, 2, 1, go countdown, so the clock is running when the shop
        // opens.
        Player.Run(4);
        Do("click bottle_change");
        // Opening the shop pauses the game: time scale 0, bottle input off and the paused sound.
        // The clock then stays frozen for 2 s.
        Assert.Equal(0, Time.timeScale);
        Assert.False(GameController.bottleTouch);
        Assert.Equal(1, Count("[sound] paused"));
        Assert.True(Shown("bottle_panel"));
        Transform items = Find("Content").transform;
        // Item 0 starts as the selected, unlocked water bottle, and item 3 starts locked.
        Assert.True(items.Find("item0/Panel/Panel/select").gameObject.activeSelf);
        Assert.Equal("water_bottle", items.Find("item0/Panel/Panel/Image").GetComponent<Image>().sprite.name);
        Assert.False(items.Find("item0/Panel/Panel/lock").gameObject.activeSelf || items.Find("item0/Panel/Panel/mask").gameObject.activeSelf);
        Assert.True(items.Find("item3/Panel/Panel/lock").gameObject.activeSelf);
        string clock = TextOf("time");
        Player.Run(2);
        Assert.Equal(clock, TextOf("time"));

        // Buying item 3 costs 200 here (250 down to 50). It adds 3 to the unlocked list after 0
        // and swaps in the redwine sprite.
        Do("click item3");
        Assert.Equal("50", TextOf("diamond"));
        Assert.Equal(50, Data.getDiamond());
        Assert.Equal(new[] { 0, 3 }, Data.getUnlockedBottle());
        Assert.Equal(1, Count("[sound] buys"));
        Assert.False(items.Find("item3/Panel/Panel/lock").gameObject.activeSelf);
        Assert.False(items.Find("item3/Panel/Panel/mask").gameObject.activeSelf);
        Assert.True(items.Find("item3/Panel/Panel/star").gameObject.activeSelf);
        Assert.Equal("redwine", items.Find("item3/Panel/Panel/Image").GetComponent<UnityEngine.UI.Image>().overrideSprite.name);
        Player.Run(0.3f);
        // The deductDiamond animation moves on while the shop is still open; 0.3 s later its
        // normalized time lies between 0.3 and 0.9.
        Assert.InRange(Find("diamond").GetComponent<Animation>()["deductDiamond"].normalizedTime, 0.3f, 0.9f);
        // Item 5 cannot be bought with 50 left, so buyf plays and the count stays at 50.
        Do("click item5");
        Assert.Equal(1, Count("[sound] buyf"));
        Assert.Equal("50", TextOf("diamond"));

        // Clicking an owned item selects it: the item is saved as current and put on the bottle,
        // the shop closes and play resumes.
        Do("click item3");
        Assert.Equal(3, Data.getCurBottle());
        Assert.Equal("redwine", Bottle.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(Shown("bottle_panel"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameController.bottleTouch);
        Player.Run(1);
        Assert.NotEqual(clock, TextOf("time"));

        // A new launch in endless mode still shows item 3 as owned and selected.
        Play(GameController.GameMode.ENDLESS);
        Do("click bottle_change");
        items = Find("Content").transform;
        Assert.True(items.Find("item3/Panel/Panel/select").gameObject.activeSelf);
        Assert.False(items.Find("item0/Panel/Panel/select").gameObject.activeSelf);
        Assert.False(items.Find("item3/Panel/Panel/mask").gameObject.activeSelf);
        // Back closes the shop and unpauses the game; clicking the already selected item3 also
        // closes it without a pause left behind.
        Do("back");
        Assert.False(Shown("bottle_panel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Count("[sound] unpaused"));
        Do("click bottle_change", "click item3");
        Assert.False(Shown("bottle_panel"));
        Assert.Equal(1, Time.timeScale);
    }
}
