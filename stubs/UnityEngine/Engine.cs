// Stands in for the Unity engine, which is not on these machines: its frame loop, clock, gamepads and log, with
// only the members that the project's scripts, the example and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    /// <summary>
    /// Runs the scene's frames in Unity's order.
    /// </summary>
    public static class Engine {
        internal static List<GameObject> objects = new List<GameObject>();
        private static List<Routine> routines = new List<Routine>();
        private static Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        private class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        /// <summary>
        /// Run one frame over the objects made before it: Awake and OnEnable, Start, Update, the coroutines
        /// whose wait has passed, then the bodies move.
        /// </summary>
        public static void Step(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.NextFrame();
            List<GameObject> scene = new List<GameObject>(objects);

            // Awake and OnEnable wait for the next Step here, unlike Unity, which sends them while
            // AddComponent runs.
            foreach (MonoBehaviour behaviour in Behaviours(scene).Where(b => !b.awake)) {
                Send(behaviour, "Awake");
                behaviour.awake = true;
                if (behaviour.enabled && behaviour.gameObject.running) {
                    Send(behaviour, "OnEnable");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours(scene).Where(b => b.awake && b.enabled && !b.started)) {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours(scene).Where(b => b.enabled && b.started)) {
                Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToArray()) {
                GameObject owner = routine.owner.gameObject;
                // A coroutine of an inactive object waits here, unlike Unity, which stops it when
                // the object is deactivated.
                if (owner.destroyed || (owner.activeSelf && Time.time >= routine.resumeAt && !Advance(routine))) {
                    routines.Remove(routine);
                }
            }
            foreach (Rigidbody body in scene.Where(o => o.running).SelectMany(o => o.components.OfType<Rigidbody>())) {
                body.transform.position += body.velocity * deltaTime;
                // Velocity is used up each frame and gravity never applies here, unlike Unity,
                // where a body keeps its velocity.
                body.velocity = new Vector3();
            }
        }

        /// <summary>
        /// Unload the scene: OnDisable for each enabled, awake behaviour, then forget every object and coroutine.
        /// </summary>
        public static void Clear() {
            foreach (GameObject gameObject in objects.ToArray()) {
                Disable(gameObject);
            }
            objects.Clear();
            routines.Clear();
            Time.time = 0f;
            // Let go of every button, in this frame and the one before.
            Input.SetFrame();
            Input.NextFrame();
            Input.NextFrame();
        }

        internal static void Disable(GameObject gameObject) {
            if (gameObject.activeSelf) {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awake && b.enabled)) {
                    Send(behaviour, "OnDisable");
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) {
                routines.Add(routine);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner) {
            routines.RemoveAll(routine => routine.owner == owner);
        }

        /// <summary>
        /// Call the message by name, private too, on the script's class or the nearest base class that declares it.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message) {
            MethodInfo method;
            if (!messages.TryGetValue((behaviour.GetType(), message), out method)) {
                for (System.Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType) {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                }
                messages[(behaviour.GetType(), message)] = method;
            }
            if (method != null) {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours(List<GameObject> scene) {
            foreach (GameObject gameObject in scene) {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray()) {
                    if (gameObject.running) {
                        yield return behaviour;
                    }
                }
            }
        }

        /// <summary>
        /// Run the coroutine to its next yield; false when it has ended.
        /// </summary>
        private static bool Advance(Routine routine) {
            if (!routine.body.MoveNext()) {
                return false;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
            return true;
        }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public static class Debug {
        public static void Log(object message) {
            System.Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The gamepads: what SetFrame names is held from the next frame on.
    /// </summary>
    public static class Input {
        private static string[] next = new string[0];
        private static HashSet<string> held = new HashSet<string>();
        private static HashSet<string> heldBefore = new HashSet<string>();
        private static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// Set what is held from the next frame on: a button's name holds it, Name=value sets an axis.
        /// </summary>
        public static void SetFrame(params string[] entries) {
            next = entries;
        }

        internal static void NextFrame() {
            heldBefore = held;
            held = new HashSet<string>();
            axes = new Dictionary<string, float>();
            foreach (string entry in next) {
                string[] parts = entry.Split('=');
                if (parts.Length == 2) {
                    axes[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
                }
                else {
                    held.Add(entry);
                }
            }
        }

        public static bool GetButton(string buttonName) {
            return held.Contains(buttonName);
        }

        /// <summary>
        /// True on the first frame that the button is held.
        /// </summary>
        public static bool GetButtonDown(string buttonName) {
            return held.Contains(buttonName) && !heldBefore.Contains(buttonName);
        }

        public static float GetAxis(string axisName) {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }
    }
}
