// The host: does the Unity engine's part for the scripts in src/. It registers the two scenes,
// loads MenuScene, then takes one command a line from standard input and runs the frames.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Start();
        string line;
        while (!Application.quit && (line = System.Console.ReadLine()) != null)
            Run(line);
    }

    public static void Start()
    {
        SceneManager.scenes["MenuScene"] = Scenes.MenuScene;
        SceneManager.scenes["MainScene"] = Scenes.MainScene;
        SceneManager.LoadScene("MenuScene");
        // The first frame loads the scene, the second starts its scripts.
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>click NAME, axis NAME VALUE, mouse X Y, press NAME, frames N, show.</summary>
    public static void Run(string line)
    {
        string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "click":
                Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == w[1] && b.enabled)?.onClick.Invoke();
                break;
            case "axis":
                Input.axes[w[1]] = Number(w[2]);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]));
                break;
            case "press":
                Input.pressed.Add(w[1]);
                break;
            case "frames":
                for (int i = int.Parse(w[1]); i > 0 && !Application.quit; i--)
                    Engine.Frame();
                break;
            case "show":
                foreach (Transform t in Object.FindObjectsOfType<Transform>())
                {
                    string text = t.GetComponent<Text>()?.text ?? t.GetComponent<TextMesh>()?.text;
                    System.Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}) {3}",
                        t.name, t.position.x, t.position.y, text?.Replace("\n", "\\n")));
                }
                break;
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
