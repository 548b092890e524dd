// Stand-in for the 3D game engine that runs the scripts in src/ (namespace UnityEngine, its 4.x API).
// The engine is a host program and is not rebuilt: this holds only the members that src/ calls, each
// doing the work the scripts rely on, and the frame loop that runs them (Engine). The host side
// (example/ and the tests) also uses new GameObject(name), AddComponent, Engine and Input.Tap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Copies the name, tag and each component with its field values, at that place and turn.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, whereas Unity's Instantiate appends "(Clone)".
            // MemberwiseClone copies the component fields shallowly, so a reference to a component
            // of the original still points there, where Unity redirects it to the copy.
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.active = original.active;
            copy.components.Clear();
            foreach (Component component in original.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Takes the object out of the scene at the end of the frame in which t seconds of game time
        /// have passed.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0f)
        {
            // This only removes the object from the scene list and sends no OnDestroy, which Unity
            // does send.
            Engine.destroys.Add((obj, Time.time + t));
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public bool active = true;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform { get { return GetComponent<Transform>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Calls the method of that name on each script of the object; one that returns IEnumerator
        /// runs as a coroutine.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            // Here inactive objects get the message too, while Unity sends no messages to inactive
            // objects.
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                received |= script.Call(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name)
        {
            // Inactive objects are found too, unlike Unity, whose Find and FindWithTag return only
            // active objects.
            return Engine.scene.Find(o => o.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.scene.Find(o => o.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public GUITexture guiTexture { get { return gameObject.guiTexture; } }
        public Animation animation { get { return gameObject.GetComponent<Animation>(); } }

        public bool active
        {
            get { return gameObject.active; }
            set { gameObject.active = value; }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine to its first yield now; Engine resumes it on later frames.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Coroutine { owner = this, routine = routine });
        }

        /// <summary>
        /// Calls a method of this script by name, as the engine does for its messages. An error in
        /// it is logged and the frame goes on.
        /// </summary>
        internal bool Call(string methodName, object value)
        {
            // GetMethod finds only public methods, so a private Update or message handler is never
            // called here, while Unity calls private ones as well.
            MethodInfo method = GetType().GetMethod(methodName);
            if (method == null)
                return false;
            try
            {
                object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine)
                    StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
            return true;
        }
    }

    /// <summary>
    /// The host's part: the scene's objects and the frame loop that runs their scripts.
    /// </summary>
    public static class Engine
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float until;
            public int frame;
        }

        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static int frameCount;

        /// <summary>
        /// Empties the scene for the next one to be built.
        /// </summary>
        public static void Clear()
        {
            scene.Clear();
            destroys.Clear();
            coroutines.Clear();
            awoken.Clear();
            started.Clear();
        }

        public static void Frame(float step)
        {
            frameCount++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            // Awake runs here at the next frame, whereas Unity calls it as soon as the component
            // is added to, or instantiated on, an active object.
            foreach (MonoBehaviour script in Scripts())
                if (awoken.Add(script))
                    script.Call("Awake", null);
            foreach (MonoBehaviour script in Scripts())
                if (script.enabled && started.Add(script))
                    script.Call("Start", null);
            foreach (MonoBehaviour script in Scripts())
                if (script.enabled)
                    script.Call("Update", null);
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!scene.Contains(coroutine.owner.gameObject))
                    coroutines.Remove(coroutine);
                else if (frameCount > coroutine.frame && Time.time >= coroutine.until)
                    Resume(coroutine);
            }
            foreach (MonoBehaviour script in Scripts())
                if (script.enabled)
                    script.Call("OnGUI", null);
            foreach ((GameObject obj, float time) due in destroys.Where(d => d.time <= Time.time).ToList())
            {
                scene.Remove(due.obj);
                destroys.Remove(due);
            }
            Input.EndFrame();
        }

        static List<MonoBehaviour> Scripts()
        {
            return scene.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Resume(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
            try
            {
                if (!coroutine.routine.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.until = Time.time + (wait == null ? 0 : wait.seconds);
            coroutine.frame = frameCount;
            coroutines.Add(coroutine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        /// <summary>
        /// A zero vector gives NaN here, whereas Unity's normalized returns the zero vector.
        /// </summary>
        internal Vector3 normalized { get { return this * (1 / Distance(this, new Vector3())); } }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt(Dot(a - b, a - b));
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta || distance == 0)
                return target;
            return current + (target - current) * (maxDistanceDelta / distance);
        }
    }

    /// <summary>
    /// A turn, kept as the three directions it turns the x, y and z axes to.
    /// </summary>
    public struct Quaternion
    {
        internal Vector3 right;
        internal Vector3 up;
        internal Vector3 forward;

        public static Quaternion identity
        {
            get { return new Quaternion { right = new Vector3(1, 0, 0), up = Vector3.up, forward = new Vector3(0, 0, 1) }; }
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 ahead = forward.normalized;
            Vector3 right = Vector3.Cross(Vector3.up, ahead).normalized;
            return new Quaternion { right = right, up = Vector3.Cross(ahead, right), forward = ahead };
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct Plane
    {
        Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        /// <summary>
        /// True when the ray meets the plane in front of its origin, enter being how far along.
        /// </summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            enter = 0;
            if (Math.Abs(along) < 1e-6f)
                return false;
            enter = (-Vector3.Dot(ray.origin, normal) - distance) / along;
            return enter > 0;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * generator.Next(0x1000001) / 0x1000000;
        }
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<string> buttonsHeld = new HashSet<string>();
        static bool mouseDown;

        public static int touchCount { get { return touches.Length; } }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetButton(string buttonName)
        {
            return buttonsHeld.Contains(buttonName);
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// Host side: in the next frame mouse button 0 goes down at pixel (x, y) and a touch begins.
        /// </summary>
        public static void Tap(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            mouseDown = true;
            touches = new[] { new Touch { phase = TouchPhase.Began } };
        }

        internal static void EndFrame()
        {
            mouseDown = false;
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 480 by 800 pixels here, where Unity reports the real screen size.
        /// </summary>
        public static int width = 480;
        public static int height = 800;
    }

    public class GUITexture : Behaviour
    {
        public Color color;

        /// <summary>
        /// Whether the pixel lies in the rectangle centred on transform.position whose size is
        /// transform.localScale, both in fractions of the screen.
        /// </summary>
        public bool HitTest(Vector3 screenPosition)
        {
            return Math.Abs(screenPosition.x / Screen.width - transform.position.x) <= transform.localScale.x / 2
                && Math.Abs(screenPosition.y / Screen.height - transform.position.y) <= transform.localScale.y / 2;
        }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public static class GUI
    {
        /// <summary>
        /// True in the frame of a tap inside the rectangle, in GUI coordinates (origin top-left).
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            // Nothing is drawn and text is ignored; Unity's GUI.Button also draws the button.
            float x = Input.mousePosition.x;
            float y = Screen.height - Input.mousePosition.y;
            return Input.GetMouseButtonDown(0) && x >= position.x && x < position.x + position.width
                && y >= position.y && y < position.y + position.height;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject found = Engine.scene.Find(o => o.active && o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
                return found == null ? null : found.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// The ray from the camera through that pixel, with a 60 degree vertical field of view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // The vertical field of view is fixed at 60 degrees and the ray starts at the camera's
            // position, whereas Unity uses the camera's fieldOfView and starts the ray on the near
            // clip plane.
            float perPixel = (float)Math.Tan(Math.PI / 6) / (Screen.height / 2f);
            Quaternion turn = transform.rotation;
            Vector3 direction = turn.forward + turn.right * ((position.x - Screen.width / 2f) * perPixel)
                + turn.up * ((position.y - Screen.height / 2f) * perPixel);
            return new Ray(transform.position, direction);
        }
    }

    public class AudioSource : Behaviour
    {
        public int plays;

        public void Play()
        {
            // Only counts the calls; no sound plays, unlike Unity.
            plays++;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        public string playing;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void Play(string animation)
        {
            playing = animation;
        }

        public void CrossFade(string animation)
        {
            playing = animation;
        }

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name gets a new state with speed 1, while Unity's indexer returns
                // null for a clip the Animation does not have.
                if (!states.ContainsKey(name))
                    states[name] = new AnimationState();
                return states[name];
            }
        }
    }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Rigidbody rigidbody;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the run, while Unity saves them to persistent storage.
        /// </summary>
        public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public static class Application
    {
        public static string levelAsked;

        public static void LoadLevel(string name)
        {
            // Only records the name; no scene is loaded, unlike Unity's LoadLevel.
            levelAsked = name;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// No physics runs here: the start hands collisions to the fighter itself.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Prints to standard error, so the start's state lines stay on standard output.
        /// </summary>
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
