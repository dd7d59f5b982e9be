/*
 * Drives the game from standard input: Main registers level 0 as the menu built by Scenes.Menu and
 * levels 1 to 5 built by Scenes.Level, registers the tile and waypoint prefabs, loads level 0,
 * then reads commands until end of input or a quit. Each line is split into a command word and the
 * rest, and Run dispatches on the word. Input commands change the input state and then call
 * Host.Frame, so the scripts can see the change during their next update. Press and release each
 * get their own frame, so a button-down and its button-up never fall in the same frame.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the engine's player. It registers the levels, the placeholder prefabs and the
/// layer names, loads the menu, then runs frames, reading the player's input from standard input,
/// one command a line.
/// </summary>
public static class Program
{
    const string Usage = "commands: frames N | wait SECONDS | key KEY | hold KEY | release KEY | mouse X Y | click | drag X Y | type TEXT | goto X Y Z | screen W H | show | load N | quit";

    public static void Main(string[] args)
    {
        Host.Reset();
        Host.RegisterLevel(0, "MainMenu", Scenes.Menu);
        // Level indices are shifted by one because index 0 is the menu: "Kitchen" becomes level 1
        // and "Container" level 5, so "load 3" opens "Garage".
        for (int i = 0; i < Scenes.LevelNames.Length; i++) Host.RegisterLevel(i + 1, Scenes.LevelNames[i], Scenes.Level);
        // The 2 is the number of numbered variants per tile family, so Tiles/CT1 and Tiles/CT2
        // exist. Scenes.Level sets every TilePathSpawner family count to 2, and those counts must
        // not exceed this number.
        Prefabs.RegisterTiles(Scenes.TileSize, 2);
        // The waypoint prefab must be registered before any level loads, because Scenes.Creature
        // loads it with Resources.Load while it builds the level.
        Prefabs.RegisterWaypoint();
        Host.LoadLevel(0);
        Console.WriteLine(Usage);

        string line;
        // QuitRequested is checked before ReadLine, so after "quit" no further line is read. A
        // null from ReadLine means end of input and also ends the loop.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps the spaces inside the rest. For example,
            // "type a b" gives command "type" and rest "a b". An empty line gives an empty
            // command, which Run rejects with the usage text.
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1] : "";
            try
            {
                if (!Run(words[0], rest)) Console.WriteLine(Usage);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // Only parse failures are caught. A FormatException comes from a number that is
                // not one, an ArgumentException from an unknown key name, and an
                // IndexOutOfRangeException from too few numbers: "goto 1 2" fails on p[2]. Any
                // other exception ends the program.
                Console.WriteLine("bad input: " + line + "\n" + Usage);
            }
        }
    }

    /// <summary>
    /// Numbers are parsed with the invariant culture, so "1.5" reads the same in every locale.
    /// Empty entries are dropped, so "3  4" with two spaces gives [3, 4].
    /// </summary>
    static float[] Numbers(string text)
    {
        return text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
    }

    /// <summary>
    /// Returns false only for an unknown command word. That is what makes Main print the usage
    /// text.
    /// </summary>
    static bool Run(string command, string rest)
    {
        switch (command)
        {
            // The count must be an integer: "frames 1.5" throws a FormatException.
            case "frames": Host.Frames(int.Parse(rest)); break;
            case "wait": Host.Wait(Numbers(rest)[0]); break;
            case "key":
                // Enum.Parse is case-sensitive here, so "key Escape" works and "key escape" throws
                // an ArgumentException.
                KeyCode key = Enum.Parse<KeyCode>(rest);
                Host.Press(key);
                Host.Frame();
                Host.Release(key);
                Host.Frame();
                break;
            case "hold": Host.Press(Enum.Parse<KeyCode>(rest)); Host.Frame(); break;
            case "release": Host.Release(Enum.Parse<KeyCode>(rest)); Host.Frame(); break;
            case "mouse": Host.MoveMouse(Numbers(rest)[0], Numbers(rest)[1]); Host.Frame(); break;
            case "click":
                Host.MouseButton(0, true);
                Host.Frame();
                Host.MouseButton(0, false);
                Host.Frame();
                break;
            // The button goes down a frame before the pointer moves, so scripts already see it
            // held while it moves. It is released a frame after the move.
            case "drag":
                Host.MouseButton(0, true);
                Host.Frame();
                Host.MoveMouse(Numbers(rest)[0], Numbers(rest)[1]);
                Host.Frame();
                Host.MouseButton(0, false);
                Host.Frame();
                break;
            case "type":
                // A typed backslash-n becomes a newline and a backslash-b becomes a backspace.
                // Each character is then typed in its own frame, so "ab\b" takes three frames.
                foreach (char character in rest.Replace("\\n", "\n").Replace("\\b", "\b"))
                {
                    Host.Type(character.ToString());
                    Host.Frame();
                }
                break;
            case "goto":
                float[] p = Numbers(rest);
                // The player is found by its "Player" tag. The menu scene has no such object, so
                // there the command only prints a message.
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                if (player == null) Console.WriteLine("no player in this level");
                else { player.transform.position = new Vector3(p[0], p[1], p[2]); Host.Frame(); }
                break;
            case "screen":
                // The cast truncates, so "screen 1024.7 768" gives a width of 1024. AutoScale
                // notices the new size in its next Update and rescales.
                Screen.width = (int)Numbers(rest)[0];
                Screen.height = (int)Numbers(rest)[1];
                Host.Frame();
                break;
            case "show": Show(); break;
            // Loads the level by the index given to RegisterLevel: 0 is the menu and 1 to 5 are
            // the game levels.
            case "load": Application.LoadLevel(int.Parse(rest)); Host.Frame(); break;
            case "quit": Host.QuitRequested = true; break;
            default: return false;
        }
        return true;
    }

    /// <summary>What a screen would show: the GUI elements of active objects, the labels, the camera and the level.</summary>
    static void Show()
    {
        // Prints the camera tagged MainCamera, then every other enabled camera with its viewport
        // rect, such as an inset picture-in-picture view.
        Console.WriteLine("level " + Application.loadedLevel + " " + Application.loadedLevelName + ", time " + Time.time.ToString("0.00") + ", camera " + (Camera.main ? Camera.main.name : "none")
            + string.Concat(UnityEngine.Object.FindObjectsOfType<Camera>().Where(c => c.enabled && c != Camera.main).Select(c => ", inset camera " + c.name + " " + c.rect)));
        // FindObjectsOfType skips inactive objects, so screens hidden with SetActive(false) print
        // nothing. The enabled check also leaves out disabled textures on active objects.
        foreach (GUITexture texture in UnityEngine.Object.FindObjectsOfType<GUITexture>().Where(t => t.enabled))
            Console.WriteLine("  texture " + texture.name + " [" + (texture.texture ? texture.texture.name : "-") + "] alpha " + texture.color.a.ToString("0.00") + " at " + texture.GetScreenRect());
        // Empty texts are skipped, so blank score boxes stay out of the listing until they are
        // filled.
        foreach (GUIText text in UnityEngine.Object.FindObjectsOfType<GUIText>().Where(t => t.enabled && t.text != ""))
            Console.WriteLine("  text " + text.name + " \"" + text.text.Replace("\n", "\\n") + "\" at " + text.GetScreenRect());
        // Newlines are escaped so that each label prints on a single line.
        foreach (string label in Host.Labels)
            Console.WriteLine("  label \"" + label.Replace("\n", "\\n") + "\"");
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) Console.WriteLine("  player at " + player.transform.position);
    }
}
