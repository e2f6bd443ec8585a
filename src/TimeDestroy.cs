/*
 * Button handler that removes the newest solve of the active cube: its list entry, its saved time
 * and the counts. It then refreshes the average, the solves text and the highscore.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeDestroy : MonoBehaviour
{
    public GameObject Timer;
    public GameObject AverageObj;
    public GameObject AverageList;
    public Button thisButton;

    private void Start()
    {
        thisButton.GetComponent<Button>().onClick.AddListener(ButtonOnClick);
    }
    void ButtonOnClick()
    {
        DestroyObj();
        FindObjectOfType<AudioManager>().Play("click-sound");
        AverageObj.GetComponent<Average>().AverageSetText(Timer.GetComponent<Timer>().cubesaveactive);
    }
    public void DestroyObj()
    {
        int currentcube = Timer.GetComponent<Timer>().cubesaveactive;
        // With no saved solves, nothing is removed.
        int lastsolve = PlayerPrefs.GetInt(currentcube + ".size");
        if (lastsolve <= 0)
            return;
        // Assumes the n-th solve sits at child index n of AverageList.
        Destroy(AverageList.transform.GetChild(lastsolve).gameObject);
        // The slot is reset to "0", then size and "total.<cube>" each drop by one.
        PlayerPrefs.SetString(currentcube + ".average." + PlayerPrefs.GetInt(currentcube + ".size"), "0");
        PlayerPrefs.SetInt(currentcube + ".size", PlayerPrefs.GetInt(currentcube + ".size") - 1);
        AverageObj.GetComponent<Average>().AverageSetText(currentcube);
        PlayerPrefs.SetInt("total." + currentcube, PlayerPrefs.GetInt("total." + currentcube) - 1);
        Timer.GetComponent<Timer>().TextSolves();
        Timer.GetComponent<Timer>().SetHighscore();
    }
}
