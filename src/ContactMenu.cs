/*
 * Settings screen that loads saved preferences into the UI on Start and handles the buttons and
 * sliders for inspection, scramble length, averaging window and dark mode. Each choice is written
 * back to PlayerPrefs. Changes to the averaging window or the theme also call into Average and
 * Timer on their GameObjects so their displays update.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContactMenu : MonoBehaviour
{
    public int scramblesize;
    public int maximumscramblesize;
    public int minimumscramblesize;
    public bool darkmode;
    public Text InspectiontimeText;
    public Text ScramblerSizeText;
    public Text DarkModeText;
    public Text AverageOfText;
    public Text[] everyText;
    public Slider AverageOfslider;

    /// <summary>
    /// Text colours that DarkMode applies to everyText.
    /// </summary>
    private Color fontwhite = new Color(0.9f, 0.9f, 0.9f, 1f);
    private Color fontblack = new Color(0.1f, 0.1f, 0.1f, 1f);

    public Toggle Inspectiontoggle;
    public GameObject Inspectionblocker;
    public GameObject Timer;
    public GameObject Average;
    public Camera cam;
    public Color colorwhite;
    public Color colorblack;

    void Start()
    {
        // Only stored values 0 and 1 set the toggle; any other value leaves it as configured.
        if (PlayerPrefs.GetInt("InspToggle") == 0)
        {
            Inspectiontoggle.isOn = false;
            Inspectionblocker.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("InspToggle") == 1)
        {
            Inspectiontoggle.isOn = true;
            Inspectionblocker.SetActive(false);
        }
        InspectiontimeText.GetComponent<Text>().text = PlayerPrefs.GetString("Inspect");
        // An unset or empty inspection time is shown and saved as "0".
        if(PlayerPrefs.GetString("Inspect") == "")
        {
            InspectiontimeText.GetComponent<Text>().text = "0";
            PlayerPrefs.SetString("Inspect", "0");
        }
        // Mode 0 only loads and shows the saved scramble length.
        Scramble(0);
        AverageOfslider.value = PlayerPrefs.GetInt("Averageof");
        AverageOfText.GetComponent<Text>().text = PlayerPrefs.GetInt("Averageof").ToString();
        // 13 is the slider's "all" setting; AverageSetText then averages every saved time.
        if(PlayerPrefs.GetInt("Averageof") == 13)
        {
            AverageOfText.GetComponent<Text>().text = "all";
        }
        // Starting from light means a saved 1 flips the theme to dark, while a saved 0 leaves it
        // light.
        darkmode = false;
        DarkMode(PlayerPrefs.GetInt("DarkMode"));
    }

    /// <summary>
    /// Stores the averaging window and recomputes the average label for the active cube.
    /// </summary>
    public void Averageofslider(float slidervalue)
    {
        PlayerPrefs.SetInt("Averageof", (int)slidervalue);
        AverageOfText.GetComponent<Text>().text = slidervalue.ToString();
        if (slidervalue == 13f)
        {
            AverageOfText.GetComponent<Text>().text = "all";
        }
        Average.GetComponent<Average>().AverageSetText(Timer.GetComponent<Timer>().cubesaveactive);
    }

    public void DarkMode(int mode)
    {
        // Only mode 1 toggles; any other mode reapplies the current theme.
        if (mode == 1)
        {
            darkmode = !darkmode;
        }
        if (!darkmode)
        {
            PlayerPrefs.SetInt("DarkMode", 0);
            cam.backgroundColor = colorwhite;
            for (int i = 0; i < everyText.Length; i++)
            {
                everyText[i].GetComponent<Text>().color = fontblack;
            }
            DarkModeText.GetComponent<Text>().text = "whitemode";
        }
        else if (darkmode)
        {
            PlayerPrefs.SetInt("DarkMode", 1);
            cam.backgroundColor = colorblack;
            for (int i = 0; i < everyText.Length; i++)
            {
                everyText[i].GetComponent<Text>().color = fontwhite;
            }
            DarkModeText.GetComponent<Text>().text = "darkmode";
        }
        // Every theme change clears the times list and then calls Timer.SetAverages.
        Average.GetComponent<Average>().DeleteAverages();
        Timer.GetComponent<Timer>().SetAverages();
    }
    public void Scramble(int mode)
    {
        // A stored 0 means unset and defaults to 10 moves.
        if (PlayerPrefs.GetInt("ScrambleMode") == 0)
        {
            PlayerPrefs.SetInt("ScrambleMode", 10);
            scramblesize = PlayerPrefs.GetInt("ScrambleMode");
        }
        else
        {
            scramblesize = PlayerPrefs.GetInt("ScrambleMode");
        }
        if (mode == 0)
        {
            ScramblerSizeText.GetComponent<Text>().text = PlayerPrefs.GetInt("ScrambleMode").ToString();
        }
        else if (mode == 1)
        {
            // Steps down by 10 and wraps. With minimum 10 and maximum 50, 10 becomes 0, which is
            // below the minimum, so it jumps to 50.
            scramblesize -= 10;
            if (scramblesize < minimumscramblesize)
            {
                scramblesize = maximumscramblesize;
            }
            PlayerPrefs.SetInt("ScrambleMode", scramblesize);
            ScramblerSizeText.GetComponent<Text>().text = PlayerPrefs.GetInt("ScrambleMode").ToString();
        }
        else if (mode == 2)
        {
            // Going past the maximum wraps to the minimum.
            scramblesize += 10;
            if (scramblesize > maximumscramblesize)
            {
                scramblesize = minimumscramblesize;
            }
            PlayerPrefs.SetInt("ScrambleMode", scramblesize);
            ScramblerSizeText.GetComponent<Text>().text = PlayerPrefs.GetInt("ScrambleMode").ToString();
        }
    }
    public void ToggleInsp()
    {
        // Flips the toggle itself; the blocker is active whenever inspection is off.
        Inspectiontoggle.isOn = !Inspectiontoggle.isOn;
        if (!Inspectiontoggle.isOn)
        {
            PlayerPrefs.SetInt("InspToggle", 0);
            Inspectionblocker.SetActive(true);
        }
        else if (Inspectiontoggle.isOn)
        {
            PlayerPrefs.SetInt("InspToggle", 1);
            Inspectionblocker.SetActive(false);
        }
    }
    public void InspectionTime(string insptime)
    {
        InspectiontimeText.GetComponent<Text>().text = insptime;
        PlayerPrefs.SetString("Inspect", insptime);
        // Empty input is replaced by "0" in both the preference and the label.
        if(PlayerPrefs.GetString("Inspect") == "")
        {
            PlayerPrefs.SetString("Inspect", "0");
            InspectiontimeText.GetComponent<Text>().text = "0";
        }
    }
    /// <summary>
    /// Insta, Mail and Website each pass a fixed link to Application.OpenURL.
    /// </summary>
    public void Insta()
    {
        Application.OpenURL("https://www.instagram.com/example.maker");
    }
    public void Mail()
    {
        Application.OpenURL("mailto:contact@maker.example?subject=Email&body=from Unity");
    }
    public void Website()
    {
        Application.OpenURL("http://www.maker.example");
    }
}
