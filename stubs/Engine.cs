// A plain stand-in for the Unity engine: the frame loop, time, input, camera, rendering, animation
// and sound, only the members that the scripts in src/ and the host call. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The engine's player loop, run by the host one frame at a time.</summary>
    public static class Engine
    {
        public static void Frame()
        {
            List<MonoBehaviour> starting;
            while ((starting = Object.Active<MonoBehaviour>().Where(m => !m.started).ToList()).Count > 0)
                foreach (MonoBehaviour m in starting.Where(m => m.gameObject.activeInHierarchy))
                {
                    m.started = true;
                    m.Call("Start");
                }

            // FixedUpdate and the physics step run exactly once per frame here, or not at all
            // while timeScale is zero, unlike Unity, which runs them as often as the elapsed time
            // calls for.
            if (Time.timeScale > 0)
            {
                Run("FixedUpdate");
                Physics2D.Step();
            }
            Run("Update");

            foreach (GameObject g in GameObject.all.Where(Doomed).ToList())
                Remove(g);
            SceneManager.LoadPending();
            Time.frameCount++;
            // Each frame counts as a fixed 0.02 seconds of scaled time, unlike Unity, which
            // advances Time.time by the real frame time.
            Time.time += 0.02f * Time.timeScale;
            Input.pressed.Clear();
        }

        static void Run(string method)
        {
            // Only started and activeInHierarchy are tested, so a disabled behaviour still gets
            // its calls, unlike in Unity.
            foreach (MonoBehaviour m in Object.Active<MonoBehaviour>().ToList())
                if (m.started && m.gameObject.activeInHierarchy)
                    m.Call(method);
        }

        static bool Doomed(GameObject g) => g.doomed || g.transform.parent != null && Doomed(g.transform.parent.gameObject);

        internal static void Remove(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.transform.parent = null;
            GameObject.all.Remove(g);
        }
    }

    public static class Time
    {
        public static float time;
        public static int frameCount;
        public static float timeScale = 1;
    }

    /// <summary>Set by the host: axes, the buttons pressed this frame and the mouse in pixels.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> pressed = new HashSet<string>();

        /// <summary>
        /// An unknown axis gives 0 in this stub, unlike Unity, which throws.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 540;
    }

    public static class Application
    {
        public static bool quit;

        public static void Quit() => quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Object.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        /// <summary>Maps the screen's pixels onto the view; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public class Renderer : Component
    {
        public Vector2 size;

        public Bounds bounds => new Bounds { center = transform.position, size = size };

        /// <summary>Whether its bounds meet the main camera's view.</summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (cam == null || !gameObject.activeInHierarchy)
                    return false;
                Vector3 c = cam.transform.position;
                Bounds b = bounds;
                return Mathf.Abs(b.center.x - c.x) < cam.orthographicSize * cam.aspect + b.size.x / 2
                    && Mathf.Abs(b.center.y - c.y) < cam.orthographicSize + b.size.y / 2;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    /// <summary>Each trigger moves at once to the state that its transition names.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, string> transitions = new Dictionary<string, string>();
        string state = "";

        public void SetTrigger(string name)
        {
            if (transitions.TryGetValue(name, out string next))
                state = next;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => name == state;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true for good once Play is called, unlike Unity, where it turns false
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    /// <summary>Nothing is drawn, so its alpha changes nothing.</summary>
    public class CanvasRenderer : Component
    {
        public void SetAlpha(float alpha)
        {
        }
    }

    public enum TextAnchor
    {
        MiddleLeft
    }
}
