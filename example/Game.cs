// The engine's part of starting the game: it registers the scenes (built in code in MapScene.cs, LevelScene.cs
// and Scenes.cs) and the Des resource, loads the map, and runs the frame loop one typed command at a time.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game on the engine stand-in and turns typed commands into messages, keys, touches and frames.
/// </summary>
public static class Game
{
    /// <summary>
    /// Sets the data folder, registers the scenes and the <c>Des</c> resource, loads <c>MenuMap</c> and runs one
    /// second of frames. It does not reset the engine.
    /// </summary>
    public static void Boot(string dataFolder)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Directory.CreateDirectory(dataFolder);
        Application.persistentDataPath = dataFolder;
        Engine.RegisterScene("MenuMap", MapScene.Build);
        Engine.RegisterScene("LoadingScene", Scenes.BuildLoading);
        foreach (string level in new[] { "Level1", "Level2", "Level3" })
        {
            Engine.RegisterScene(level, LevelScene.Build);
        }
        Engine.RegisterResource("Des", Scenes.BuildDesPrefab());
        SceneManager.LoadScene("MenuMap");
        Engine.Run(1f);
    }

    /// <summary>
    /// Runs one typed command (<c>&lt;object&gt; &lt;method&gt; [argument]</c>, <c>wait</c>, <c>key</c>,
    /// <c>swipe</c>, <c>show</c>) and returns the text to print, empty for most.
    /// </summary>
    public static string Command(string line)
    {
        string[] words = (line ?? string.Empty).Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        float number = 0f;
        bool numbered = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        float seconds = 0f;
        switch (words[0])
        {
            case "show":
                return Show();
            case "wait" when numbered:
                Engine.Run(number);
                return string.Empty;
            case "swipe" when numbered:
                Engine.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(number, 0f) });
                Engine.Frame();
                Engine.SetTouches();
                return string.Empty;
            case "key" when words.Length > 1 && Enum.TryParse(words[1], true, out KeyCode key)
                && (words.Length < 3 || float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)):
                Engine.SetKey(key, true);
                if (seconds > 0f)
                {
                    Engine.Run(seconds);
                }
                else
                {
                    Engine.Frame();
                }
                Engine.SetKey(key, false);
                return string.Empty;
            case "wait":
            case "swipe":
            case "key":
                return "usage: wait <seconds> | swipe <dx> | key <KeyCode> [seconds]\n";
        }
        GameObject target = Engine.FindByName(words[0]);
        if (target == null)
        {
            return "no object named " + words[0] + "\n";
        }
        if (words.Length < 2)
        {
            return "usage: <object> <method> [argument]\n";
        }
        target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
        Engine.Frame();
        return string.Empty;
    }

    // The screen as text: every shown, enabled, non-empty Text as "path: text", one a line.
    static string Show()
    {
        return string.Concat(Engine.SceneObjects()
            .Select(go => (go, text: go.GetComponent<Text>()))
            .Where(p => p.text != null && p.text.enabled && !string.IsNullOrEmpty(p.text.text) && Shown(p.go.transform))
            .Select(p => PathOf(p.go.transform) + ": " + p.text.text.Replace("\n", " ") + "\n"));
    }

    // Active up to the root and not faded out by a transparent canvas group.
    static bool Shown(Transform t)
    {
        CanvasGroup group = t == null ? null : t.GetComponent<CanvasGroup>();
        return t == null || (t.gameObject.activeSelf && (group == null || group.alpha > 0f) && Shown(t.parent));
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
