// The start: loads the first scene and reads commands, one a line, from standard input (see README).
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Game.Launch(args.Length > 0 ? args[0] : "Scene00");
            Console.Write(Game.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim() == "" || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                Game.Command(line);
                Console.Write(Game.Screen());
            }
            Game.Quit();
        }
    }

    /// <summary>What Unity's player does for the game: launch, touches, keys, app pause, quit, and the screen as text.</summary>
    public static class Game
    {
        public static void Launch(string scene)
        {
            Application.platform = RuntimePlatform.Android;
            Scenes.Register();
            Player.Start(scene);
        }

        public static void Command(string line)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
            switch (w[0])
            {
                case "wait": Player.Run(n[0]); break;
                case "swipe": Swipe(n[0], n[1], n[2], n[3], (int)n[4]); break;
                case "click": Click(w[1]); Player.Frame(); break;
                case "back": Input.ReleaseKey(KeyCode.Escape); Player.Frame(); break;
                case "pause": Player.SendAll("OnApplicationPause", true); Player.Frame(); break;
                case "resume": Player.SendAll("OnApplicationPause", false); Player.Frame(); break;
                default: Console.WriteLine("unknown command: " + line.Trim()); break;
            }
        }

        /// <summary>Presses at one screen pixel, holds for that many milliseconds of wall-clock time with the frames going on, releases at the other.</summary>
        public static void Swipe(float x0, float y0, float x1, float y1, int ms)
        {
            Input.Press(x0, y0);
            Player.Frame();
            Stopwatch held = Stopwatch.StartNew();
            for (int i = ms / 20; i > 0; i--) Player.Frame();
            int rest = ms - (int)held.ElapsedMilliseconds;
            if (rest > 0) Thread.Sleep(rest);
            Input.Release(x1, y1);
            Player.Frame();
        }

        public static void Click(string name)
        {
            GameObject g = Player.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() != null);
            if (g == null) Console.WriteLine("no active button " + name);
            else g.GetComponent<Button>().Press();
        }

        public static void Quit() { Player.SendAll("OnApplicationQuit"); }

        /// <summary>The stand-in renderer: the scene, each active object with a sprite, each active text.</summary>
        public static string Screen()
        {
            StringBuilder s = new StringBuilder("== " + SceneManager.GetActiveScene().name + "\n");
            foreach (GameObject g in Player.Objects.Where(o => o.activeInHierarchy))
            {
                SpriteRenderer r = g.GetComponent<SpriteRenderer>();
                Image i = g.GetComponent<Image>();
                Sprite sprite = r != null ? r.sprite : i != null ? i.overrideSprite ?? i.sprite : null;
                if (sprite != null)
                    s.AppendLine(string.Format(CultureInfo.InvariantCulture, "sprite {0} [{1}] at ({2:F2}, {3:F2}) {4:F0}deg", g.name, sprite.name, g.transform.position.x, g.transform.position.y, g.transform.eulerAngles.z));
                Text t = g.GetComponent<Text>();
                if (t != null) s.AppendLine("text " + g.name + ": " + (t.text ?? "").Replace("\n", " | "));
            }
            return s.ToString();
        }
    }

    /// <summary>A UI button: a tap calls a behaviour's method by name with its arguments, as the listeners set in Unity's editor do.</summary>
    public class Button : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;
        public object[] args = new object[0];
        public void Press() { Player.Send(target, method, args); }
    }
}
