/*
 * Reads typed commands from standard input and turns them into engine actions, after building and
 * loading the title scene. Main applies an optional platform override, registers the scene
 * builders, loads the first scene and then loops over input lines. Run dispatches each command to
 * EngineHost, and Show prints the active object tree with each object's text and button state. The
 * loop ends at end of input or on the quit command.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: loads the title screen and runs typed commands from standard input.
/// </summary>
internal static class Program
{
    private static void Main(string[] args)
    {
        int index = Array.IndexOf(args, "--platform");
        if (index >= 0 && index + 1 < args.Length)
        {
            // Set before any scene is built, because the title scene calls DeviceUtils.IsDesktopOS
            // while building. Enum.Parse throws on a name that is not a RuntimePlatform member,
            // and a trailing --platform with no value is ignored.
            Application.platform = Enum.Parse<RuntimePlatform>(args[index + 1]);
        }
        // Builders must be registered before LoadScene looks up TitleScreen by name.
        Scenes.Register();
        Application.quitting += () => Environment.Exit(0);
        EngineHost.SceneLoaded += name => Console.WriteLine("scene: " + name);
        EngineHost.LoadScene("TitleScreen");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // Splits once at the first space, so everything after the command becomes one
            // argument: "click Play" gives command click and argument Play.
            string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string argument = parts.Length > 1 ? parts[1].Trim() : "";
            if (parts[0] == "quit")
            {
                return;
            }
            if (!Run(parts[0], argument))
            {
                Console.WriteLine("unknown command");
            }
        }
    }

    private static bool Run(string command, string argument)
    {
        // Each case's when clause checks the argument. A known command with a missing or
        // unparsable argument, such as "wait abc" or "tap now", falls through to default and is
        // reported as unknown.
        switch (command)
        {
            // Invariant culture makes "0.5" parse the same under any locale.
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                EngineHost.Wait(seconds);
                return true;
            case "tap" when argument == "":
                EngineHost.Tap();
                return true;
            // IsDefined rejects numeric strings such as "9999", which TryParse accepts but which
            // name no KeyCode.
            case "key" when Enum.TryParse(argument, out KeyCode key) && Enum.IsDefined(key):
                EngineHost.PressKey(key);
                return true;
            case "click" when argument != "":
                if (!EngineHost.Click(argument))
                {
                    Console.WriteLine("no active interactable button " + argument);
                }
                // A click that finds no button still returns true, so only its own message is
                // printed.
                return true;
            case "show" when argument == "":
                foreach (GameObject root in EngineHost.Objects.Where(o => o.transform.parent == null).ToList())
                {
                    Show(root.transform, 0);
                }
                return true;
            default:
                return false;
        }
    }

    private static void Show(Transform transform, int depth)
    {
        GameObject gameObject = transform.gameObject;
        // An inactive object is skipped together with all of its children.
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Indentation is two spaces per level, so depth 2 gives four spaces; newlines in text are
        // escaped below so that every object prints on one line.
        string line = new string(' ', depth * 2) + gameObject.name;
        Text text = gameObject.GetComponent<Text>();
        if (text != null)
        {
            line += " \"" + (text.text ?? "").Replace("\n", "\\n") + "\"";
        }
        Button button = gameObject.GetComponent<Button>();
        if (button != null)
        {
            line += button.interactable ? " [button, interactable]" : " [button, not interactable]";
        }
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), depth + 1);
        }
    }
}
