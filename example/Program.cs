/*
 * Drives the game from standard input. Start registers the code-built scenes, loads the title
 * screen and steps once with no time passed. Main then prints the command list and a status line,
 * and feeds each input line to Run. Run turns a command into one of four things: Rewired axis or
 * button values on player 0, a key flag, pointer events on a named menu button, or a count of
 * 1/60-second frames. Status reads the scene back by finding objects by type and name.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the host's part that Unity does for a player. Registers the scenes, loads the
/// title screen and runs frames (60 a second) driven by typed commands, one a line.
/// </summary>
public static class Program
{
    public const string Commands = "commands: move X Y | look X Y | mouse X Y | hold NAME | release NAME | press NAME | key L | wait SECONDS | hover NAME | leave NAME | click NAME";

    private static Rewired.Player Input => Rewired.ReInput.players.GetPlayer(0);

    public static void Main()
    {
        Start();
        Console.WriteLine(Commands);
        Console.WriteLine(Status());
        string line;
        // Runs until input ends. Only parse and index failures are caught here; any other
        // exception ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Commands);
            }
        }
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("TitleScreen");
        Engine.Frame(0);
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture, so '0.5' parses the same on every locale. A missing word throws
        // IndexOutOfRangeException and bad text throws FormatException; Main answers both.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // Reads the constant of Action named by the second word, so 'hold Sprint' gives
        // Action.Sprint. An unknown name gives null, which becomes a FormatException.
        int Button() => (int)(typeof(Action).GetField(words[1])?.GetValue(null) ?? throw new FormatException());
        switch (words.FirstOrDefault())
        {
            case "move":
                Input.SetAxis(Action.MoveX, Number(1));
                Input.SetAxis(Action.MoveY, Number(2));
                break;
            case "look":
                Input.SetAxis((int)PlayerActions.LookX, Number(1));
                Input.SetAxis((int)PlayerActions.LookY, Number(2));
                break;
            case "mouse":
                Input.SetAxis((int)PlayerActions.MouseLookX, Number(1));
                Input.SetAxis((int)PlayerActions.MouseLookY, Number(2));
                break;
            case "hold":
                Input.SetButton(Button(), true);
                break;
            case "release":
                Input.SetButton(Button(), false);
                break;
            case "press":
                Input.SetButton(Button(), true);
                Engine.Frame(1 / 60f);
                Input.SetButton(Button(), false);
                break;
            // Only L is handled; any other key falls to default.
            case "key" when words[1].ToUpperInvariant() == "L":
                Keyboard.current.lKey.wasPressedThisFrame = true;
                Engine.Frame(1 / 60f);
                Keyboard.current.lKey.wasPressedThisFrame = false;
                break;
            case "wait":
                // Seconds become whole frames: 'wait 0.5' runs 30 frames, 'wait 0.01' rounds 0.6
                // up to 1, and zero or negative runs none.
                for (int i = 0; i < Math.Round(Number(1) * 60); i++)
                {
                    Engine.Frame(1 / 60f);
                }
                Console.WriteLine(Status());
                break;
            case "hover":
            case "leave":
            case "click":
                // Buttons are matched by GameObject name, as Scenes.Button sets it, such as Play
                // or MainMenu.
                var button = UnityEngine.Object.FindObjectsByType<MenuButtonClick>(FindObjectsSortMode.None).FirstOrDefault(b => b.name == words[1]);
                var data = new PointerEventData(EventSystem.current);
                if (button == null)
                {
                    Console.WriteLine("no button " + words[1] + " is shown");
                }
                else if (words[0] == "hover")
                {
                    button.OnPointerEnter(data);
                }
                else if (words[0] == "leave")
                {
                    button.OnPointerExit(data);
                }
                else
                {
                    button.OnPointerClick(data);
                    // The button's action lives in Scenes.OnClick, not in the component, so it is
                    // invoked here after the pointer handler.
                    Scenes.OnClick[button].Invoke();
                }
                break;
            default:
                Console.WriteLine(Commands);
                break;
        }
    }

    /// <summary>
    /// One line of what the player sees: scene, position, hp, trash, labels, the monster, scent,
    /// pause and cursor.
    /// </summary>
    public static string Status()
    {
        string status = "scene " + SceneManager.GetActiveScene().name;
        var player = UnityEngine.Object.FindFirstObjectByType<Player>();
        // Only the Level scene has a Player; elsewhere the line holds just the scene and the
        // cursor.
        if (player != null)
        {
            var label = UnityEngine.Object.FindFirstObjectByType<InteractionText>();
            var monster = UnityEngine.Object.FindFirstObjectByType<Monster>();
            // hp is a non-public field, read through Scenes.Field. The label reads green only when
            // its colour equals ColorManager's ValidItem.
            status += $" | pos {player.transform.position} | hp {Scenes.Field(typeof(Player), "hp").GetValue(player)}"
                + $" | trash {player.trashCount} | burned {UnityEngine.Object.FindFirstObjectByType<Incinerator>().trashBurned}"
                + $" | label {(label == null ? "-" : label.Text + (label.LabelColor.Equals(ColorManager.Instance.ValidItem) ? " (green)" : " (red)"))}"
                + $" | notif {Text("Notification")} | message {Text("Message")}"
                + $" | monster {monster.CurrentState?.GetType().Name} {(monster.transform.position - player.transform.position).magnitude:0.0}m"
                + $" | lavendered {player.IsLavendered} | scent {UnityEngine.Object.FindFirstObjectByType<ScentCircle>().TargetRadius:0.00}"
                + $" | paused {Time.timeScale == 0}";
        }
        return status + $" | cursor {Cursor.lockState}";
    }

    /// <summary>
    /// Gives '-' when no text object has that name.
    /// </summary>
    private static string Text(string name) =>
        UnityEngine.Object.FindObjectsByType<TextMeshProUGUI>(FindObjectsSortMode.None).FirstOrDefault(t => t.name == name)?.text ?? "-";
}
