// Stand-in for the engine itself: the frame loop, the life cycle and messages of scripts,
// Instantiate and Destroy, level loading, and the input script and text screen of the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene builders by level index; the host registers level 0.</summary>
        public static readonly List<Action> levels = new List<Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly List<string> controls = new List<string>();
        internal static bool loaded;
        static bool building;
        internal static int frame, pendingLevel = -1;

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due, rate;
        }

        /// <summary>Runs the input script, one command a line; `#` starts a comment.</summary>
        public static void Run(TextReader input)
        {
            LoadPendingLevel();
            for (string line; (line = input.ReadLine()) != null;)
            {
                string[] words = line.Split('#')[0].Trim().Split(' ', 2);
                string rest = words.Length > 1 ? words[1].Trim() : "";
                int space = rest.LastIndexOf(' ');
                switch (words[0])
                {
                    case "": break;
                    case "mouse": Input.mouse = new Vector3(Number(rest.Substring(0, space)), Number(rest.Substring(space + 1)), 0); break;
                    case "hold": Input.held.Add(rest); break;
                    case "release": Input.held.Remove(rest); break;
                    case "axis": Input.axes[rest.Substring(0, space)] = Number(rest.Substring(space + 1)); break;
                    case "click": GUI.click = rest; break;
                    case "field": string[] field = rest.Split(' ', 2); GUI.fields[int.Parse(field[0])] = field.Length > 1 ? field[1] : ""; break;
                    case "wait": for (int n = rest == "" ? 1 : int.Parse(rest); n > 0; n--) Frame(); break;
                    case "show": Show(); break;
                    default: Console.Error.WriteLine("unknown command: " + line); break;
                }
            }
        }

        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        static void Frame()
        {
            frame++;
            Input.NextFrame();
            for (bool any = true; any;)
            {
                any = false;
                foreach (var behaviour in Components<MonoBehaviour>().Where(b => b.enabled && !b.started))
                {
                    behaviour.started = any = true;
                    Call(behaviour, "Start");
                }
            }
            // Exactly one FixedUpdate and one physics step run in every frame here, whereas Unity
            // runs FixedUpdate zero or more times per frame to keep a fixed time step.
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            foreach (var timer in timers.Where(t => Time.time + 0.0001f >= t.due).ToList())
            {
                if (!timer.owner) timers.Remove(timer);
                else if (timer.routine != null) Resume(timer);
                else if (timers.Contains(timer))
                {
                    timer.due += timer.rate;
                    Call(timer.owner, timer.method);
                }
            }
            Each("LateUpdate");
            var cameras = Components<Camera>().Where(c => c.enabled).ToList();
            foreach (var renderer in Components<Renderer>().Where(r => r.enabled))
            {
                bool seen = cameras.Any(c => c.Sees(renderer.transform.position));
                // Only OnBecameInvisible is sent here; Unity also sends OnBecameVisible when a
                // renderer comes into view, which this loop never does.
                if (renderer.seen && !seen) Send(renderer.gameObject, "OnBecameInvisible", null, false);
                renderer.seen = seen;
            }
            controls.Clear();
            GUI.fieldCount = 0;
            Each("OnGUI");
            GUI.click = null;
            GUI.fields.Clear();
            foreach (var gameObject in doomed.ToList()) Kill(gameObject);
            doomed.Clear();
            LoadPendingLevel();
        }

        /// <summary>Clears the scene and runs the level's builder; Awake follows once every field is set.</summary>
        static void LoadPendingLevel()
        {
            if (pendingLevel < 0) return;
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (var gameObject in objects.ToList()) Kill(gameObject);
            timers.Clear();
            Physics.Clear();
            loaded = building = true;
            levels[level]();
            building = false;
            // Unlike Unity, which calls Awake within AddComponent, behaviours made by the builder
            // get Awake only here, once the builder has set all their fields.
            foreach (var behaviour in Components<MonoBehaviour>()) Call(behaviour, "Awake");
        }

        /// <summary>The components of that kind in the scene, as they stand now.</summary>
        internal static List<T> Components<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        static void Each(string method)
        {
            foreach (var behaviour in Components<MonoBehaviour>())
                if (behaviour.enabled && behaviour.started && !behaviour.destroyed) Call(behaviour, method);
        }

        static void Kill(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
            gameObject.transform.children.ForEach(child => Kill(child.gameObject));
        }

        /// <summary>Clones the whole object with its children and components into the scene and returns the clone of what was passed.</summary>
        internal static Object Instantiate(Object original)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var clones = new Dictionary<Object, Object>();
            Clone(root, null, clones).name = root.name + "(Clone)";
            if (!building)
                foreach (var behaviour in clones.Values.OfType<MonoBehaviour>()) Call(behaviour, "Awake");
            return clones[original];
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> clones)
        {
            var gameObject = (GameObject)original.Copy();
            clones[original] = gameObject;
            gameObject.components = original.components.Select(component =>
            {
                var clone = (Component)component.Copy();
                clone.gameObject = gameObject;
                clone.Cloned();
                return (Component)(clones[component] = clone);
            }).ToList();
            gameObject.transform.Adopt(parent);
            objects.Add(gameObject);
            foreach (var child in original.transform.children) Clone(child.gameObject, gameObject.transform, clones);
            return gameObject;
        }

        /// <summary>Runs a coroutine on to its next wait.</summary>
        internal static void Resume(Timer timer)
        {
            timers.Remove(timer);
            if (!timer.routine.MoveNext()) return;
            timer.due = Time.time + (timer.routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
            timers.Add(timer);
        }

        static void Call(MonoBehaviour behaviour, string method) => Send(behaviour.gameObject, method, null, false, behaviour);

        /// <summary>Calls the method on the object's behaviours, enabled or not, whatever its access; one argument reaches a method with none or one.</summary>
        internal static void Send(GameObject gameObject, string method, object value, bool requireReceiver, MonoBehaviour only = null)
        {
            bool received = false;
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => only == null || b == only).ToList())
            {
                var target = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (target == null) continue;
                received = true;
                var parameters = target.GetParameters();
                object argument = parameters.Length == 1 && value is IConvertible && parameters[0].ParameterType.IsPrimitive
                    ? Convert.ChangeType(value, parameters[0].ParameterType) : value;
                try
                {
                    target.Invoke(behaviour, parameters.Length == 0 ? null : new[] { argument });
                }
                catch (TargetInvocationException e)
                {
                    Console.Error.WriteLine(e.InnerException);
                }
            }
            if (!received && requireReceiver) Console.Error.WriteLine($"SendMessage {method} has no receiver!");
        }

        internal static void Draw(string control) => controls.Add(control);

        /// <summary>A line for each scene object, then one for each GUI control drawn in the last frame.</summary>
        static void Show()
        {
            foreach (var gameObject in objects)
            {
                var line = $"{gameObject.name} {gameObject.transform.position} rot {Mathf.Text((float)Math.Round(gameObject.transform.eulerAngles.y, 1) % 360)}";
                var renderer = gameObject.renderer;
                if (renderer != null && renderer.enabled && renderer.sharedMaterial != null)
                    line += $" material {renderer.sharedMaterial.name} color {renderer.sharedMaterial.color}";
                var audio = gameObject.GetComponent<AudioSource>();
                if (audio != null) line += " volume " + Mathf.Text(audio.volume);
                var text = gameObject.GetComponent<GUIText>();
                if (text != null) line += $" text \"{text.text}\"";
                Console.WriteLine(line);
            }
            controls.ForEach(Console.WriteLine);
        }
    }
}
