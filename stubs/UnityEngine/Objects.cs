// Stand-in for the Unity engine (a host that can't be had here): the scene objects and components
// that the game's scripts use, in their plainest working form. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Clones a game object with its components, children and own materials, at a world position.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = source.Clone(null);
            copy.name = source.name + "(Clone)";
            // The rotation argument is not used: a Transform here has only a position, while Unity
            // gives the clone that rotation.
            copy.transform.position = position;
            if (original is GameObject) return copy;
            return copy.GetComponent(original.GetType());
        }

        /// <summary>Takes a game object (with its children) out of the scene, or a component off its object.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) {
                // Removal here happens at once, while Unity destroys the object at the end of the
                // current frame.
                Engine.scene.Remove(go);
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            } else if (obj is Component c) c.gameObject.components.Remove(c);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted here, while Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && Engine.scene.Contains(this)) Engine.Call(behaviour, "Awake");
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        /// <summary>Calls the named method on every behaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) {
                MethodInfo method = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (value == null ? 0 : 1));
                if (method == null) continue;
                received = true;
                method.Invoke(behaviour, value == null ? null : new[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform))) {
                // Components are copied field by field and added without Awake. Unity runs Awake
                // on the scripts of an instantiated active object and points references inside the
                // copied hierarchy at the copies.
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    /// <summary>Translation only: position is the parents' positions plus localPosition; localScale is the collider box.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Vector3 position {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// The size is ignored here, while Unity makes a texture of that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
        public Texture2D mainTexture;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// This is a plain field, so writing materials[1] changes the renderer, while Unity's
        /// materials returns a copy of the array. Likewise, material here is the shared element
        /// itself, not the per-renderer copy that Unity gives.
        /// </summary>
        public Material[] materials = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.materials = materials.Select(m => new Material { color = m.color, mainTexture = m.mainTexture }).ToArray();
            return copy;
        }
    }

    public enum FontStyle { Normal, Bold }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
        public FontStyle fontStyle;
    }

    public class Light : Component
    {
        public float intensity = 1;
    }

    public class Collider : Component { }

    /// <summary>A clip is a named target localPosition, reached in one second of game time.</summary>
    public class Animation : Component
    {
        public readonly Dictionary<string, Vector3> clips = new Dictionary<string, Vector3>();
        Vector3 from, to;
        float elapsed = 1;
        public bool isPlaying => elapsed < 1;

        public bool Play(string clip)
        {
            if (!clips.TryGetValue(clip, out to)) return false;
            from = transform.localPosition;
            elapsed = 0;
            return true;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            elapsed = Math.Min(1, elapsed + deltaTime);
            transform.localPosition = from + (to - from) * elapsed;
        }
    }

    /// <summary>
    /// An orthographic view along +x: world z and y make the screen's x (z growing to the left) and y,
    /// centred on the camera; the view's height in world units grows with fieldOfView.
    /// </summary>
    public class Camera : Component
    {
        const float Distance = 25;
        public float fieldOfView = 60;

        public static Camera main => Engine.scene.Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float ViewHeight => 2 * Distance * (float)Math.Tan(fieldOfView * Math.PI / 360);
        float ViewWidth => ViewHeight * Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 eye = transform.position;
            eye.y += (point.y / Screen.height - 0.5f) * ViewHeight;
            eye.z -= (point.x / Screen.width - 0.5f) * ViewWidth;
            return new Ray(eye, new Vector3(1, 0, 0));
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 eye = transform.position;
            return new Vector3(((eye.z - point.z) / ViewWidth + 0.5f) * Screen.width,
                ((point.y - eye.y) / ViewHeight + 0.5f) * Screen.height, point.x - eye.x);
        }
    }

    public class HideInInspector : Attribute { }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Routine { owner = this, body = routine });
            return new Coroutine();
        }

        public static void print(object message) => Debug.Log(message);
    }
}
