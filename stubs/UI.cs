// A plain stand-in for Unity's UI and scene loading, only the members that the scripts in src/
// and the host call. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public TextAnchor alignment;
        public int fontSize = 14;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners = () => { };

            public void AddListener(Action call) => listeners += call;

            public void Invoke() => listeners();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes' builders, registered by the host.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            Action build = scenes[pending];
            pending = null;
            GameObject.all.ToList().ForEach(Engine.Remove);
            Physics2D.ignored.Clear();
            Physics2D.touching.Clear();
            build();
        }
    }
}
