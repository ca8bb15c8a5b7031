// The host's part: starts the scene, runs frames on the engine stand-in and plays typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Arguments go in pairs, so an unknown flag is skipped with its value and an odd last one
        // is ignored; "--size 1280x720" gives a width of 1280 and a height of 720.
        int width = 1920, height = 1080;
        string prefs = "playerprefs.txt";
        for (int i = 0; i + 1 < args.Length; i += 2) {
            if (args[i] == "--size") {
                string[] size = args[i + 1].Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            } else if (args[i] == "--prefs") prefs = args[i + 1];
        }
        GameObject zeGame = Start(width, height, prefs);
        string line;
        // The quit flag is tested before each read, so a command that ends the game stops the loop
        // without waiting for more input.
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
            string answer = Command(zeGame, line.Trim());
            if (answer != "") Console.WriteLine(answer);
        }
        return 0;
    }

    /// <summary>A new start: empty engine, the scene, and its first frame.</summary>
    public static GameObject Start(int width, int height, string prefs, int? seed = null)
    {
        // Reset must come first, because each new GameObject joins the engine's scene and Reset
        // empties it. The frame then runs Start on the scene's behaviours, after Build has set
        // their fields.
        Engine.Reset(width, height, prefs, seed);
        GameObject zeGame = Scene.Build();
        Engine.Frame(Scene.Step);
        return zeGame;
    }

    public static void Wait(float seconds)
    {
        // Time passes in whole frames of 0.02 s, rounded: 1.5 seconds gives 75 frames, and
        // anything under 0.01 gives none.
        for (int i = (int)Math.Round(seconds / Scene.Step); i > 0 && !Engine.quit; i--) Engine.Frame(Scene.Step);
    }

    static bool OnScreen(Transform target, out Vector3 point)
    {
        point = Camera.main.WorldToScreenPoint(target.position);
        return point.z > 0 && point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height;
    }

    /// <summary>A touch at the object's place on screen, for one frame; then the frame where it ends.</summary>
    static string Tap(Transform target, string what)
    {
        if (target == null || !OnScreen(target, out Vector3 point)) return "no " + what + " on screen";
        // The engine ends this touch in the next frame, so a tap takes two frames.
        Engine.Frame(Scene.Step, new[] { new Vector2(point.x, point.y) });
        Engine.Frame(Scene.Step);
        return "";
    }

    /// <summary>Plays one command line and returns what it answers.</summary>
    public static string Command(GameObject zeGame, string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words.Length > 0 ? words[0] : "") {
            case "tap":
                // Names can repeat (the main menu and the grid each have a MenuQuit), so the first
                // object with that name that has a collider and is on screen now is tapped.
                return Tap(Engine.Objects.Where(g => g.name == argument && g.GetComponent<Collider>() != null)
                    .Select(g => g.transform).FirstOrDefault(t => OnScreen(t, out _)), argument);
            case "cell":
                // ROW then COL, both counted from 1, while the array takes the column first: "cell
                // 2 5" taps blocgrille[4, 1].
                int[] rowColumn = argument.Split(' ').Select(int.Parse).ToArray();
                return Tap(zeGame.GetComponent<select>().blocgrille[rowColumn[1] - 1, rowColumn[0] - 1], "cell " + argument);
            case "type":
                TouchScreenKeyboard keyboard = Engine.Keyboard;
                if (keyboard == null) return "no keyboard open";
                // The text is cleared, then grows one character per frame so that the game sees
                // each step; "Ann" takes four frames.
                keyboard.text = "";
                Engine.Frame(Scene.Step);
                foreach (char c in argument) {
                    keyboard.text += c;
                    Engine.Frame(Scene.Step);
                }
                return "";
            case "wait":
                Wait(float.Parse(argument));
                return "";
            case "background":
                // No frame runs during the sleep, so game time stands still while real time
                // passes.
                Engine.Pause(true);
                Thread.Sleep((int)(float.Parse(argument) * 1000));
                Engine.Pause(false);
                Engine.Frame(Scene.Step);
                return "";
            case "show":
                return Show(zeGame.GetComponent<select>());
            default:
                return "commands: tap NAME, cell ROW COL, type TEXT, wait SECONDS, background SECONDS, show, quit";
        }
    }

    static string CellName(select board, Transform tile)
    {
        for (int c = 0; c < 9; c++)
            for (int r = 0; r < 9; r++)
                if (board.blocgrille[c, r] == tile) return "cell " + (r + 1) + " " + (c + 1);
        return null;
    }

    /// <summary>Each on-screen object with a texture or a text, top to bottom, then the grid and what can be tapped.</summary>
    public static string Show(select board)
    {
        List<string> lines = new List<string>();
        List<string> tappable = new List<string>();
        // y is rounded to whole pixels so that objects on one row sort left to right by x.
        foreach (GameObject go in Engine.Objects
                     .Where(g => OnScreen(g.transform, out _))
                     .OrderByDescending(g => Math.Round(Camera.main.WorldToScreenPoint(g.transform.position).y))
                     .ThenBy(g => Camera.main.WorldToScreenPoint(g.transform.position).x)) {
            if (CellName(board, go.transform) != null) continue;
            // Colliders are listed before the texture and text test, so bare colliders still count
            // as tappable.
            if (go.GetComponent<Collider>() != null) tappable.Add(go.name);
            Material material = go.GetComponent<Renderer>()?.material;
            TextMesh text = go.GetComponent<TextMesh>();
            if (material?.mainTexture == null && string.IsNullOrEmpty(text?.text)) continue;
            string shown = go.name;
            if (material?.mainTexture != null) shown += " " + material.mainTexture.name;
            Material[] materials = go.GetComponent<Renderer>()?.materials;
            if (materials?.Length > 1 && materials[1].mainTexture != null) shown += " " + materials[1].mainTexture.name;
            // An alpha of 0.456 prints "alpha 0.46", and a negative alpha prints "alpha 0.00".
            if (material != null && material.color.a < 1) shown += " alpha " + Math.Max(0, material.color.a).ToString("0.00");
            if (!string.IsNullOrEmpty(text?.text)) shown += " \"" + text.text + "\"";
            // Art without a collider is matched to the collider that its screen point hits only
            // when their y and z agree within 0.01: menuBouton1 at (70, 32, 55) shows "on
            // MenuHasa", whose collider is at (69, 32, 55).
            if (go.GetComponent<Collider>() == null && Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(go.transform.position)), out RaycastHit hit)) {
                Vector3 offset = hit.transform.position - go.transform.position;
                if (Math.Abs(offset.y) < 0.01f && Math.Abs(offset.z) < 0.01f) shown += " on " + (CellName(board, hit.transform) ?? hit.collider.name);
            }
            lines.Add(shown);
        }
        if (board.blocgrille[0, 0] != null && OnScreen(board.blocgrille[0, 0], out _)) {
            lines.Add("grid (k given, b placed, g note, r wrong, . empty):");
            for (int r = 0; r < 9; r++) {
                string row = "";
                for (int c = 0; c < 9; c++) {
                    // Texture names have the form Scene gives them, such as "red[4]": the
                    // character before "]" is the digit, and the part before "[" gives the letter
                    // (black k, blue b, grey g, red r); "red[4]" prints " 4r" and any "[0]" prints
                    // " . ".
                    string texture = board.blocgrille[c, r].renderer.materials[1].mainTexture.name;
                    char digit = texture[texture.Length - 2];
                    row += digit == '0' ? " . " : " " + digit + "kbgr"["black blue grey red".Split(' ').ToList().IndexOf(texture.Split('[')[0])];
                }
                lines.Add(row);
            }
        }
        lines.Add("tappable: " + string.Join(" ", tappable));
        return string.Join("\n", lines);
    }
}
