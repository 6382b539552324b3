// Stands in for the Unity engine, which is not on these machines: the components that the project's scripts,
// the example and the tests use, with only the members that they call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get {
                return this.gameObject.transform;
            }
        }

        /// <summary>
        /// The first component of the GameObject that is a T, in the order added.
        /// </summary>
        public T GetComponent<T>() {
            return this.gameObject.GetComponent<T>();
        }

        /// <summary>
        /// The first T on the GameObject, else on its children.
        /// </summary>
        public T GetComponentInChildren<T>() {
            return this.gameObject.GetComponentInChildren<T>();
        }

        internal virtual Component Copy() {
            return (Component)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// A component that can be turned on and off.
    /// </summary>
    public class Behaviour : Component {
        private bool isEnabled = true;

        public bool enabled {
            get {
                return this.isEnabled;
            }
            set {
                if (value != this.isEnabled) {
                    this.isEnabled = value;
                    this.EnabledChanged();
                }
            }
        }

        internal virtual void EnabledChanged() {
        }
    }

    /// <summary>
    /// A script: the engine sends it Awake, OnEnable, Start, Update and OnDisable.
    /// </summary>
    public class MonoBehaviour : Behaviour {
        internal bool awake;
        internal bool started;

        /// <summary>
        /// Run the coroutine at once up to its first yield; the engine's frames go on with it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            Engine.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Stop every coroutine that this script started.
        /// </summary>
        public void StopAllCoroutines() {
            Engine.StopCoroutines(this);
        }

        internal override void EnabledChanged() {
            if (this.awake && this.gameObject.running) {
                Engine.Send(this, this.enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal override Component Copy() {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awake = false;
            copy.started = false;
            return copy;
        }
    }

    /// <summary>
    /// Where a GameObject stands and how it is turned.
    /// </summary>
    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// Turn to face the target.
        /// </summary>
        public void LookAt(Transform target) {
            Vector3 direction = target.position - this.position;
            float flat = MathF.Sqrt(direction.x * direction.x + direction.z * direction.z);
            if (flat > 0f || direction.y != 0f) {
                float yaw = MathF.Atan2(direction.x, direction.z) * 180f / MathF.PI;
                float pitch = -MathF.Atan2(direction.y, flat) * 180f / MathF.PI;
                this.rotation = Quaternion.Euler(new Vector3(pitch, yaw, 0f));
            }
        }

        /// <summary>
        /// The child is only listed here, and its position never follows the parent's, unlike
        /// Unity, where children move with their parent.
        /// </summary>
        public void SetParent(Transform parent) {
            parent.children.Add(this);
        }
    }

    /// <summary>
    /// A body that the engine moves by its velocity each frame until the ground stops it.
    /// </summary>
    public class Rigidbody : Component {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public class Camera : Behaviour {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
    }

    /// <summary>
    /// Holds the parameters that pick the animation clips.
    /// </summary>
    public class Animator : Behaviour {
        private Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) {
            this.integers[name] = value;
        }

        public int GetInteger(string name) {
            int value;
            this.integers.TryGetValue(name, out value);
            return value;
        }

        internal override Component Copy() {
            Animator copy = (Animator)base.Copy();
            copy.integers = new Dictionary<string, int>(this.integers);
            return copy;
        }
    }

    /// <summary>
    /// Plays a sound: there is no sound device here, so it prints a line.
    /// </summary>
    public class AudioSource : Behaviour {
        /// <summary>
        /// isPlaying stays true once set in this stub, unlike Unity, where it turns false when the
        /// clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play() {
            this.isPlaying = true;
            Debug.Log("[sound] " + this.gameObject.name + " plays its sound");
        }
    }
}
