/*
 * Times cube solves with a space-bar cycle and keeps each cube's solve times, best time and solve
 * count in PlayerPrefs, while also running the music, alert and label widgets. The first space
 * release starts an inspection countdown and the music. A release during inspection cuts that
 * countdown to zero, and a release while timing stops the clock, saves the time and calls
 * Scramble.CubeCode(0). Records are keyed by cubesaveactive: "<cube>.size" counts the times,
 * "<cube>.average.<n>" stores each one as a string in slots 1 to size, "<cube>" holds the best
 * time and "total.<cube>" the solve count. HideOthers picks the cube and reloads its records into
 * Average, and Start calls it for cube 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public float gamespeed;
    /// <summary>
    /// Seconds of the running solve, in scaled time; StartTimer and HideOthers reset it to 0.
    /// </summary>
    float currenttime;
    public bool starttimer;
    /// <summary>
    /// Index of the selected cube, used as the prefix or suffix of every per-cube PlayerPrefs key.
    /// </summary>
    public int cubesaveactive;
    public Text Timertext;
    public Text Highscoretext;
    public Text Alerttext;
    public Text MusicText;
    public Text Solvestext;
    public Text CubeCounter;

    public GameObject Converter;
    public GameObject Eventsystem;
    public GameObject Scrambler;

    public GameObject spacebutton;
    public GameObject spacebutton2;
    public GameObject spacebuttonactive;
    public GameObject AverageObj;
    public GameObject[] AllCubes;

    public bool mute;

    int currentinputfield;
    public int alerttime;
    /// <summary>
    /// Which multiple of the alert interval is due next; it starts at 1.
    /// </summary>
    int alertmultiple;
    /// <summary>
    /// Seconds of inspection left; a value of 0 or less makes the next Update start the timer.
    /// </summary>
    float inspecttime;
    /// <summary>
    /// While true, none of the three space-release branches in Update runs.
    /// </summary>
    bool locked;
    /// <summary>
    /// True from the first space release until the countdown reaches zero and the timer starts.
    /// </summary>
    bool inspectiontimeactive;
    public bool solveswitchmode;

    public int index = 1;

    public AudioClip[] Clips;
    public string[] Names;
    public AudioSource audiosource;
    public Text[] InputTexts;



    void Start()
    {
        // A stored index outside the clip range is wrapped by UpdateMusic below.
        index = PlayerPrefs.GetInt("Index");

        starttimer = false;
        currenttime = 0;
        Timertext.GetComponent<Text>().text = "0,0";
        alertmultiple = 1;

        solveswitchmode = false;

        UpdateMusic();

        HideOthers(1);

        Alerttext.GetComponent<Text>().text = PlayerPrefs.GetInt("Alert").ToString();

        currentinputfield = 0;

        for (int m = 0; m < InputTexts.Length; m++)
        {
            SetTexts(m);
        }
    }

    /// <summary>
    /// An empty stored string, which is also what a missing key returns, shows the placeholder
    /// "Text" instead.
    /// </summary>
    public void SetTexts(int inputfield)
    {
        string key = "text." + inputfield;
        InputTexts[inputfield].GetComponent<Text>().text = PlayerPrefs.GetString(key);

        if (PlayerPrefs.GetString(key) == "")
        {
            InputTexts[inputfield].GetComponent<Text>().text = "Text";
        }
    }

    public void SetAverages()
    {
        // Replays stored slots 1 through size into Average. Each pass also calls AddSolves, which
        // adds 1 to "total.<cube>".
        for (int m = 1; m <= PlayerPrefs.GetInt(cubesaveactive.ToString() + ".size"); m++)
        {
            AverageObj.GetComponent<Average>().CreateTime(float.Parse(PlayerPrefs.GetString(cubesaveactive.ToString() + ".average." + m)), cubesaveactive);
            AddSolves();
        }

        AverageObj.GetComponent<Average>().AverageSetText(cubesaveactive);
        SetHighscore();
    }



    public void UpdateTime()
    {
        // With the converter off, both labels show seconds to one decimal. With it on, the raw
        // current and best times go to MinuteConverter instead.
        if (Converter.GetComponent<MinuteConverter>().active == false)
        {
            Timertext.GetComponent<Text>().text = currenttime.ToString("F1");
            Highscoretext.GetComponent<Text>().text = PlayerPrefs.GetFloat(cubesaveactive.ToString()).ToString("F1");
        }
        else if (Converter.GetComponent<MinuteConverter>().active == true)
        {
            Converter.GetComponent<MinuteConverter>().stoppedtime = currenttime;
            Converter.GetComponent<MinuteConverter>().besttime = PlayerPrefs.GetFloat(cubesaveactive.ToString());
        }
    }

    public void ChangeIndexRight()
    {
        index++;
        PlayerPrefs.SetInt("Index", index);
        UpdateMusic();
    }
    public void ChangeIndexLeft()
    {
        index--;
        PlayerPrefs.SetInt("Index", index);
        UpdateMusic();
    }

    /// <summary>
    /// Wraps by a single Clips.Length. With 4 clips, 4 becomes 0 and -1 becomes 3. The loop then
    /// shows the name whose position equals index.
    /// </summary>
    void UpdateMusic()
    {
        if (index >= Clips.Length)
            index = index - Clips.Length;
        else if (index < 0)
            index = index + Clips.Length;
        for (int m = 0; m < Names.Length; m++)
        {
            if (m == index)
                MusicText.GetComponent<Text>().text = Names[m];
        }
        alertmultiple = 1;
    }

    public void Play()
    {
        audiosource.clip = Clips[index];
        audiosource.Play();
    }

    public void Stop()
    {
        audiosource.clip = Clips[index];
        audiosource.Stop();
    }

    void Update()
    {
        // Time.timeScale is reapplied every frame. Time.deltaTime scales with it, so both the
        // countdown and the solve time run at gamespeed, and 0 freezes them.
        Time.timeScale = gamespeed;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Quit();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            ChangeIndexLeft();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            ChangeIndexRight();
        }
        if (Input.GetKeyDown(KeyCode.RightControl))
        {
            FullScreen();
        }
        // Only one of these branches runs per frame. Which one runs depends on whether inspection
        // or timing is under way.
        if (Input.GetKeyUp(KeyCode.Space) && starttimer == false && locked == false && inspectiontimeactive == false)
        {
            FindObjectOfType<AudioManager>().Play("click-sound");
            SetBeforeTimer(0);
            spacebutton.SetActive(false);
            spacebutton2.SetActive(true);
            Play();
            alertmultiple = 1;
        }
        else if (Input.GetKeyUp(KeyCode.Space) && starttimer == false && locked == false && inspectiontimeactive == true)
        {
            FindObjectOfType<AudioManager>().Play("click-sound");
            SetBeforeTimer(1);
            spacebutton2.SetActive(false);
            spacebuttonactive.SetActive(true);
            alertmultiple = 1;
        }
        else if (Input.GetKeyUp(KeyCode.Space) && starttimer == true && locked == false)
        {
            FindObjectOfType<AudioManager>().Play("click-sound");
            spacebutton.SetActive(true);
            spacebuttonactive.SetActive(false);
            Stop();
            SaveTimer();
            AddSolves();
            Scrambler.GetComponent<Scramble>().CubeCode(0);
            alertmultiple = 1;
        }


        if (inspectiontimeactive == true)
        {
            if (inspecttime > 0)
            {
                inspecttime -= Time.deltaTime;
                Timertext.GetComponent<Text>().text = inspecttime.ToString("F1");
            }
            else if (inspecttime <= 0)
            {
                spacebutton2.SetActive(false);
                spacebuttonactive.SetActive(true);
                if (int.Parse(PlayerPrefs.GetString("Inspect")) > 0 && PlayerPrefs.GetInt("InspToggle") == 1)
                    FindObjectOfType<AudioManager>().Play("alert-start");
                StartTimer();
                inspectiontimeactive = false;
            }
        }
        // On the frame StartTimer runs, this block already adds that frame's deltaTime.
        if (starttimer == true && inspectiontimeactive == false)
        {
            currenttime += Time.deltaTime;
            Timertext.GetComponent<Text>().text = currenttime.ToString("F1");
        }

        // The time is rounded to one decimal and compared with the next multiple of the alert
        // interval. After each match alertmultiple moves to the next multiple, so with Alert 30
        // the alert sounds at 30.0, then 60.0. Every space press and music change sets it back to 1.
        if (PlayerPrefs.GetInt("Alert") > 0 && Mathf.Round(currenttime * 10) / 10 == PlayerPrefs.GetInt("Alert") * alertmultiple)
        {
            FindObjectOfType<AudioManager>().Play("alert");
            alertmultiple++;
        }
    }
    public void SetBeforeTimer(int mode)
    {
        // With inspection off, inspecttime is 0. The timer then starts in the same frame as the
        // first release.
        if (mode == 0)
        {
            if (PlayerPrefs.GetInt("InspToggle") == 1)
                inspecttime = int.Parse(PlayerPrefs.GetString("Inspect"));
            else if (PlayerPrefs.GetInt("InspToggle") == 0)
                inspecttime = 0;

            inspectiontimeactive = true;
        }
        else if (mode == 1)
        {
            inspecttime = 0;
            inspectiontimeactive = true;
        }
    }

    public void AddSolves()
    {
        PlayerPrefs.SetInt("total." + cubesaveactive.ToString(), PlayerPrefs.GetInt("total." + cubesaveactive.ToString()) + 1);
        TextSolves();
    }

    public void TotalSolves()
    {
        solveswitchmode = !solveswitchmode;
        if (solveswitchmode == true)
        {
            int total = 0;

            // Sums "total.0" through "total.<AllCubes.Length>", one key more than there are cubes.
            for (int m = 0; m <= AllCubes.Length; m++)
            {
                total = total + PlayerPrefs.GetInt("total." + m);
            }
            Solvestext.GetComponent<Text>().text = total.ToString();
        }
        else if (solveswitchmode == false)
        {
            TextSolves();
        }
    }

    public void TextSolves()
    {
        Solvestext.GetComponent<Text>().text = PlayerPrefs.GetInt("total." + cubesaveactive.ToString()).ToString();
    }

    public void SetHighscore()
    {
        // Starts from slot 1 and keeps the smallest time. With 12.3, 9.8 and 10.1 stored, 9.8 is
        // saved and shown as "9.80". With no times, 0 is saved.
        float highscore = 0;
        if (PlayerPrefs.GetInt(cubesaveactive.ToString() + ".size") > 0)
            highscore = float.Parse(PlayerPrefs.GetString(cubesaveactive.ToString() + ".average." + 1));
        
        for (int m = 1; m <= PlayerPrefs.GetInt(cubesaveactive.ToString() + ".size"); m++)
		{
            if(highscore >= float.Parse(PlayerPrefs.GetString(cubesaveactive.ToString() + ".average." + m)))
                highscore = float.Parse(PlayerPrefs.GetString(cubesaveactive.ToString() + ".average." + m));
        }
        PlayerPrefs.SetFloat(cubesaveactive.ToString(), highscore);
        Highscoretext.GetComponent<Text>().text = highscore.ToString("F2");
    }

    public void HideOthers(int currentcube)
    {
        // The chosen cube is switched off again after each activation. So after the loop, every
        // cube except AllCubes[currentcube] is active.
        for(int x = 0; x < AllCubes.Length; x++)
        {
            AllCubes[x].SetActive(true);
            AllCubes[currentcube].SetActive(false);
        }
        cubesaveactive = currentcube;
        // The Average display is cleared before SetAverages refills it, so the old cube's entries
        // are dropped.
        currenttime = 0;
        Solvestext.GetComponent<Text>().text = PlayerPrefs.GetInt("total." + cubesaveactive.ToString()).ToString();
        AverageObj.GetComponent<Average>().DeleteAverages();

        SetAverages();
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void FullScreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

    public void StartTimer()
    {
        starttimer = true;
        currenttime = 0;
    }

    /// <summary>
    /// Setting size to 0 is enough, because slots past size are never read. DeleteAverages sets
    /// the solve total to 0 as well.
    /// </summary>
    public void ResetRecord()
    {
        PlayerPrefs.SetInt(cubesaveactive.ToString() + ".size",  0);
        AverageObj.GetComponent<Average>().DeleteAverages();
        SetAverages();
        TextSolves();
    }

    public void SaveTimer()
    {
        // Size goes up first, so the new time lands in the next slot. With size 4, it is stored as
        // "<cube>.average.5". AverageSetText and SetHighscore then include it.
        PlayerPrefs.SetInt(cubesaveactive.ToString() + ".size", PlayerPrefs.GetInt(cubesaveactive.ToString() + ".size") + 1);
        PlayerPrefs.SetString(cubesaveactive.ToString() + ".average." + PlayerPrefs.GetInt(cubesaveactive.ToString() + ".size"), currenttime.ToString());
        AverageObj.GetComponent<Average>().AverageSetText(cubesaveactive);
        SetHighscore();
        // The time handed to Average is read back from the string just stored, not taken from
        // currenttime.
        AverageObj.GetComponent<Average>().CreateTime(float.Parse(PlayerPrefs.GetString(cubesaveactive.ToString() + ".average." + PlayerPrefs.GetInt(cubesaveactive.ToString() + ".size"))), cubesaveactive);
        Converter.GetComponent<MinuteConverter>().stoppedtime = currenttime;
        Converter.GetComponent<MinuteConverter>().besttime = PlayerPrefs.GetFloat(cubesaveactive.ToString());
        // Cleared last, so the next space release starts a fresh inspection instead of stopping
        // again.
        starttimer = false;
    }

    public void ChangesAverage()
    {
        // Sets the solve count to the number of stored times for this cube.
        PlayerPrefs.SetInt("total." + cubesaveactive.ToString(), PlayerPrefs.GetInt(cubesaveactive.ToString() + ".size"));
        Solvestext.GetComponent<Text>().text = PlayerPrefs.GetInt("total." + cubesaveactive.ToString()).ToString();
    }

    public void BlockSpaceBar(int mode)
    {
        // Only 0 unlocks and only 1 locks; any other value leaves locked unchanged.
        if (mode == 0)
            locked = false;
        else if (mode == 1)
            locked = true;
    }

    public void SetcurrentInputField(int x)
    {
        currentinputfield = x;
    }

    public void ChangeText(string newtext)
    {
        InputTexts[currentinputfield].GetComponent<Text>().text = newtext;
        // Stored under "text.<n>", the key SetTexts reads at start, so the label survives
        // restarts.
        PlayerPrefs.SetString("text." + currentinputfield.ToString(), newtext);
    }

    public void Alert(string interval)
    {
        // The text must parse as an integer. A value of 0 turns the interval alert in Update off.
        alerttime = int.Parse(interval);
        PlayerPrefs.SetInt("Alert", alerttime);
        Alerttext.GetComponent<Text>().text = PlayerPrefs.GetInt("Alert").ToString();
    }
}
