/*
 * Builds the whole scene in code: each script is added to its GameObject, and then every public
 * field is filled with new objects, texts and sliders, so that the first Engine.Frame, called by
 * Program's constructor, runs each Start with a complete scene. Every Text made through NewText is
 * also kept in texts, which Program.State reads by object name. Every slider is kept under its
 * lower-case name for Program's slider command. The scripts array is what Program.Do searches by
 * type name when a command names Script.Method.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene, built in code as Unity would load it: the objects that the scripts' public fields
/// name, every field filled, and the sliders joined to their handlers. Scripts start in the order
/// they are made here.
/// </summary>
public class Scene
{
    public Timer timer;
    public MinuteConverter converter;
    public ContactMenu menu;
    public Scramble scrambler;
    public Average average;
    public AudioManager audioManager;
    public SetVolume setVolume;
    public TimeDestroy timeDestroy;
    public MonoBehaviour[] scripts;
    public List<Text> texts = new List<Text>();
    public Dictionary<string, Slider> sliders = new Dictionary<string, Slider>();
    public AudioMixer mixer = new AudioMixer();
    public Button deleteButton;

    public Scene()
    {
        // Engine.objects is static, so without this a second Scene would leave the old scene's
        // scripts in every frame; the tests build a new Program to check restored prefs.
        Engine.objects.Clear();
        GameObject eventsystem = new GameObject("EventSystem");
        // AddComponent on an active object calls Awake at once, so these scripts wake before any
        // field below is set; only Start, in the first frame, sees the fields filled.
        timer = eventsystem.AddComponent<Timer>();
        converter = new GameObject("Converter").AddComponent<MinuteConverter>();
        menu = new GameObject("ContactMenu").AddComponent<ContactMenu>();
        scrambler = new GameObject("Scrambler").AddComponent<Scramble>();
        average = new GameObject("AverageObj").AddComponent<Average>();
        GameObject sound = new GameObject("AudioManager");
        // The AudioManager object stays inactive until its sounds and SFX slider are set, so its
        // Awake is held back until the SetActive(true) further down.
        sound.SetActive(false);
        audioManager = sound.AddComponent<AudioManager>();
        setVolume = new GameObject("SetVolume").AddComponent<SetVolume>();
        deleteButton = new GameObject("DeleteButton").AddComponent<Button>();
        timeDestroy = deleteButton.gameObject.AddComponent<TimeDestroy>();
        scripts = new MonoBehaviour[] { timer, converter, menu, scrambler, average, audioManager, setVolume, timeDestroy };

        timer.gamespeed = 1;
        timer.Clips = new[] { Clip("Track 1"), Clip("Track 2"), Clip("Track 3") };
        timer.Names = new[] { "Track 1", "Track 2", "Track 3" };
        timer.audiosource = eventsystem.AddComponent<AudioSource>();
        timer.Timertext = NewText("Timertext");
        timer.Highscoretext = NewText("Highscoretext");
        timer.Alerttext = NewText("Alerttext");
        timer.MusicText = NewText("MusicText");
        timer.Solvestext = NewText("Solvestext");
        timer.CubeCounter = NewText("CubeCounter");
        timer.Converter = converter.gameObject;
        timer.Eventsystem = eventsystem;
        timer.Scrambler = scrambler.gameObject;
        timer.AverageObj = average.gameObject;
        timer.spacebutton = new GameObject("spacebutton");
        timer.spacebutton2 = new GameObject("spacebutton2");
        timer.spacebutton2.SetActive(false);
        timer.spacebuttonactive = new GameObject("spacebuttonactive");
        timer.spacebuttonactive.SetActive(false);
        // Six cubes, indexed 0 to 5, which matches scrambler.totalcubes; Program.State lists the
        // indices of the inactive ones as the hidden cube.
        timer.AllCubes = new GameObject[6];
        for (int i = 0; i < timer.AllCubes.Length; i++)
        {
            timer.AllCubes[i] = new GameObject("Cube" + i);
        }
        timer.InputTexts = new[] { NewText("Label0"), NewText("Label1"), NewText("Label2") };

        converter.Currenttime = timer.Timertext;
        converter.Besttime = timer.Highscoretext;
        converter.MinSecText = NewText("MinSecText");
        converter.Eventsystem = eventsystem;

        scrambler.totalcubes = 6;
        scrambler.CodeText = NewText("CodeText");
        scrambler.CubeText = NewText("CubeText");

        average.AverageText = NewText("AverageText");
        average.TimesList = new GameObject("TimesList");
        average.lastTime = new GameObject("lastTime");
        // TimesList's first child is lastTime with its Time text under it; State reads children
        // from index 1 on, so this row never appears among the shown times.
        average.lastTime.transform.parent = average.TimesList.transform;
        Text rowText = new GameObject("Time").AddComponent<Text>();
        rowText.transform.parent = average.lastTime.transform;

        menu.minimumscramblesize = 10;
        menu.maximumscramblesize = 30;
        menu.InspectiontimeText = NewText("InspectiontimeText");
        menu.ScramblerSizeText = NewText("ScramblerSizeText");
        menu.DarkModeText = NewText("DarkModeText");
        menu.AverageOfText = NewText("AverageOfText");
        // ToArray takes a snapshot: every Text made by NewText up to here plus the row text. A
        // text made after this line would not be in everyText.
        menu.everyText = texts.Append(rowText).ToArray();
        // The average slider runs from 1 to 13 and starts at 5; the tests expect the value 13 to
        // show as all.
        menu.AverageOfslider = NewSlider("Average", 1, 13, 5, menu.Averageofslider);
        menu.Inspectiontoggle = new GameObject("Inspectiontoggle").AddComponent<Toggle>();
        menu.Inspectionblocker = new GameObject("Inspectionblocker");
        menu.Timer = eventsystem;
        menu.Average = average.gameObject;
        menu.cam = new GameObject("Main Camera").AddComponent<Camera>();
        menu.colorwhite = new Color(1f, 1f, 1f, 1f);
        menu.colorblack = new Color(0.2f, 0.2f, 0.2f, 1f);

        audioManager.sounds = new[] { NewSound("click-sound"), NewSound("alert-start"), NewSound("alert") };
        audioManager.SFXslider = NewSlider("SFX", 0f, 1f, 1f, audioManager.UpdateValue);
        sound.SetActive(true);

        // The volume slider's minimum is 0.0001, so a command value of 0 is clamped up to 0.0001.
        setVolume.Volumeslider = NewSlider("Volume", 0.0001f, 1f, 1f, setVolume.SetLevel);
        setVolume.mixer = mixer;

        timeDestroy.Timer = eventsystem;
        timeDestroy.AverageObj = average.gameObject;
        timeDestroy.AverageList = average.TimesList;
        timeDestroy.thisButton = deleteButton;
    }

    AudioClip Clip(string name)
    {
        // The clip name is what AudioSource.Play and Stop write into the played list, so it is the
        // text Program prints after sound:.
        return new AudioClip { name = name };
    }

    Text NewText(string name)
    {
        Text text = new GameObject(name).AddComponent<Text>();
        texts.Add(text);
        return text;
    }

    Slider NewSlider(string name, float min, float max, float value, UnityAction<float> handler)
    {
        Slider slider = new GameObject(name + "slider").AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        // The start value is set before the listener is added, so building the slider calls no
        // handler. Setting a slider to its current value later calls none either, since
        // Slider.value fires only on a change.
        slider.value = value;
        slider.onValueChanged.AddListener(handler);
        // Stored in lower case, so Average, SFX and Volume become the average, sfx and volume that
        // Program's slider command names.
        sliders[name.ToLower()] = slider;
        return slider;
    }

    Sound NewSound(string name)
    {
        // Each sound gets its own clip named like the sound, so the played list shows the sound's
        // name.
        return new Sound { name = name, clip = Clip(name), volume = 1f, pitch = 1f };
    }
}
