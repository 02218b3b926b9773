// A stand-in for the Unity engine, not Unity: the host's part of one scene, run a frame at a time,
// with plain gravity down to a ground line and trigger boxes; and the static helpers the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float ground;
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static double time;

        internal class Coroutine
        {
            public IEnumerator routine;
            public double due;
        }

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
            time = 0;
            quit = false;
        }

        public static void Step(float frameTime)
        {
            Time.deltaTime = frameTime;
            time += frameTime;
            Input.NextFrame();
            Gravity(frameTime);
            Triggers();
            foreach (var script in Active<MonoBehaviour>().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (var script in Active<MonoBehaviour>())
            {
                Send(script, "Update");
            }
            // A wait that ends within rounding of this frame's time ends in this frame.
            foreach (var coroutine in coroutines.Where(c => c.due <= time + 1e-4).ToList())
            {
                coroutines.Remove(coroutine);
                Resume(coroutine);
            }
            foreach (var script in Active<MonoBehaviour>())
            {
                Send(script, "LateUpdate");
            }
        }

        internal static void Resume(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                coroutine.due = time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
                coroutines.Add(coroutine);
            }
        }

        internal static List<T> Active<T>()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, args.Length == 0 ? null : args);
        }

        /// <summary>
        /// Bodies fall at 9.81 per second squared and stop only at the ground line, passing through
        /// colliders, unlike Unity's Rigidbody2D.
        /// </summary>
        static void Gravity(float frameTime)
        {
            foreach (var body in Active<Rigidbody2D>())
            {
                var position = body.transform.position;
                body.fallSpeed += 9.81f * frameTime;
                position.y -= body.fallSpeed * frameTime;
                if (position.y <= ground)
                {
                    position.y = ground;
                    body.fallSpeed = 0;
                }
                body.transform.position = position;
            }
        }

        /// <summary>
        /// Any two overlapping active Collider2D boxes get OnTriggerEnter2D once per contact, with
        /// no Rigidbody2D or isTrigger needed as Unity requires, and no Stay or Exit messages.
        /// </summary>
        static void Triggers()
        {
            var colliders = Active<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (!Overlap(a.transform.position, a.size, b.transform.position, b.size))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, "OnTriggerEnter2D", b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, "OnTriggerEnter2D", a));
                    }
                }
            }
            touching = now;
        }

        internal static bool Overlap(Vector3 a, Vector3 aSize, Vector3 b, Vector3 bSize)
        {
            return Math.Abs(a.x - b.x) * 2 < aSize.x + bSize.x && Math.Abs(a.y - b.y) * 2 < aSize.y + bSize.y;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Writable here and set by Engine.Step each frame, whereas Unity's deltaTime is read-only.
        /// </summary>
        public static float deltaTime;
    }

    public static class Application
    {
        /// <summary>
        /// Only sets Engine.quit, which ends Game.Main's loop; Unity would close the player.
        /// </summary>
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>
    /// Only five keys, where Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode
    {
        F,
        P,
        LeftBracket,
        RightBracket,
        LeftShift
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool clicked;
        static bool mouseDown;

        // Set for the next frame, and down in that frame only.
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void Click(Vector3 position)
        {
            mousePosition = position;
            clicked = true;
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
            mouseDown = clicked;
            clicked = false;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }
    }
}
