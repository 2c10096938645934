// Stands in for the Unity player: opens the first scene with one object holding GameStart, then
// follows commands from standard input, one a line, and saves PlayerPrefs at the end of input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "commands: wait S, click NAME, press NAME X Y, move X Y, release, show";

    public static void Main() => Run(Console.In, Console.Out);

    public static void Run(TextReader input, TextWriter output)
    {
        StandIn.Restart();
        new GameObject("GameStart").AddComponent<GameStart>();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                string why = Follow(words, output);
                if (why != null) output.WriteLine(line.Trim() + ": " + why);
            }
        }
        PlayerPrefs.Save();
    }

    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static string Follow(string[] w, TextWriter output)
    {
        float x = 0, y = 0;
        GameObject target = null;
        if ((w[0] == "click" && w.Length == 2) || (w[0] == "press" && w.Length == 4))
        {
            target = StandIn.Find(w[1]);
            if (target == null) return "no active object " + w[1];
        }
        bool point = w.Length >= 3 && Number(w[w.Length - 2], out x) && Number(w[w.Length - 1], out y);
        switch (w[0])
        {
            case "wait" when w.Length == 2 && Number(w[1], out float seconds):
                // Each waited second becomes 60 frames of exactly 1/60 s, so 0.5 gives 30 frames
                // and 0.01 rounds to 1. The Unity player instead advances each frame by the real
                // time that frame took.
                for (int i = (int)Math.Round(seconds * 60); i > 0; i--) StandIn.Frame(1f / 60);
                return null;
            case "click" when target != null:
                StandIn.Click(target);
                return null;
            case "press" when target != null && point:
                StandIn.Press(target, new Vector2(x, y));
                return null;
            case "move" when w.Length == 3 && point:
                StandIn.Move(new Vector2(x, y));
                return null;
            case "release" when w.Length == 1:
                StandIn.Release();
                return null;
            case "show" when w.Length == 1:
                Show(output);
                return null;
        }
        return "cannot follow this line (" + Usage + ")";
    }

    static void Show(TextWriter output)
    {
        foreach (var (go, path, depth) in StandIn.ActiveObjects())
        {
            string line = new string(' ', depth * 2) + go.name;
            bool inCanvas = false;
            for (var t = go.transform; t != null; t = t.parent) inCanvas |= t.GetComponent<Canvas>() != null;
            if (!inCanvas) line += string.Format(CultureInfo.InvariantCulture, " ({0:F1}, {1:F1})", go.transform.position.x, go.transform.position.y);
            var text = go.GetComponent<Text>();
            if (text) line += " text=\"" + text.text + "\"";
            var button = go.GetComponent<Button>();
            if (button) line += button.interactable ? " button" : " button(disabled)";
            var slider = go.GetComponent<Slider>();
            if (slider) line += " slider=" + slider.value.ToString(CultureInfo.InvariantCulture);
            var camera = go.GetComponent<Camera>();
            if (camera) line += " size=" + camera.orthographicSize.ToString("F1", CultureInfo.InvariantCulture);
            output.WriteLine(line);
        }
    }
}
