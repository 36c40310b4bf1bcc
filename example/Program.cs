// The host's part: starts the build's scene 0 and plays the commands typed on standard input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main() => Run(Console.In);

    /// <summary>Starts the build's scene 0, then plays the commands.</summary>
    public static void Run(TextReader input)
    {
        Engine.Start(Scenes.Build);
        Play(input);
    }

    /// <summary>Reads commands until quit, the input's end, or the game quits.</summary>
    public static void Play(TextReader input)
    {
        // The quit flag is tested before reading, so no further line is consumed once the game has
        // quit. The loop also ends at the end of input or on a line that is just "quit", with
        // spaces around it allowed.
        for (string line; !Application.quit && (line = input.ReadLine()) != null && line.Trim() != "quit";)
        {
            // Runs of spaces give no empty words, so a blank line yields an empty array,
            // FirstOrDefault gives null, and the case null below skips it.
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (word.FirstOrDefault())
            {
                case "frames":
                    // For example, "frames 60" runs sixty frames and stops early if a frame quits
                    // the game. A missing or non-numeric count throws.
                    for (int i = int.Parse(word[1]); i > 0 && !Application.quit; i--) Engine.Frame();
                    break;
                case "press":
                case "release":
                    Input.SetKey(Enum.Parse<KeyCode>(word[1]), word[0] == "press");
                    break;
                case "move":
                case "click":
                    // The press and the release of a click fall in separate frames. Input clears
                    // its went-down and went-up sets after every frame, and Engine needs the down
                    // to record the pressed object and the up to send it OnMouseUp.
                    Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]));
                    if (word[0] == "click") Input.SetKey(KeyCode.Mouse0, true);
                    Engine.Frame();
                    if (word[0] == "click" && !Application.quit)
                    {
                        Input.SetKey(KeyCode.Mouse0, false);
                        Engine.Frame();
                    }
                    break;
                case "show":
                    Show();
                    break;
                case null:
                    break;
                default:
                    Console.WriteLine($"unknown command: {line}");
                    break;
            }
        }
    }

    static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine($"scene {scene.name} ({scene.buildIndex}), time scale {Time.timeScale}");
        foreach (GameObject go in Engine.Live())
        {
            Vector3 p = go.transform.position;
            // World units become pixels at 100 per unit from the screen centre, the inverse of
            // Engine's mouse mapping. So (1.50, -2.00) prints px (662, 184), and "click 662 184"
            // lands on that object.
            string line = $"  {go.name} [{go.tag}] ({p.x:0.00}, {p.y:0.00}) px ({Screen.width / 2 + p.x * 100:0}, {Screen.height / 2 + p.y * 100:0})";
            if (go.GetComponent<Image>() is Image image) line += $" fill {image.fillAmount:0.00} {image.color}";
            if (go.GetComponent<Renderer>() is Renderer r && !r.enabled) line += " hidden";
            Console.WriteLine(line);
        }
        foreach (string drawn in GUI.drawn) Console.WriteLine($"  GUI {drawn}");
    }
}
