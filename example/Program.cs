/*
 * Builds a scene from the arguments, then plays text commands against it, one per line, until the
 * input ends or Application.quitting is raised. Run maps each title button name to its TitleScreen
 * handler. Do turns the first word of a line into a call on the title screen, a slider, the stub
 * Input, Engine.Run or Show. Do runs engine frames only for wait, so move, aim, shoot and launch
 * take effect during the frames a later wait runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: builds the scene, then plays the player's typed commands, one a line, until the
/// input ends or the game quits. `boss` as an argument adds the boss; a number as the first seeds Random.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // A first argument that parses as an int is the seed, otherwise the seed is 1. "7 boss"
        // gives seed 7 with the boss, and "boss" alone gives seed 1 with the boss, since boss is
        // looked for at any position.
        int seed = args.Length > 0 && int.TryParse(args[0], out int first) ? first : 1;
        Scene scene = Scene.Build(seed, Array.IndexOf(args, "boss") >= 0);
        // One frame runs before the first command, so every active behaviour has had Awake,
        // OnEnable and Start before any handler is called on it.
        Engine.Frame();
        Run(scene, Console.In);
    }

    public static void Run(Scene scene, TextReader input)
    {
        bool quit = false;
        // The same delegate is kept so the -= at the end can remove it. A quit raised by any
        // handler stops the loop before the next line is read.
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        TitleScreen title = scene.title;
        var buttons = new Dictionary<string, Action>
        {
            ["Play"] = title.OnPlay, ["Options"] = title.OnOptions, ["HowToPlay"] = title.OnHowToPlay,
            ["Back"] = title.OnBack, ["Quit"] = title.OnQuit,
        };
        string line;
        while (!quit && (line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A failing command is printed and the loop goes on. For "move 1", Horizontal is
            // already set to 1 when Number(2) throws, and the printed line is error:
            // IndexOutOfRangeException with its message.
            try
            {
                if (words.Length > 0)
                    Do(scene, buttons, words);
            }
            catch (Exception e)
            {
                Console.WriteLine($"error: {e.GetType().Name}: {e.Message}");
            }
        }
        Application.quitting -= onQuit;
    }

    /// <summary>One command; `buttons` are the title screen's handlers that its buttons are wired to.</summary>
    static void Do(Scene scene, Dictionary<string, Action> buttons, string[] words)
    {
        // Invariant culture, so "0.5" parses and "0,5" throws FormatException.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        TitleScreen title = scene.title;
        // Non-null only when the second word is a key of buttons and a Text of that name is found.
        // "click Foo" gets null even if an object named Foo exists.
        GameObject label = words.Length > 1 && buttons.ContainsKey(words[1]) ? Label(words[1]) : null;
        switch (words[0])
        {
            // The when clause guards the whole or pattern, so the click, hover and leave cases
            // below only ever see a label. "click" alone prints no button on screen, and "click
            // Foo" prints no Foo on screen.
            case "click" or "hover" or "leave" when label == null:
                Console.WriteLine($"no {(words.Length > 1 ? words[1] : "button")} on screen");
                break;
            case "click":
                buttons[words[1]]();
                break;
            case "hover":
                title.OnMouseEnter(label);
                break;
            case "leave":
                title.OnMouseLeave(label);
                break;
            case "music":
                scene.music.value = Number(1);
                title.OnMusicVolume();
                break;
            case "sound":
                scene.sound.value = Number(1);
                title.OnSoundVolume();
                break;
            case "move":
                // Axes stay set until the next move, since Input.EndFrame clears only presses.
                // "move 1 0" keeps flying right through every later wait, and "move 0 0" stops.
                Input.SetAxis("Horizontal", Number(1));
                Input.SetAxis("Vertical", Number(2));
                break;
            case "aim":
                Input.SetMousePosition(Number(1), Number(2));
                break;
            case "shoot":
                Input.Press(KeyCode.Mouse0);
                break;
            case "launch":
                Input.Press(KeyCode.Mouse1);
                break;
            case "wait":
                // The frame count is Round(seconds / deltaTime). At 1/60 a second, "wait 0.5" runs
                // 30 frames and "wait 0.001" runs none.
                Engine.Run(Number(1));
                break;
            case "show":
                Show(scene);
                break;
            default:
                Console.WriteLine($"unknown command: {words[0]}");
                break;
        }
    }

    /// <summary>A button's label, when it is on screen.</summary>
    static GameObject Label(string name)
    {
        foreach (Text text in Object.FindObjectsOfType<Text>())
            if (text.name == name)
                return text.gameObject;
        return null;
    }

    /// <summary>What the screen shows: texts, sliders, lives, the home arrow and what is in the camera's view.</summary>
    static void Show(Scene scene)
    {
        foreach (Text text in Object.FindObjectsOfType<Text>())
            Console.WriteLine($"{text.name}: {text.text}");
        foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>())
            Console.WriteLine($"{text.name}: {text.text}");
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
            Console.WriteLine($"{slider.name}: {Format(slider.value)}");
        // Lives are counted only while the HUD is active and enabled, one per active Life object.
        if (scene.hud.isActiveAndEnabled)
            Console.WriteLine($"lives: {Array.FindAll(scene.lives, life => life.activeSelf).Length}");
        if (scene.homeArrow.gameObject.activeInHierarchy)
            Console.WriteLine($"home arrow: {Format(scene.homeArrow.rotation.eulerAngles.z)}°");
        Vector3 view = Camera.main.transform.position;
        foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
        {
            Vector3 at = collider.transform.position;
            // The box is the stub camera's view: 5 units up and down, and 640 pixels / 72 pixels a
            // unit ≈ 8.9 units to each side.
            if (Math.Abs(at.x - view.x) <= 8.9f && Math.Abs(at.y - view.y) <= 5)
                Console.WriteLine($"{collider.name} ({collider.tag}) at {Format(at.x)}, {Format(at.y)} facing {Format(collider.transform.rotation.eulerAngles.z)}°");
        }
    }

    /// <summary>
    /// Rounds to two places through double. Adding 0.0 turns a negative zero into 0, so -0.001
    /// prints "0", not "-0".
    /// </summary>
    static string Format(float value) => (Math.Round(value, 2) + 0.0).ToString(CultureInfo.InvariantCulture);
}
