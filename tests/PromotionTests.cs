/*
 * Tests the cross-promotion image on the home and demo scenes. The image is fed by a JSON config
 * written into the test's data folder and named through PROMOTION_URL, which Launch copies into
 * PromotionHttp. Serve builds the config with an orignal entry and a backup entry, each with
 * image, store and package fields, and the images default to files in stubs/promotion. The checks
 * cover which entry shows, the click and close events and URLs, the image cache in the data
 * folder, and a config that cannot be read.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PromotionTests : GameTest
{
    string config;
    /// <summary>
    /// The stubs/promotion folder, found four levels above the folder holding the test binaries.
    /// </summary>
    static readonly string standIn = Path.GetFullPath(Path.Combine(System.AppContext.BaseDirectory, "../../../../stubs/promotion"));

    /// <summary>A config on this machine whose images are the promotion server stand-in's files.</summary>
    void Serve(string images = null)
    {
        images ??= "file://" + standIn;
        // Both entries share this shape. A click opens gpurl, and when androidpackagename equals
        // the app's bundle identifier, the backup entry is shown instead.
        string Entry(string name) => "{\"imageurls\":\"" + images + "/" + name + "_s.png\",\"imageurlh\":\"" + images + "/" + name + "_h.png\","
            + "\"gpurl\":\"https://store.example/" + name + "\",\"iosurl\":\"\",\"androidpackagename\":\"com.example." + name + "\",\"iosid\":\"\"}";
        File.WriteAllText(data + "/crossads.json", "{\"orignal\":" + Entry("orignal") + ",\"backup\":" + Entry("backup") + "}");
        config = "file://" + data + "/crossads.json";
        System.Environment.SetEnvironmentVariable("PROMOTION_URL", config);
    }

    [Fact]
    public void HomeShowsThePromotionWhichOpensClosesAndIsCached()
    {
        Serve();
        Launch();
        Player.Run(0.1f);
        GameObject shown = Find("ImagePromotion(Clone)");
        Assert.True(shown.activeInHierarchy);
        Assert.Equal("Canvas", shown.transform.parent.name);
        Assert.Equal("orignal_s", shown.GetComponent<Image>().sprite.name);
        Assert.False(Shown("Reward"));
        // Showing the image leaves exactly one PNG in the data folder, which is the cached copy.
        string cached = Directory.GetFiles(data, "*.png").Single();
        string clicked = null;
        EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>().Subscribe(url => clicked = url);
        Do("click ImagePromotion(Clone)");
        Assert.Equal("https://store.example/orignal", clicked);
        Assert.Equal(1, Count("[url] https://store.example/orignal"));
        Assert.False(shown.activeSelf);

        SceneManager.LoadScene("Scene01");
        Player.Run(0.1f);
        // After reloading home, the config has still been fetched only once, and the image now
        // comes from the cached file.
        Assert.Equal(1, Count("[www] GET " + config));
        Assert.Equal(1, Count("[www] GET file:///" + cached));
        bool closed = false;
        EventService.Instance.GetEvent<Messages.PROMOTION_CLOSE>().Subscribe(() => closed = true);
        Do("click close");
        Assert.True(closed);
        Assert.False(Shown("ImagePromotion(Clone)"));
    }

    [Fact]
    public void ANewLaunchFindsTheImageAnEarlierLaunchCached()
    {
        Serve("https://promo.example");
        // Placed under the name the cache is expected to use for this image URL, so no request to
        // promo.example is made.
        File.Copy(standIn + "/orignal_s.png", data + "/303789748.png");
        Launch();
        Player.Run(0.1f);
        Assert.Equal(1, Count("[www] GET file:///" + data + "/303789748.png"));
        Assert.DoesNotContain(Player.Lines, l => l.Contains("promo.example"));
        Assert.True(Find("ImagePromotion(Clone)").activeInHierarchy);
    }

    [Fact]
    public void ThisAppBeingThePromotedOneShowsTheBackup()
    {
        Serve();
        Application.bundleIdentifier = "com.example.orignal";
        Launch();
        Player.Run(0.1f);
        Assert.Equal("backup_s", Find("ImagePromotion(Clone)").GetComponent<Image>().sprite.name);
        Do("click ImagePromotion(Clone)");
        Assert.Equal(1, Count("[url] https://store.example/backup"));
    }

    [Fact]
    public void AServerThatDoesNotAnswerIsLoggedAndNothingShows()
    {
        // Without Serve, PROMOTION_URL still names the constructor's missing no-server.json, so
        // the request fails once and no promotion appears.
        Launch();
        Player.Run(0.1f);
        Assert.Single(Player.Lines, l => l.StartsWith("[log] http error:"));
        Assert.Null(Find("ImagePromotion(Clone)"));
    }

    [Fact]
    public void DemoShowsTheRewardTextAndLogsCloseAndClick()
    {
        Serve();
        Launch("demo");
        Player.Run(0.1f);
        // Unlike home, the demo scene shows the reward text, and its close and click handlers only
        // log.
        Assert.True(Shown("Reward"));
        Assert.Equal("download award 200 diamonds", TextOf("Reward_txt"));
        Do("click close");
        Assert.Equal(1, Count("[log] onPromotionClose"));
        SceneManager.LoadScene("demo");
        Player.Run(0.1f);
        Do("click ImagePromotion(Clone)");
        Assert.Equal(1, Count("[log] onPromotionClick"));
    }
}
