// The program's start: what Unity's player does when it opens the game's first scene. It points the
// data folders at this machine, creates the first scene's objects (GameManager with AutoStart on, and
// the scene objects the code finds rather than creates), then runs the frame loop and reads typed
// commands on standard input, one a line:
//   wait SECONDS        run the game for that long
//   press KEY           the key (a KeyCode name, or Mouse0/Mouse1) is down for one frame
//   hold KEY SECONDS    the key is held down for that long
//   mouse X Y           the mouse moves to that screen position (pixels from the bottom-left)
//   show [PATH]         print the active hierarchy (or the object at PATH): names, texts, sprites
//                       (or the colour of an image without one), animator states, playing sounds
//                       with their volumes, and positions
//   quit                end the run (so does the end of the input)
// Game data is read from the nearest Assets folder above the working directory; saves go to the
// folder given as an argument, or "save" in the working directory. `--set NAME=VALUE` sets a field
// of the first scene's GameManager as a designer sets it on the scene (TestMode=true, TaskID=2,
// TargetLevelIDs=0,1), before the first frame. The stand-in for Windows Explorer (stubs/Explorer) goes
// first on PATH, where the game's Process.Start("explorer.exe", ...) finds it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // --set NAME=VALUE (repeatable) sets a field of the first scene's GameManager; the other
        // argument is the save folder.
        var settings = args.Where((a, i) => i > 0 && args[i - 1] == "--set").ToList();
        string saves = args.Where((a, i) => a != "--set" && (i == 0 || args[i - 1] != "--set")).FirstOrDefault();
        Application.persistentDataPath = Path.GetFullPath(saves ?? "save");
        Directory.CreateDirectory(Application.persistentDataPath);
        string explorer = Path.Combine(Path.GetDirectoryName(Application.dataPath), "stubs", "Explorer");
        Environment.SetEnvironmentVariable("PATH", explorer + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

        FirstScene.Create(settings);
        FrameLoop.Step();

        string line;
        while (!FrameLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "wait":
                    FrameLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "press":
                case "hold":
                    Press(words[1], words[0] == "hold" ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0f);
                    break;
                case "mouse":
                    Devices.MousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                    FrameLoop.Step();
                    break;
                case "show":
                    Show(words.Length > 1 ? string.Join(" ", words.Skip(1)) : null);
                    break;
                case "quit":
                    return 0;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        return 0;
    }

    static void Press(string name, float seconds)
    {
        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        Devices.SetKey(key, true);
        if (seconds > 0) FrameLoop.Run(seconds);
        else FrameLoop.Step();
        Devices.SetKey(key, false);
        FrameLoop.Step();
    }

    static void Show(string path)
    {
        var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
        if (path != null)
            roots = roots.Select(r => path.StartsWith(r.name + "/") ? r.Find(path.Substring(r.name.Length + 1)) : r.name == path ? r : null)
                .Where(t => t != null && t.gameObject.activeInHierarchy);
        foreach (Transform root in roots.ToList())
            Print(root, 0);
    }

    // One line an object: its name, "its text", [the sprite its image shows] (or the image's colour,
    // RGBA(...), if it has no sprite and is not white), {its animator's state}, <each clip its audio
    // sources play and its volume> and its position (anchored position for UI).
    static void Print(Transform t, int depth)
    {
        var line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        string text = t.GetComponent<UnityEngine.UI.Text>()?.text ?? t.GetComponent<TMPro.TMP_Text>()?.text;
        if (!string.IsNullOrEmpty(text)) line.Append("  \"").Append(text.Replace("\n", "\\n")).Append('"');
        var image = t.GetComponent<UnityEngine.UI.Image>();
        if (image != null && image.sprite != null) line.Append("  [").Append(image.sprite.name).Append(']');
        else if (image != null && image.color != Color.white) line.Append("  ").Append(image.color);
        AnimatorClipInfo[] state = t.GetComponent<Animator>()?.GetCurrentAnimatorClipInfo(0);
        if (state != null && state.Length > 0) line.Append("  {").Append(state[0].clip.name).Append('}');
        foreach (AudioSource audio in t.GetComponents<AudioSource>())
            if (audio.isPlaying && audio.clip != null) line.Append("  <").Append(audio.clip.name).Append(' ')
                    .Append(audio.volume.ToString("0.00", CultureInfo.InvariantCulture)).Append('>');
        line.Append("  ").Append(t is RectTransform r ? r.anchoredPosition.ToString() : t.position.ToString());
        Console.WriteLine(line);
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Print(child, depth + 1);
    }
}
