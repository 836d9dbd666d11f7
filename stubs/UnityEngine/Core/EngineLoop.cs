// Stand-in for the engine's player loop and UnityEngine.Time (engine): the host (or a test) runs frames of a fixed
// 1/30 s step; each frame: Start, Update, due Invokes, coroutines, AfterUpdate, LateUpdate, end-of-frame
// coroutines, then the objects destroyed during the frame go.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        // Raised once a frame before the scripts' Update calls (physics steps here).
        public static event Action BeforeUpdate;

        // Raised once a frame after all Update calls and before LateUpdate (tweens step here).
        public static event Action AfterUpdate;

        // Errors and exceptions logged so far (Debug.LogError, Debug.LogException, exceptions from scripts).
        public static int ErrorCount { get; internal set; }

        // Set by Application.Quit; the host's loop stops on it.
        public static bool QuitRequested { get; internal set; }

        public static void Frame()
        {
            Time.frameCount++;
            Time.now += Time.deltaTime;
            Input.NextFrame();
            Raise(BeforeUpdate);
            MonoBehaviour.all.RemoveAll(mb => mb.destroyed);
            foreach (MonoBehaviour mb in MonoBehaviour.all.ToArray())
            {
                if (mb.on && !mb.started)
                {
                    mb.started = true;
                    if (mb.Call("Start") is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            Send("Update");
            Invocation.RunDue();
            Coroutine.RunDue(false);
            Raise(AfterUpdate);
            Send("LateUpdate");
            Coroutine.RunDue(true);
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                Object.DestroyImmediate(o);
            }
        }

        // Frames for that many seconds of frames (30 a second, whatever the time scale); stops on Quit.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.Step);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        // The message to the scripts of running objects.
        internal static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.all.ToArray())
            {
                if (!mb.destroyed && mb.gameObject.Running)
                {
                    mb.Call(message);
                }
            }
        }

        // The input for the next frame: a key pressed for that frame, the touches of that frame, and the
        // mouse's left button (held until set again) and position.
        public static void PressKey(KeyCode key) => Input.nextKeys.Add(key);

        public static void SetTouches(params Touch[] touches) => Input.nextTouches = touches;

        public static void SetMouse(bool down, Vector3 position)
        {
            Input.nextMouse = down;
            Input.nextMousePosition = position;
        }

        // Destroys every object (scripts get OnDisable / OnDestroy), and resets time, input and counters.
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && GameObject.all.Count > 0; pass++)
            {
                foreach (GameObject go in GameObject.all.ToArray())
                {
                    if (go.transform.parent == null)
                    {
                        go.DestroyNow();
                    }
                }
            }
            GameObject.all.Clear();
            ScriptableObject.all.ForEach(so => so.destroyed = true);
            ScriptableObject.all.Clear();
            MonoBehaviour.all.Clear();
            Coroutine.running.Clear();
            Invocation.pending.Clear();
            pendingDestroy.Clear();
            Time.frameCount = 0;
            Time.now = 0;
            Time.timeScale = 1f;
            Input.Clear();
            ErrorCount = 0;
            QuitRequested = false;
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.all.ToArray())
            {
                if (mb.on && mb.started)
                {
                    mb.Call(message);
                }
            }
        }

        private static void Raise(Action handlers)
        {
            try
            {
                handlers?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static class Time
    {
        internal const float Step = 1f / 30f;
        internal static double now;

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime => Step * timeScale;

        public static float smoothDeltaTime => deltaTime;

        public static int frameCount { get; internal set; }
    }
}
