// The engine's part: registers the scenes, loads scene 0 and carries out a typed line in a frame and runs one more:
// a button's name clicks it, a slider's name and a number sets it, "esc" presses Escape, "wait S" runs
// S seconds, "move A B" puts A where B is and lets them touch (there are no physics to drive a car).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const float FrameSeconds = 0.1f;

    public static void Start()
    {
        if (Application.levelCount == 0) Scenes.Register();
        Application.LoadLevel(0);
        Engine.Frame(FrameSeconds);
        Engine.Frame(FrameSeconds);
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "wait")
        {
            for (var t = float.Parse(words[1], CultureInfo.InvariantCulture); t > 0.01f; t -= FrameSeconds) Engine.Frame(FrameSeconds);
            return;
        }
        if (words[0] == "esc") Input.Press(KeyCode.Escape);
        Engine.Frame(FrameSeconds, words[0] == "esc" ? null : words[0] == "move" ? () => Move(words[1], words.Last()) : () => Click(words));
        // A second frame lets what the first one loaded or opened run its Start.
        Engine.Frame(FrameSeconds);
    }

    static void Move(string name, string placeName)
    {
        var from = Find(name);
        var to = Find(placeName);
        if (from == null || to == null)
        {
            Console.WriteLine("No active object " + (from == null ? name : placeName));
            return;
        }
        from.transform.position = to.transform.position;
        to.SendMessage("OnCollisionEnter", new Collision());
    }

    static void Click(string[] words)
    {
        var target = Find(words[0]);
        if (words.Length > 1 && target?.GetComponent<Slider>() is Slider slider)
            slider.value = float.Parse(words[1], CultureInfo.InvariantCulture);
        else if (target?.GetComponent<Button>() is Button button && button.interactable)
            button.onClick.Invoke();
        else
            Console.WriteLine("No active button " + words[0] + " that is on");
    }

    /// <summary>An active object by name or "parent/name", else the first whose name starts so.</summary>
    public static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? UnityEngine.Object.FindObjectsOfType<Transform>()
            .Select(t => t.gameObject).FirstOrDefault(o => o.name.StartsWith(name, StringComparison.Ordinal));
    }

    public static string State()
    {
        var texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "").Select(t => t.text);
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.name + (b.interactable ? "" : " (off)"))
            .Concat(UnityEngine.Object.FindObjectsOfType<Slider>().Select(s => s.name + " " + s.value.ToString(CultureInfo.InvariantCulture)));
        return "[" + Application.loadedLevelName + "] " + string.Join(" | ", texts) + "\n  buttons: " + string.Join(", ", buttons);
    }
}
