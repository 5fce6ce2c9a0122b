// The game's scenes, prefabs and resources, built in code on the engine stand-in, with the fields
// that Unity's editor would set. Art is blank placeholders; sounds are named clips with no samples.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Register fills the resource table and the scene list once at launch. Each scene method then
    /// builds its objects in code and wires the references between them, so what a script would get
    /// from the editor is set right after AddComponent. The plane and bottle are made once and
    /// handed to Scene02 through the static fields below.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Each entry is a colour written as red_green_blue in 0 to 255. Scene02 uses it both as a
        /// ground texture name and, split on '_' and divided by 255, as a Color, so "50_230_67"
        /// becomes about (0.196, 0.902, 0.263). Both uses keep this order, so ground i goes with
        /// colour i.
        /// </summary>
        static readonly string[] grounds = { "50_230_67", "99_55_177", "101_128_232", "236_84_105", "246_181_54" };
        /// <summary>
        /// Each name becomes an empty AudioClip stored under "Musics/" plus the name, for example
        /// "Musics/fly".
        /// </summary>
        static readonly string[] musics = { "start", "button", "fail", "success", "fly", "countdown", "buys", "buyf" };
        /// <summary>
        /// These are set inside the Build callback and read by Scene02, which gives them to the
        /// controller as its plane and bottle prefabs; they are null until that callback has run.
        /// </summary>
        static GameObject plane, bottle;

        public static void Register()
        {
            // The plane, the bottle and the promotion popup are built in this callback. The plane
            // and bottle go to Player.MakeAsset, while the popup is reached only by its resource
            // path.
            Player.Build(() =>
            {
                plane = Make("plane", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(PlaneSlide));
                plane.GetComponent<SpriteRenderer>().sprite = SpriteOf("plane", 270, 40);
                // The collider of 2.7 by 0.4 units is the 270 by 40 pixel sprite at 100 pixels a
                // unit.
                plane.GetComponent<BoxCollider2D>().size = new Vector2(2.7f, 0.4f);
                Player.MakeAsset(plane);

                // Mass and gravity make a flight of about a second from a swipe of moderate length.
                bottle = Make("bottle", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Bottle));
                bottle.GetComponent<Rigidbody2D>().mass = 0.00025f;
                // The star sits under the bottle's transform and is switched off before MakeAsset,
                // so the bottle prefab carries it hidden.
                GameObject star = Make("star", bottle.transform, typeof(SpriteRenderer), typeof(ParticleSystem), typeof(ParticalSystemUnscaledTime));
                star.GetComponent<SpriteRenderer>().sprite = SpriteOf("star", 40, 40);
                star.GetComponent<ParticalSystemUnscaledTime>().autoDestroy = false;
                star.SetActive(false);
                Player.MakeAsset(bottle);

                // Tapping the popup's image calls PromotionCs.open and tapping the child close
                // label calls close; both taps target the same PromotionCs on the root. Reward_txt
                // starts empty under the Reward node.
                GameObject promotion = Ui("ImagePromotion", null, typeof(Image), typeof(PromotionCs));
                PromotionCs cs = promotion.GetComponent<PromotionCs>();
                Tap(promotion, cs, "open");
                GameObject reward = Ui("Reward", promotion.transform);
                Label("Reward_txt", reward.transform, "");
                Tap(Label("close", promotion.transform, "close").gameObject, cs, "close");
                // Stored under the resource path Prefabs/ImagePromotion rather than placed in any
                // scene.
                Resources.Add("Prefabs/ImagePromotion", promotion);
            });
            // This runs outside the callback. Each bottle sprite path gets a blank 60 by 150
            // sprite named after its last segment, so a path such as "Sprites/x" gives a sprite
            // named "x".
            foreach (string path in BottleChange.bottleSprites) Resources.Add(path, SpriteOf(path.Split('/').Last(), 60, 150));
            foreach (string name in musics) Resources.Add("Musics/" + name, new AudioClip { name = name });

            // Names map to builder methods; Program.Main launches Scene00 unless a scene name is
            // given as the first argument.
            SceneManager.Add("Scene00", Scene00);
            SceneManager.Add("Scene01", Scene01);
            SceneManager.Add("Scene02", Scene02);
            SceneManager.Add("demo", Demo);
        }

        /// <summary>
        /// The first scene holds only the welcome and Umeng objects, with no camera or canvas.
        /// </summary>
        static void Scene00()
        {
            Make("welcome", null, typeof(Welcome));
            Make("umeng", null, typeof(UmengManager));
        }

        /// <summary>
        /// The title menu: one SoundManager is shared by the start sound, the GUI controller, the
        /// mode label and both sound toggles. Each label becomes a button that calls a method on
        /// one of them by name.
        /// </summary>
        static void Scene01()
        {
            MainCamera(typeof(CameraSizeControl));
            Transform canvas = Ui("Canvas", null).transform;
            SoundManager sound = Make("sound", null, typeof(SoundManager)).GetComponent<SoundManager>();
            Make("start_sound", null, typeof(StartSound)).GetComponent<StartSound>().sound = sound;
            GuiController gui = Make("gui", null, typeof(GuiController)).GetComponent<GuiController>();
            gui.sound = sound;
            Tap(Label("start", canvas, "START").gameObject, gui, "startGame");
            Tap(Label("share", canvas, "SHARE").gameObject, gui, "share");
            Tap(Label("rate", canvas, "RATE").gameObject, gui, "rate");

            Text modeText = Label("mode", canvas, "");
            ModeChange mode = modeText.gameObject.AddComponent<ModeChange>();
            mode.sound = sound;
            mode.txt = modeText;
            Tap(modeText.gameObject, mode, "changeGameMode");

            // Each toggle is given the other's GameObject, as voiceClosed and voiceOpened, and
            // both labels start active here.
            GameObject on = Label("voice_on", canvas, "SOUND ON").gameObject, off = Label("voice_off", canvas, "SOUND OFF").gameObject;
            VoiceOpened opened = on.AddComponent<VoiceOpened>();
            VoiceClosed closed = off.AddComponent<VoiceClosed>();
            opened.voiceClosed = off;
            opened.sound = closed.sound = sound;
            closed.voiceOpened = on;
            Tap(on, opened, "onClick");
            Tap(off, closed, "onClick");

            UmengStatic umeng = Make("umeng_static", null, typeof(UmengStatic)).GetComponent<UmengStatic>();
            umeng.msg = Label("msg", canvas, "");
            Tap(Label("logo", canvas, "LOGO").gameObject, umeng, "showMsg");
        }

        /// <summary>
        /// The play scene: a single Controller receives the sound, timer, labels, panels, ground,
        /// prefabs and art, and most buttons call its methods by name. The GUI controller shares
        /// the controller's SoundManager.
        /// </summary>
        static void Scene02()
        {
            GameObject camera = MainCamera(typeof(CameraShake), typeof(CameraSizeControl));
            Transform canvas = Ui("Canvas", null).transform;
            Controller c = Make("controller", null).AddComponent<Controller>();
            c.sound = Make("sound", null, typeof(SoundManager)).GetComponent<SoundManager>();
            GuiController gui = Make("gui", null, typeof(GuiController)).GetComponent<GuiController>();
            gui.sound = c.sound;

            Label("score", canvas, "0");
            Label("record", canvas, "0");
            Text time = Label("time", canvas, "");
            // The time label carries the TimeCountDown, and the timer points back at the
            // controller, so both ends of the link are set here.
            c.timer = time.gameObject.AddComponent<TimeCountDown>();
            c.timer.controller = c;
            c.diamond = Label("diamond", canvas, "");
            // The diamond label's clip lasts half a second, plays once, has no event and is not
            // played automatically. It is stored under Constants.AnimationClip.DIAMOND, which is
            // also its clip name.
            Animation deduct = c.diamond.gameObject.AddComponent<Animation>();
            deduct.playAutomatically = false;
            deduct.AddClip(Clip(Constants.AnimationClip.DIAMOND, 0.5f, WrapMode.Once, null), Constants.AnimationClip.DIAMOND);
            c.gameMode = Label("mode", canvas, "");
            Tap(c.gameMode.gameObject, c, "modeChange");
            Tap(Label("bottle_change", canvas, "BOTTLES").gameObject, c, "bottleChange");

            // good and miss start hidden and fire disAble one second after being shown. The two
            // countdowns stay active: one counts from 10 with showGo false and the other from 3
            // with showGo true.
            c.good = Shown("good", canvas);
            c.miss = Shown("miss", canvas);
            c.countDown = Countdown("countDown", canvas, 10, false);
            c.countDownStart = Countdown("countDownStart", canvas, 3, true);

            // Children are added before the panel is switched off at the end, so they are built
            // under an active parent. REPLAY goes to the GUI controller's startGame, while
            // CONTINUE goes to the controller.
            c.resultPanel = Ui("result", canvas);
            c.resultScore = Label("result_score", c.resultPanel.transform, "");
            c.bestScore = Label("best_score", c.resultPanel.transform, "");
            c.continueBtn = Tap(Label("continue", c.resultPanel.transform, "CONTINUE").gameObject, c, "continueInEndless");
            c.replayBtn = Tap(Label("replay", c.resultPanel.transform, "REPLAY").gameObject, gui, "startGame");
            c.resultPanel.SetActive(false);

            // The layout is bottle_panel/scroller/Content/item<i>/Panel/Panel, and the inner Panel
            // holds Image plus select, mask, lock and star. Tapping item i calls onBottleClick(i),
            // with i passed through the button's args.
            c.bottlePanel = Ui("bottle_panel", canvas, typeof(BottleChange));
            Transform content = Ui("Content", Ui("scroller", c.bottlePanel.transform).transform).transform;
            for (int i = 0; i < BottleChange.bottleSprites.Length; i++)
            {
                GameObject item = Tap(Ui("item" + i, content), c, "onBottleClick", i);
                Transform panel = Ui("Panel", Ui("Panel", item.transform).transform).transform;
                // Only item 0 shows the real first bottle sprite, loaded from the resource added
                // in Register. The others show a blank locked<i> sprite, for example locked3 for
                // item 3.
                Ui("Image", panel, typeof(Image)).GetComponent<Image>().sprite = i == 0 ? Resources.Load<Sprite>(BottleChange.bottleSprites[0]) : SpriteOf("locked" + i, 60, 150);
                foreach (string part in new[] { "select", "mask", "lock", "star" })
                    Ui(part, panel, typeof(Image)).GetComponent<Image>().sprite = SpriteOf(part, 60, 60);
                // Item 0 has mask and lock hidden. Find looks only at direct children of the inner
                // Panel, so the names must match exactly.
                if (i == 0) foreach (string part in new[] { "mask", "lock" }) panel.Find(part).gameObject.SetActive(false);
            }
            c.bottlePanel.SetActive(false);

            c.ground = Make("ground", null, typeof(SpriteRenderer), typeof(BoxCollider2D));
            // With the camera at the origin and an orthographic size of 9.6, the view spans y from
            // -9.6 to 9.6, so the ground at -8.6 sits one unit above the bottom edge.
            c.ground.transform.position = new Vector3(0, -8.6f);
            c.move = Make("move", null, typeof(Move));
            c.move.GetComponent<Move>().controller = c;
            c.prefabPlane = plane;
            c.prefabBottle = bottle;
            // Ground textures are 1080 by 200 and named after their colour string. bottleImages
            // are fresh blank textures named like the bottle sprites but separate from them, and
            // bottleScale holds one unit scale per image.
            c.grounds = grounds.Select(g => Blank(g, 1080, 200)).ToArray();
            c.colors = grounds.Select(g => g.Split('_').Select(v => int.Parse(v) / 255f).ToArray()).Select(v => new Color(v[0], v[1], v[2])).ToArray();
            c.bottleImages = BottleChange.bottleSprites.Select(p => Blank(p.Split('/').Last(), 60, 150)).ToArray();
            c.bottleScale = c.bottleImages.Select(t => Vector3.one).ToArray();
        }

        static void Demo()
        {
            Ui("Canvas", null);
            Make("demo", null, typeof(demo));
        }

        /// <summary>
        /// The camera sits at z -10, behind the 2D objects at z 0. Its size of 9.6 gives a view
        /// 19.2 units tall, and its background is the same colour as grounds[2]. The given scripts
        /// are added in order after the Camera component.
        /// </summary>
        static GameObject MainCamera(params Type[] scripts)
        {
            GameObject g = Make("Main Camera", null, typeof(Camera));
            g.transform.position = new Vector3(0, 0, -10);
            Camera camera = g.GetComponent<Camera>();
            camera.orthographicSize = 9.6f;
            camera.backgroundColor = new Color(101 / 255f, 128 / 255f, 232 / 255f);
            foreach (Type t in scripts) g.AddComponent(t);
            return g;
        }

        /// <summary>Shown by the controller; its clip plays when shown and calls disAble at its end.</summary>
        static GameObject Shown(string name, Transform canvas)
        {
            // The label's text is its own name, so good shows "good" and miss shows "miss".
            GameObject g = Label(name, canvas, name).gameObject;
            g.AddComponent<ResultAnimation>();
            PlaysWhenShown(g, Clip(name, 1, WrapMode.Once, "disAble"));
            g.SetActive(false);
            return g;
        }

        /// <summary>A number that a looping one-second clip counts down.</summary>
        static GameObject Countdown(string name, Transform canvas, int from, bool showGo)
        {
            // The starting text is the number as a string, so 10 gives "10"; the countDown event
            // is placed at one second, the end of each loop.
            GameObject g = Label(name, canvas, from + "").gameObject;
            CountdownAnimationm count = g.AddComponent<CountdownAnimationm>();
            count.countdown = from;
            count.showGo = showGo;
            PlaysWhenShown(g, Clip(name, 1, WrapMode.Loop, "countDown"));
            return g;
        }

        /// <summary>
        /// The clip is set as the default clip and also added under its own name, so it can be
        /// played either way.
        /// </summary>
        static void PlaysWhenShown(GameObject g, AnimationClip clip)
        {
            Animation a = g.AddComponent<Animation>();
            a.clip = clip;
            a.AddClip(clip, clip.name);
        }

        /// <summary>
        /// An event, when one is asked for, is placed at the clip's end time. With a null function,
        /// as for the diamond clip, the clip has no events.
        /// </summary>
        static AnimationClip Clip(string name, float length, WrapMode mode, string function)
        {
            AnimationClip clip = new AnimationClip { name = name, length = length, wrapMode = mode };
            if (function != null) clip.AddEvent(new AnimationEvent { time = length, functionName = function });
            return clip;
        }

        /// <summary>
        /// Components are added in the GameObject constructor, before the parent is set. SetParent
        /// with false keeps the zero local position, so a child starts at its parent's origin.
        /// </summary>
        static GameObject Make(string name, Transform parent, params Type[] types)
        {
            GameObject g = new GameObject(name, types);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        /// <summary>
        /// Putting RectTransform first makes the constructor use it as the transform instead of a
        /// plain Transform; it is skipped when the other types are added.
        /// </summary>
        static GameObject Ui(string name, Transform parent, params Type[] types)
        {
            return Make(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        }

        static Text Label(string name, Transform parent, string text)
        {
            Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// With no extra arguments, params gives an empty array, so Press sends the method with no
        /// arguments. The object is returned so calls can be nested, as in Scene02.
        /// </summary>
        static GameObject Tap(GameObject g, MonoBehaviour target, string method, params object[] args)
        {
            Button b = g.AddComponent<Button>();
            b.target = target;
            b.method = method;
            b.args = args;
            return g;
        }

        static Texture2D Blank(string name, int width, int height) { return new Texture2D(width, height) { name = name }; }

        /// <summary>
        /// The pivot (0.5, 0.5) centres the sprite on its object's position.
        /// </summary>
        static Sprite SpriteOf(string name, int width, int height)
        {
            return Sprite.Create(Blank(name, width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        }
    }
}
