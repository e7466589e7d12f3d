// The program's start: what Unity's player does when it opens the game's first scene. It points the
// data folders at this machine, creates the first scene's objects (GameManager with AutoStart on, and
// the scene objects the code finds rather than creates), then runs the frame loop and reads typed
// commands on standard input, one a line:
//   wait SECONDS        run the game for that long
//   press KEY           the key (a KeyCode name, or Mouse0/Mouse1) is down for one frame
//   hold KEY SECONDS    the key is held down for that long
//   show [PATH]         print the active hierarchy (or the object at PATH) with texts and positions
//   quit                end the run (so does the end of the input)
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
        Directory.CreateDirectory(Application.persistentDataPath);

        CreateFirstScene();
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
                    FrameLoop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "press":
                case "hold":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    Devices.SetKey(key, true);
                    if (words[0] == "hold") FrameLoop.Run(float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
                    else FrameLoop.Step();
                    Devices.SetKey(key, false);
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

    /// <summary>The objects of the first scene, as the scene would hold them.</summary>
    static void CreateFirstScene()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>();
        new GameObject("UICamera").AddComponent<Camera>();
        new GameObject("AudioMgr").AddComponent<AudioMgr>();
        new GameObject("AchievementMgr").AddComponent<AchievementMgr>();
        new GameObject("SettingMgr").AddComponent<SettingMgr>();
        new GameObject("GameManager").AddComponent<GameManager>().AutoStart = true;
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

    static void Print(Transform t, int depth)
    {
        var line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        string text = t.GetComponent<UnityEngine.UI.Text>()?.text ?? t.GetComponent<TMPro.TMP_Text>()?.text;
        if (!string.IsNullOrEmpty(text)) line.Append("  \"").Append(text.Replace("\n", "\\n")).Append('"');
        line.Append("  ").Append(t is RectTransform r ? r.anchoredPosition.ToString() : t.position.ToString());
        Console.WriteLine(line);
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Print(child, depth + 1);
    }
}
