/*
 * Keeps the on-screen list of solve times and the average label. Times are read from PlayerPrefs
 * keys "<cube>.average.<n>" for n from 1 to "<cube>.size".
 */
using UnityEngine;
using UnityEngine.UI;

public class Average : MonoBehaviour
{
    public Text AverageText;
    public GameObject lastTime;
    public GameObject TimesList;

    public void CreateTime(float savingtime, int currentcube)
    {
        // Clones the template entry into its own parent and resets the scale so the copy matches.
        GameObject clone = Instantiate(lastTime, lastTime.transform.parent);
        clone.transform.localScale = new Vector3(1f, 1f, 1f);
        clone.GetComponentInChildren<Text>().text = savingtime.ToString("F2");
    }
    public void DeleteAverages()
    {
        // Child 0 is kept. Destroy is deferred to the end of the frame, so childCount and the
        // indices stay fixed during the loop.
        for (int i = 1; i < TimesList.transform.childCount; i++)
        {
            Destroy(TimesList.transform.GetChild(i).gameObject);
        }
        int currentcube = FindObjectOfType<Timer>().cubesaveactive;
        PlayerPrefs.SetInt("total." + currentcube, 0);
    }
    public void AverageSetText(int currentcube)
    {
        int skippedtimes = 0;
        if (PlayerPrefs.GetInt("Averageof") <= 12 && PlayerPrefs.GetInt(currentcube + ".size") >= PlayerPrefs.GetInt("Averageof"))
        {
            // Example: with Averageof 5 and size 8, 3 entries are skipped, so entries 8 down to 4
            // are averaged. With 13 ("all"), or with fewer saved times than Averageof, every entry
            // is averaged.
            skippedtimes = PlayerPrefs.GetInt(currentcube + ".size") - PlayerPrefs.GetInt("Averageof");
        }
        else
        {
            skippedtimes = 0;
        }
        float combinetime = 0;
        int combinecount = 0;
        for (int i = PlayerPrefs.GetInt(currentcube + ".size"); i > skippedtimes; i--)
        {
            combinetime += float.Parse(PlayerPrefs.GetString(currentcube + ".average." + i));
            combinecount++;
        }
        // With no entries the label shows 0.00.
        if (combinecount > 0)
            combinetime /= combinecount;
        AverageText.GetComponent<Text>().text = combinetime.ToString("F2");
    }
}
