// The start: plays the engine's part. It loads the startup objects (Resources/Main.json), runs frames and reads
// commands from standard input, one a line, printing to standard output; the engine log goes to standard error.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class GameStart
    {
        // Loads the scene view "Main": its children become the scene's root objects.
        public static void Boot()
        {
            EngineLoop.Reset();
            DG.Tweening.DOTween.KillAll();
            ForgetSingletons();
            GameObject scene = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Main"));
            while (scene.transform.childCount > 0)
            {
                scene.transform.GetChild(0).SetParent(null, true);
            }
            UnityEngine.Object.Destroy(scene);
            EngineLoop.Frame();
        }

        // A boot after another in the same process starts from new plain singletons (PlayerData, the tables...),
        // as a new process of the game would.
        private static void ForgetSingletons()
        {
            foreach (Type type in typeof(UIManager).Assembly.GetTypes())
            {
                for (Type t = type.BaseType; t != null; t = t.BaseType)
                {
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SingletonBase<>) && !t.ContainsGenericParameters)
                    {
                        t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                    }
                }
            }
        }

        // Runs one command; false when the game has quit.
        public static bool Execute(string line, TextWriter output)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "wait":
                    EngineLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "click":
                    GameObject target = GameObject.Find(arg);
                    if (target == null)
                    {
                        output.WriteLine("no active object " + arg);
                        break;
                    }
                    EventSystem.Click(target);
                    EngineLoop.Frame();
                    break;
                case "key":
                    EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    EngineLoop.Frame();
                    break;
                case "swipe":
                    Swipe(arg);
                    break;
                case "show":
                    output.Write(Show());
                    break;
                case "quit":
                    Application.Quit();
                    return false;
                default:
                    output.WriteLine("unknown command " + words[0]);
                    break;
            }
            return !EngineLoop.QuitRequested;
        }

        // A one-finger swipe from the screen's centre, a quarter of its width or height long.
        private static void Swipe(string direction)
        {
            Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 by;
            switch (direction)
            {
                case "left": by = new Vector2(-Screen.width / 4f, 0); break;
                case "right": by = new Vector2(Screen.width / 4f, 0); break;
                case "up": by = new Vector2(0, Screen.height / 4f); break;
                case "down": by = new Vector2(0, -Screen.height / 4f); break;
                default: throw new ArgumentException("swipe left|right|up|down");
            }
            Vector2 to = new Vector2(from.x + by.x, from.y + by.y);
            EngineLoop.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
            EngineLoop.Frame();
            EngineLoop.SetTouches(new Touch { position = to, phase = TouchPhase.Moved });
            EngineLoop.Frame();
            EngineLoop.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
            EngineLoop.Frame();
        }

        // The screen: the open panel, the text of every active Text and the fill of every active gauge (ImageFillAmount)
        // under the canvases, and the runner in a run: its position, lane, state, stun and the scene of its road.
        public static string Show()
        {
            StringBuilder screen = new StringBuilder();
            screen.AppendLine("panel: " + UIManager.Instance.CurrentPanelType);
            foreach (Transform canvas in UIManager.Instance.canvasList)
            {
                foreach (Text text in canvas.GetComponentsInChildren<Text>())
                {
                    screen.AppendLine(Path(text.transform) + ": " + text.text);
                }
                foreach (ImageFillAmount gauge in canvas.GetComponentsInChildren<ImageFillAmount>())
                {
                    screen.AppendLine(Path(gauge.transform) + ": fill " + gauge.image.fillAmount.ToString("0.00"));
                }
            }
            if (SingletonBase<GameData>.Instance.IsRunning)
            {
                GameObject runner = PlayerController.Instance.gameObject;
                screen.AppendLine("runner: position " + runner.transform.position
                    + " lane " + runner.GetComponent<PlayerLaneController>().curLaneType
                    + " state " + runner.GetComponent<PlayerMoveController>().playerState
                    + (PlayerController.Instance.isDizz ? " stunned" : "") + " scene " + FogController.Instance.curFogSceneType);
            }
            return screen.ToString();
        }

        public static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }
    }

    public static class Program
    {
        public static int Main()
        {
            GameStart.Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!GameStart.Execute(line, Console.Out))
                    {
                        return 0;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            Application.Quit();
            return 0;
        }
    }
}
