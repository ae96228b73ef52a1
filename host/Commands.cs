// The start's typed commands: each one feeds the engine's input and runs frames, as a player's taps would.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands
{
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Runs one command line; false for quit.
    /// </summary>
    public bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        try
        {
            switch (words[0])
            {
                case "click":
                    string name = line.Trim().Substring(6).Trim();
                    GameObject target = GameObject.Find(name);
                    if (target == null)
                        output.WriteLine("No active object " + name);
                    else
                        EventSystem.current.Click(target);
                    EngineLoop.Frame();
                    break;
                case "down":
                case "move":
                case "up":
                    Pointer(Number(words[1]), Number(words[2]), words[0] != "up");
                    break;
                case "tap":
                    Pointer(Number(words[1]), Number(words[2]), true);
                    Pointer(Number(words[1]), Number(words[2]), false);
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    EngineLoop.Frame();
                    break;
                case "wait":
                    EngineLoop.Run(Number(words[1]));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("Unknown command " + words[0] + " (click, down, move, up, tap, key, wait, show, quit)");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            output.WriteLine("Cannot read: " + line);
        }
        return true;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    void Pointer(float x, float y, bool held)
    {
        Input.SetMouse(new Vector3(x, y, 0), held);
        EngineLoop.Frame();
    }

    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// The screen as text: current panel, shown popups, texts, images, buttons, sprites and playing sounds.
    /// </summary>
    public void Show()
    {
        FieldInfo current = typeof(UISystem).GetField("currentPanel", BindingFlags.NonPublic | BindingFlags.Instance);
        sPanel panel = UISystem.Instance == null ? null : (sPanel)current.GetValue(UISystem.Instance);
        output.WriteLine("panel " + (panel == null ? "none" : panel.name));
        foreach (sPopup popup in UnityEngine.Object.FindObjectsOfType<sPopup>())
            output.WriteLine("popup " + popup.name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            output.WriteLine("text " + PathOf(text.transform) + ": " + text.text);
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            if (image.sprite != null && image.GetComponent<Button>() == null)
                output.WriteLine("image " + PathOf(image.transform) + ": " + image.sprite.name);
        }
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            Image image = button.GetComponent<Image>();
            output.WriteLine("button " + PathOf(button.transform) + (image == null || image.sprite == null ? "" : ": " + image.sprite.name) + (button.interactable ? "" : " (not interactable)"));
        }
        Camera cam = Camera.main;
        foreach (SpriteRenderer sr in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
        {
            if (sr.sprite == null)
                continue;
            Vector3 screen = cam == null ? Vector3.zero : cam.WorldToScreenPoint(sr.transform.position);
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "sprite {0}: {1} at {2:0} {3:0}", PathOf(sr.transform), sr.sprite.name, screen.x, screen.y));
        }
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            if (source.isPlaying && source.clip != null)
                output.WriteLine("sound " + source.clip.name + (source.loop ? " (looping)" : "") + (source.mute ? " (muted)" : ""));
        }
    }
}
