/*
 * Turns the stopped and best times from seconds into minute:second text while the Tab key has
 * minute mode switched on. Update strips one minute per frame from stoppedtime and besttime while
 * the Timer on the Eventsystem object is not running. Rewrite then shows both, and ResetVars
 * zeroes all the state, which stops the conversion until stoppedtime is set positive again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinuteConverter : MonoBehaviour
{
    public bool active;
    public float stoppedtime;
    public float besttime;
    private float currentsec;
    private float currentmin;
    private float bestsec;
    private float bestmin;
    private bool current;
    private bool best;
    public Text MinSecText;
    public Text Currenttime;
    public Text Besttime;

    public GameObject Eventsystem;
    void Start()
    {
        active = false;
        MinSecText.GetComponent<Text>().text = "in seconds";
        ResetVars();
    }

    public void ActivateScript()
    {
        active = !active;
        if (active)
        {
            MinSecText.GetComponent<Text>().text = "in minutes";
        }
        else if (!active)
        {
            MinSecText.GetComponent<Text>().text = "in seconds";
        }
    }
    public void ResetVars()
    {
        current = false;
        best = false;
        stoppedtime = 0;
        besttime = 0;
        currentmin = 0;
        currentsec = 0;
        bestmin = 0;
        bestsec = 0;
    }
    public void Quickenable()
    {
        Eventsystem.GetComponent<Timer>().UpdateTime();
        // A positive value makes Update's conversion branch run on the following frames while
        // minute mode is active.
        stoppedtime = 0.1f;
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            ActivateScript();
            Eventsystem.GetComponent<Timer>().UpdateTime();
        }
        if (active)
        {
            if (!Eventsystem.GetComponent<Timer>().starttimer && stoppedtime > 0)
            {
                // Example: 125.3 takes three frames: 65.3 with one minute, then 5.3 with two, then
                // seconds 5.3, shown as "2:5.30".
                if (stoppedtime >= 60)
                {
                    stoppedtime -= 60;
                    currentmin++;
                }
                else
                {
                    currentsec = stoppedtime;
                    current = true;
                }
                if (besttime >= 60)
                {
                    besttime -= 60;
                    bestmin++;
                }
                else
                {
                    bestsec = besttime;
                    best = true;
                }
                // Waits until both times have reached their seconds part, since they may need
                // different numbers of frames.
                if (current && best)
                {
                    Rewrite();
                }
            }
        }
    }
    public void Rewrite()
    {
        Currenttime.GetComponent<Text>().text = currentmin + ":" + currentsec.ToString("F2");
        Besttime.GetComponent<Text>().text = bestmin + ":" + bestsec.ToString("F2");
        ResetVars();
    }
}
