using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, runs its first frame, then one command a line from standard input
/// until the input ends or the program quits (Escape). After each command it shows what changed.
/// </summary>
public class Program
{
    public const float FrameTime = 0.02f;
    public Scene scene = new Scene();
    Dictionary<string, string> shown = new Dictionary<string, string>();

    public static void Main()
    {
        Program program = new Program();
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            program.Do(line);
        }
    }

    public Program()
    {
        Engine.Frame(FrameTime);
        Show();
    }

    /// <summary>
    /// key K: K down in one frame and up in the next. wait S: S seconds of frames. delete: a click
    /// on the delete button. slider sfx|volume|average V: moves that slider. Script.Method [arg]:
    /// calls a public method of a script, as a button or an input field of the scene would.
    /// </summary>
    public void Do(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        try
        {
            if (words[0] == "key")
            {
                KeyCode key = Enum.Parse<KeyCode>(arg);
                Input.keysDown.Add(key);
                Engine.Frame(FrameTime);
                Input.keysUp.Add(key);
            }
            else if (words[0] == "wait")
            {
                for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / FrameTime); i > 1; i--)
                {
                    Engine.Frame(FrameTime);
                }
            }
            else if (words[0] == "delete")
            {
                scene.deleteButton.onClick.Invoke();
            }
            else if (words[0] == "slider")
            {
                string[] slider = arg.Split(' ');
                scene.sliders[slider[0]].value = float.Parse(slider[1], CultureInfo.InvariantCulture);
            }
            else
            {
                string[] names = words[0].Split('.');
                MonoBehaviour script = scene.scripts.First(s => s.GetType().Name == names[0]);
                MethodInfo method = script.GetType().GetMethod(names[1]);
                object[] args = method.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        Engine.Frame(FrameTime);
        Show();
    }

    void Show()
    {
        foreach (IGrouping<string, string> sound in AudioSource.played.GroupBy(s => s))
        {
            Console.WriteLine("sound: " + sound.Key + (sound.Count() > 1 ? " x" + sound.Count() : ""));
        }
        AudioSource.played.Clear();
        foreach (string url in Application.openedURLs)
        {
            Console.WriteLine("open: " + url);
        }
        Application.openedURLs.Clear();
        foreach (KeyValuePair<string, string> item in State())
        {
            if (!shown.TryGetValue(item.Key, out string old) || old != item.Value)
                Console.WriteLine(item.Key + ": " + item.Value);
            shown[item.Key] = item.Value;
        }
        if (Application.quitting)
            Console.WriteLine("quit");
    }

    public Dictionary<string, string> State()
    {
        Dictionary<string, string> state = scene.texts.ToDictionary(t => t.gameObject.name, t => t.text);
        Transform list = scene.average.TimesList.transform;
        state["times"] = string.Join(", ", Enumerable.Range(1, list.childCount - 1).Select(i => list.GetChild(i).gameObject.GetComponentInChildren<Text>().text));
        state["hidden cube"] = string.Join(", ", Enumerable.Range(0, scene.timer.AllCubes.Length).Where(i => !scene.timer.AllCubes[i].activeSelf));
        state["inspection"] = scene.menu.Inspectiontoggle.isOn ? "on" : "off";
        state["camera"] = scene.menu.cam.backgroundColor.ToString();
        state["text colour"] = string.Join(", ", scene.menu.everyText.Select(t => t.color.ToString()).Distinct());
        scene.mixer.GetFloat("MusicVol", out float volume);
        state["MusicVol"] = volume.ToString("F2", CultureInfo.InvariantCulture);
        state["full screen"] = Screen.fullScreen ? "on" : "off";
        return state;
    }
}
