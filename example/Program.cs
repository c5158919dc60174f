/*
 * Reads commands from standard input, one per line, and turns each into device input or a host
 * action until input ends or the game calls Application.Quit. Scene1 is registered and loaded
 * once. After that, each wait line runs whole frames. The key, click, mouse, wheel, trigger and
 * stick lines only set device values for the frames that follow, and show prints the current
 * objects.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: does Unity's part for the game. It loads Scene1, runs frames at 60 a second, turns
/// typed lines into device input and prints the screen as text.
/// </summary>
public static class Program
{
    const string Usage = "usage: wait S | key Space|Escape|M | click | mouse X Y | wheel D | trigger V | stick X Y | button Setup|ResetGame | show";

    public static void Main()
    {
        // Invariant culture makes float.TryParse read a dot as the decimal point and makes the
        // printed time use one, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Registering has to come first, because Host.Load only builds a scene already added under
        // that name.
        Scene1.Register();
        Host.Load("Scene1");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                Console.WriteLine(Usage);
            }
        }
    }

    static bool Command(string[] words)
    {
        string verb = words.Length > 0 ? words[0] : "";
        float a = 0f, b = 0f;
        // one and two also require the exact word count, so "wait 1 2" matches neither and prints
        // the usage line.
        bool one = words.Length == 2 && float.TryParse(words[1], out a);
        bool two = words.Length == 3 && float.TryParse(words[1], out a) && float.TryParse(words[2], out b);
        switch (verb)
        {
            case "wait" when one:
                // "wait 0.5" runs Math.Round(30) = 30 frames of 1/60 s, and a time of 0.008 s
                // rounds to 0 frames and runs none.
                for (int i = 0; i < Math.Round(a * 60f) && !Host.QuitRequested; i++)
                {
                    Host.Frame(1f / 60f);
                }
                return true;
            // IsDefined rejects a plain number such as "7", which Enum.TryParse would accept as a
            // KeyCode.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key):
                UnityEngine.Input.keysDown.Add(key);
                return true;
            case "click" when words.Length == 1:
                UnityEngine.Input.mouseDown = true;
                return true;
            case "mouse" when two:
                UnityEngine.Input.mousePosition = new Vector3(a, b, 0f);
                return true;
            case "wheel" when one:
                UnityEngine.Input.wheel = a;
                return true;
            case "trigger" when one:
                TiltFive.Input.trigger = a;
                return true;
            case "stick" when two:
                TiltFive.Input.stick = new Vector2(a, b);
                return true;
            case "button" when words.Length == 2 && (words[1] == "Setup" || words[1] == "ResetGame"):
                // the menu is there once the game manager is; a click is handled within a frame
                if (GM.instance != null)
                {
                    typeof(GM).GetMethod(words[1]).Invoke(GM.instance, null);
                    // A zero-length frame lets the call's effects run through Update, destroys and
                    // any scene load without moving time.
                    Host.Frame(0f);
                }
                return true;
            case "show" when words.Length == 1:
                Show();
                return true;
        }
        return false;
    }

    static void Show()
    {
        Console.WriteLine("time " + Time.time.ToString("F2") + " scale " + Time.timeScale);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("text " + text.gameObject.name + ": " + text.text.Trim('\n').Replace("\n", "\n  "));
        }
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            Console.WriteLine("object " + t.gameObject.name + " [" + t.gameObject.tag + "] " + t.position);
        }
        foreach (LineRenderer line in UnityEngine.Object.FindObjectsOfType<LineRenderer>())
        {
            Console.WriteLine("line " + line.gameObject.name + " " + line.GetPosition(0) + " " + line.GetPosition(1));
        }
    }
}
