using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: loads the first scene, runs the frames, feeds the input of the command line and
/// prints what happens.
/// </summary>
public class Host
{
    readonly List<KeyValuePair<int, Action>> inputs = new List<KeyValuePair<int, Action>>();

    public List<string> Log => Engine.Log;

    // SCENE [FRAMES] [INPUT ...]
    public static Host Run(params string[] args)
    {
        Host host = new Host();
        Engine.Reset();
        Scenes.RegisterAll();
        Engine.AndroidAnswers["UIType"] = 1;
        Engine.AndroidAnswers["CheckAgain"] = 0;
        int frames = 600;
        List<string> rest = args.Skip(1).ToList();
        if (rest.Count > 0 && int.TryParse(rest[0], out int n))
        {
            frames = n;
            rest.RemoveAt(0);
        }
        host.Parse(rest);
        Engine.HostInput = host.Feed;
        Engine.LoadSceneNow(args[0]);
        host.Continue(frames);
        return host;
    }

    // Runs more frames; input frame numbers are absolute.
    public void Continue(int frames, params string[] more)
    {
        Parse(more);
        for (int i = 0; i < frames && !Engine.Quit; i++)
        {
            Engine.Step();
        }
        foreach (string line in Screen())
        {
            Engine.Output?.Invoke(line);
        }
    }

    void Parse(IEnumerable<string> args)
    {
        foreach (string arg in args)
        {
            string[] kv = arg.Split(new[] { '=' }, 2);
            if (arg.StartsWith("seed="))
            {
                UnityEngine.Random.InitState(int.Parse(kv[1]));
            }
            else if (arg.StartsWith("answer:"))
            {
                Engine.AndroidAnswers[kv[0].Substring(7)] = int.Parse(kv[1]);
            }
            else if (arg.StartsWith("pref:"))
            {
                if (int.TryParse(kv[1], out int i)) PlayerPrefs.SetInt(kv[0].Substring(5), i);
                else PlayerPrefs.SetString(kv[0].Substring(5), kv[1]);
            }
            else
            {
                ParseInput(arg);
            }
        }
    }

    void ParseInput(string arg)
    {
        int at = arg.IndexOf('@'), colon = arg.IndexOf(':', at + 1);
        string kind = arg.Substring(0, at);
        int frame = int.Parse(colon < 0 ? arg.Substring(at + 1) : arg.Substring(at + 1, colon - at - 1));
        string value = colon < 0 ? null : arg.Substring(colon + 1);
        if (kind == "tap")
        {
            Vector2 p = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            if (value != null)
            {
                string[] xy = value.Split(',');
                p = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            }
            inputs.Add(new KeyValuePair<int, Action>(frame, () => Input.HostTap(p)));
        }
        else if (kind == "key")
        {
            KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), value);
            inputs.Add(new KeyValuePair<int, Action>(frame, () => Input.HostKey(key, true)));
            inputs.Add(new KeyValuePair<int, Action>(frame + 1, () => Input.HostKey(key, false)));
        }
        else if (kind == "click")
        {
            inputs.Add(new KeyValuePair<int, Action>(frame, () => Click(value)));
        }
        else
        {
            throw new ArgumentException("unknown input " + arg);
        }
    }

    void Feed()
    {
        foreach (var input in inputs.Where(i => i.Key == Engine.Frame).ToList())
        {
            input.Value();
        }
    }

    // The Button on the active object of that name, else the OnGUI button of that label.
    static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
        else GUILayout.HostClick(name);
    }

    public List<string> Screen()
    {
        List<string> lines = new List<string> { "screen: scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name };
        List<GameObject> roots = Engine.Live().Where(g => g.transform.parent == null && g.activeInHierarchy).ToList();
        foreach (GameObject root in roots.Where(r => r.GetComponent<Canvas>() != null))
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>().Skip(1))
            {
                Text text = t.GetComponent<Text>();
                lines.Add("screen: ui " + t.name + (text != null ? " \"" + text.text + "\"" : ""));
            }
        }
        lines.AddRange(Engine.GuiDrawn.Select(g => "screen: gui " + g.Replace("\n", "\\n")));
        foreach (GameObject root in roots.Where(r => r.GetComponent<Canvas>() == null))
        {
            Vector3 p = root.transform.position;
            lines.Add(string.Format(CultureInfo.InvariantCulture, "screen: {0} at ({1:F2}, {2:F2}, {3:F2}) z {4:F1}", root.name, p.x, p.y, p.z, root.transform.eulerAngles.z));
        }
        return lines;
    }
}
