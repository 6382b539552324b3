// Stands in for the Unity engine, which is not on these machines: the objects of the scene, with only the
// members that the project's scripts, the example and the tests call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    /// <summary>
    /// Base of everything a scene holds.
    /// </summary>
    public class Object {

        /// <summary>
        /// Clone the original's GameObject with copies of all its components, at the position and rotation given.
        /// Fields of the copies that point at the original's own components or GameObject point at the clone's.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component {
            GameObject source = original.gameObject;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;

            Dictionary<object, object> copies = new Dictionary<object, object>();
            copies[source] = clone;
            copies[source.transform] = clone.transform;
            foreach (Component component in source.components.Skip(1)) {
                Component copy = component.Copy();
                copies[component] = copy;
                clone.components.Add(copy);
            }

            foreach (Component copy in clone.components.Skip(1)) {
                for (System.Type type = copy.GetType(); type != null; type = type.BaseType) {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object value = field.GetValue(copy);
                        if (value != null && copies.TryGetValue(value, out object replacement)) {
                            field.SetValue(copy, replacement);
                        }
                    }
                }
            }
            return (T)copies[original];
        }

        /// <summary>
        /// Take a GameObject out of the scene: its scripts get OnDisable and stop.
        /// </summary>
        public static void Destroy(Object obj) {
            GameObject gameObject = (GameObject)obj;
            Engine.Disable(gameObject);
            gameObject.destroyed = true;
            Engine.objects.Remove(gameObject);
        }

        /// <summary>
        /// There is one scene here, so nothing is unloaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) {
        }

        /// <summary>
        /// The T components of the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object {
            return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    /// <summary>
    /// A thing in the scene: a Transform and the components added to it.
    /// </summary>
    public class GameObject : Object {
        public string name;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name) {
            this.name = name;
            this.activeSelf = true;
            this.transform = this.AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; }

        /// <summary>
        /// Active and not destroyed: its scripts get their messages.
        /// </summary>
        internal bool running {
            get {
                return this.activeSelf && !this.destroyed;
            }
        }

        public void SetActive(bool value) {
            this.activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            return this.components.OfType<T>().FirstOrDefault();
        }

        internal T GetComponentInChildren<T>() {
            T found = this.GetComponent<T>();
            for (int i = 0; found == null && i < this.transform.children.Count; i++) {
                found = this.transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    /// <summary>
    /// Settings kept as an asset.
    /// </summary>
    public class ScriptableObject : Object {
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : System.Attribute {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
