/*
 * Builds a random cube scramble. CubeCode picks the puzzle from a stored index, which sets how
 * many entries of the move table may be drawn. ScrambleCode then draws "ScrambleMode" moves into
 * CodeText and also saves the text in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scramble : MonoBehaviour
{
    private int maxmoves;
    private int cubeart;
    private int cubemoves;
    public int totalcubes;
    private int lastmove;
    private string scrambletext;
    public Text CodeText;
    public Text CubeText;

    /// <summary>
    /// Each layer has three consecutive entries, so index / 3 names the layer. The first 18 entries
    /// are outer faces, 36 add wide turns, and 54 add third-layer turns.
    /// </summary>
    private static readonly string[] moves =
    {
        "R", "R'", "R²", "L", "L'", "L²", "U", "U'", "U²",
        "D", "D'", "D²", "F", "F'", "F²", "B", "B'", "B²",
        "Rw", "Rw'", "Rw²", "Lw", "Lw'", "Lw²", "Uw", "Uw'", "Uw²",
        "Dw", "Dw'", "Dw²", "Fw", "Fw'", "Fw²", "Bw", "Bw'", "Bw²",
        "3Rw", "3Rw'", "3Rw²", "3Lw", "3Lw'", "3Lw²", "3Uw", "3Uw'", "3Uw²",
        "3Dw", "3Dw'", "3Dw²", "3Fw", "3Fw'", "3Fw²", "3Bw", "3Bw'", "3Bw²"
    };

    void Start()
    {
        CubeCode(0);
    }
    public void CubeCode(int mode)
    {
        // The "MaxMoves" key stores the cube index, 1 to totalcubes; 0 means unset and becomes 1.
        if(PlayerPrefs.GetInt("MaxMoves") == 0)
        {
            PlayerPrefs.SetInt("MaxMoves", 1);
        }
        cubeart = PlayerPrefs.GetInt("MaxMoves");
        if (mode == 1)
        {
            // Mode 1 steps back, wrapping 1 to totalcubes. Mode 2 steps forward, wrapping past
            // totalcubes to 1. Mode 0 keeps the index.
            cubeart-= 1;
            if (cubeart <= 0)
            {
                cubeart = totalcubes;
            }
        }
        else if (mode == 2)
        {
            cubeart+= 1;
            if (cubeart > totalcubes)
            {
                cubeart= 1;
            }
        }
        PlayerPrefs.SetInt("MaxMoves", cubeart);
        switch(cubeart)
        {
            case 1:
                CubeText.GetComponent<Text>().text = "2x2";
                maxmoves = 18;
                break;
            case 2:
                CubeText.GetComponent<Text>().text = "3x3";
                maxmoves = 18;
                break;
            case 3:
                CubeText.GetComponent<Text>().text = "4x4";
                maxmoves = 36;
                break;
            case 4:
                CubeText.GetComponent<Text>().text = "5x5";
                maxmoves = 36;
                break;
            case 5:
                CubeText.GetComponent<Text>().text = "6x6";
                maxmoves = 54;
                break;
            case 6:
                CubeText.GetComponent<Text>().text = "7x7";
                maxmoves = 54;
                break;
        }
        ScrambleCode();
    }
    public void ScrambleCode()
    {
        scrambletext = "";
        // The first drawn move is also compared with this random pick.
        lastmove = Random.Range(0, maxmoves);
        PlayerPrefs.SetString("ScrambleCode", scrambletext);
        for (int i = 0; i < PlayerPrefs.GetInt("ScrambleMode"); i++)
        {
            int randommove = Random.Range(0, maxmoves);
            // a move may not turn the same layer as the one before it
            if (randommove < moves.Length && randommove / 3 != lastmove / 3)
            {
                lastmove = randommove;
                scrambletext += moves[randommove] + " ";
                PlayerPrefs.SetString("ScrambleCode", scrambletext);
            }
            else
            {
                // A rejected draw repeats this iteration, so exactly the set number of moves is
                // accepted. Example: "U'" (index 7, layer 2) right after "U²" (index 8, layer 2)
                // is rejected.
                i -= 1;
            }
            CodeText.GetComponent<Text>().text = PlayerPrefs.GetString("ScrambleCode");
        }
    }
}
