using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the host's scenes as the start command does, each test with its own data folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string data = Directory.CreateTempSubdirectory("bottleflip").FullName;
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PROMOTION_URL", "file:///" + data + "/no-server.json");
        Application.bundleIdentifier = "com.example.bottleflip";
        Application.persistentDataPath = Application.dataPath = data;
    }

    /// <summary>A new launch: the engine and the scripts' static state start as in a new process; saved data stays.</summary>
    protected void Launch(string scene = "Scene01")
    {
        RuntimeHelpers.RunClassConstructor(typeof(PromotionHttp).TypeHandle);
        Player.Reset();
        SetStatic(typeof(Ads), "showedAds", false);
        SetStatic(typeof(Controller), "firstShowAds", false);
        SetStatic(typeof(Controller), "failCount", 0);
        SetStatic(typeof(PlaneSlide), "slideCount", -1);
        SetStatic(typeof(PromotionHttp), "infos", null);
        SetStatic(typeof(PromotionHttp), "url", Environment.GetEnvironmentVariable("PROMOTION_URL"));
        GameController.bottleTouch = true;
        GameController.gameMode = Data.getGameMode();
        GameObject promotion = new GameObject("PromotionHttp");
        UnityEngine.Object.DontDestroyOnLoad(promotion);
        PromotionHttp.instance = promotion.AddComponent<PromotionHttp>();
        EventService.Instance.ClearAll();
        Game.Launch(scene);
        Player.Frame();
    }

    protected static void SetStatic(Type type, string field, object value) { type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value); }

    /// <summary>Starts the game scene in a mode, as choosing it on the home screen does.</summary>
    protected void Play(GameController.GameMode mode)
    {
        Data.saveGameMode(mode);
        Launch("Scene02");
    }

    protected static void Do(params string[] commands) { foreach (string c in commands) Game.Command(c); }
    protected static GameObject Find(string name) { return Player.Objects.FirstOrDefault(g => g.name == name); }
    protected static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }
    protected static bool Shown(string name) { GameObject g = Find(name); return g != null && g.activeInHierarchy; }
    protected static int Count(string line) { return Player.Lines.Count(l => l == line); }
    protected static Controller Controller { get { return Find("controller").GetComponent<Controller>(); } }
    protected static GameObject Bottle { get { return Find("bottle(Clone)"); } }

    /// <summary>A swipe with a 250 ms hold that Bottle turns into a throw landing at target in about that many fixed steps.</summary>
    protected static void Throw(Vector3 target, int steps = 60, float xScale = 1)
    {
        Rigidbody2D body = Bottle.GetComponent<Rigidbody2D>();
        Vector3 from = Bottle.transform.position;
        float dt = Player.Step, g = -9.81f * body.gravityScale, t = steps * dt;
        Vector2 speed = new Vector2((target.x - from.x) / t, (target.y - from.y - g * dt * dt * steps * (steps + 1) / 2) / t);
        Vector2 swipe = speed * (body.mass / dt * (250 + 260) * 0.1f * Screen.height / (2 * Camera.main.orthographicSize));
        Game.Swipe(200, 600, 200 + swipe.x * 2 * xScale, 600 + swipe.y, 250);
    }

    /// <summary>Throws onto the middle of plane_right, the bottle upright on its top, and waits for the result.</summary>
    protected static void Land()
    {
        Transform plane = Find("plane_right").transform;
        string score = TextOf("score");
        Throw(plane.position + new Vector3(0, 0.2f + Bottle.GetComponent<Renderer>().bounds.extents.y + 0.05f));
        for (int i = 0; i < 150 && TextOf("score") == score; i++) Player.Frame();
    }

    /// <summary>Throws high into the gap between the planes, onto the ground; says whether the camera shook before the fail.</summary>
    protected static bool ThrowOnGround()
    {
        int fails = Count("[sound] fail");
        bool shook = false;
        Throw(new Vector3((Find("plane_left").transform.position.x + Find("plane_right").transform.position.x) / 2, -7.6f + 0.75f + 0.05f), 125);
        for (int i = 0; i < 200 && Count("[sound] fail") == fails; i++)
        {
            Player.Frame();
            shook |= Camera.main.transform.position != new Vector3(0, 0, -10);
        }
        return shook;
    }

    public void Dispose() { Directory.Delete(data, true); }
}
