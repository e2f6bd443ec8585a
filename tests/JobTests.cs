/*
 * Drives Program through its command strings and reads the results from Program.State, the
 * captured console output and PlayerPrefs. xUnit makes a new instance for each test, and its
 * constructor wipes the prefs, points Console at a StringWriter and builds a new Program, so the
 * constructor's first Show lands in output too. Solve wraps a press, a wait and a second press.
 * Start runs the built example as its own process in a chosen folder, to check what survives a
 * restart.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the timer, run through the start's scene, commands and frames; then the rules
/// that the jobs rest on. Each test starts from empty prefs.
/// </summary>
public class JobTests
{
    StringWriter output = new StringWriter();
    Program program;

    public JobTests()
    {
        // The prefs are static and backed by a file in the working folder, so they must be wiped
        // before the Program is built or an earlier test's values would be restored.
        PlayerPrefs.DeleteAll();
        // Output is redirected before the Program is made because its constructor already prints
        // the first state.
        Console.SetOut(output);
        program = new Program();
    }

    void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            program.Do(line);
        }
    }

    // A solve lasts the wait and two frames more: the release that starts it and the press that stops it.
    void Solve(string wait)
    {
        // Worked example: wait 0.96 rounds to 48 frames (47 in Do's loop plus Do's closing frame).
        // With the release frame and the press frame that makes 50 frames of 0.02 s, so the time
        // is 1.00. Likewise wait 2 gives 102 frames, so 2.04.
        Do("key Space", "wait " + wait, "key Space");
    }

    string Shown(string name)
    {
        // Reads State afresh, so unchanged values are returned too; Show prints only values that
        // changed.
        return program.State()[name];
    }

    static string Start(string folder, string input)
    {
        // The child's working folder is where its PlayerPrefs.txt is read and written, so two runs
        // in one folder share prefs.
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using Process process = Process.Start(info);
        process.StandardInput.Write(input);
        // Closing input makes Console.ReadLine return null, which ends Main's loop.
        process.StandardInput.Close();
        // Output is read to its end before WaitForExit, so the child cannot block on a full output
        // pipe.
        string shown = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return shown;
    }

    [Fact]
    public void RestoreOnStart()
    {
        // A new empty folder means the first run starts with no prefs file.
        string folder = Directory.CreateTempSubdirectory().FullName;
        Start(folder, "key Space\nwait 2\nkey Space\nTimer.Alert 30\nkey RightArrow\nslider volume 0.1\nslider sfx 0.5\n"
            + "slider average 13\nContactMenu.Scramble 2\nContactMenu.ToggleInsp\nContactMenu.InspectionTime 5\n"
            + "ContactMenu.DarkMode 1\nTimer.SetcurrentInputField 1\nTimer.ChangeText Hi\n");
        // The second run's Show starts with an empty shown map, so it prints every state line;
        // each restored value must appear among them.
        string second = Start(folder, "key Space\n");
        foreach (string line in new[] { "times: 2.04", "AverageText: 2.04", "Highscoretext: 2.04", "Solvestext: 1", "Label0: Text",
            "Label1: Hi", "Alerttext: 30", "MusicText: Track 2", "inspection: on", "InspectiontimeText: 5",
            "ScramblerSizeText: 20", "AverageOfText: all", "DarkModeText: darkmode", "MusicVol: -20.00", "click-sound (volume 0.5)" })
        {
            Assert.Contains(line + "\n", second);
        }
    }

    [Fact]
    public void TimeASolve()
    {
        string scramble = Shown("CodeText");
        Do("key Space", "wait 1");
        // Two frames from the key command plus 50 from the wait have passed; the running timer is
        // expected to show one decimal.
        Assert.Equal("1.0", Shown("Timertext"));
        Do("wait 1", "key Space");
        Assert.Equal("2.04", Shown("times"));
        Assert.Equal("2.04", Shown("AverageText"));
        Assert.Equal("2.04", Shown("Highscoretext"));
        Assert.Equal("1", Shown("Solvestext"));
        Assert.NotEqual(scramble, Shown("CodeText"));
        Assert.Equal(1, PlayerPrefs.GetInt("1.size"));
        // On start the click sound comes just before the track plays; on stop it comes just before
        // the track stops.
        Assert.Contains("sound: click-sound (volume 0)\nsound: Track 1 (volume 1)\n", output.ToString());
        Assert.Contains("sound: click-sound (volume 0)\nsound: Track 1 stopped\n", output.ToString());
    }

    [Fact]
    public void InspectionCountdown()
    {
        Do("ContactMenu.ToggleInsp", "ContactMenu.InspectionTime 5", "key Space", "wait 1");
        // Five seconds of inspection with one gone shows 4.0, and the timer itself has not
        // started.
        Assert.Equal("4.0", Shown("Timertext"));
        Assert.False(program.scene.timer.starttimer);
        Do("wait 4.1");
        Assert.True(program.scene.timer.starttimer);
        Assert.Contains("sound: alert-start", output.ToString());
    }

    [Fact]
    public void SpaceDuringInspectionSkipsItAndAnEmptyTimeIsZero()
    {
        // A second Space during the countdown starts the timer at once.
        Do("ContactMenu.ToggleInsp", "ContactMenu.InspectionTime 5", "key Space", "wait 1", "key Space");
        Assert.True(program.scene.timer.starttimer);
        // With no argument, Do passes the empty string; the tests expect it to be shown and stored
        // as 0.
        Do("key Space", "ContactMenu.InspectionTime");
        Assert.Equal("0", Shown("InspectiontimeText"));
        Assert.Equal("0", PlayerPrefs.GetString("Inspect"));
    }

    [Fact]
    public void IntervalAlert()
    {
        Do("wait 1");
        Assert.DoesNotContain("sound: alert (", output.ToString());
        Do("Timer.Alert 30");
        Solve("61");
        // Alerts fall at 30 and 60 seconds, both within the single wait 61 command, so Show groups
        // them into one line with x2.
        Assert.Contains("sound: alert (volume 0) x2\n", output.ToString());
    }

    [Fact]
    public void AnAlertThatIsNoWholeNumberThrowsAndKeepsTheStoredOne()
    {
        Do("Timer.Alert 30");
        // Called directly rather than through Do, so the exception reaches Assert instead of being
        // logged by Do's catch.
        Assert.Throws<FormatException>(() => program.scene.timer.Alert("2.5"));
        Assert.Equal(30, PlayerPrefs.GetInt("Alert"));
        Assert.Equal("30", Shown("Alerttext"));
    }

    [Fact]
    public void MusicTrackWrapsBothWaysAndComesBack()
    {
        // Going left from Track 1 wraps to Track 3, and going right from Track 3 wraps back to
        // Track 1.
        Do("key LeftArrow");
        Assert.Equal("Track 3", Shown("MusicText"));
        Do("Timer.ChangeIndexRight");
        Assert.Equal("Track 1", Shown("MusicText"));
        Do("key RightArrow", "Timer.ChangeIndexRight", "Timer.ChangeIndexLeft");
        // A new Program keeps the static prefs, so right, right and left from Track 1 are restored
        // as Track 2.
        program = new Program();
        Assert.Equal("Track 2", Shown("MusicText"));
    }

    [Fact]
    public void MusicVolume()
    {
        Do("slider volume 0.1");
        // The expected -20.00 equals 20 × log10(0.1).
        Assert.Equal("-20.00", Shown("MusicVol"));
        program = new Program();
        Assert.Equal("-20.00", Shown("MusicVol"));
    }

    [Fact]
    public void SoundEffectVolume()
    {
        Do("slider sfx 0.5");
        program = new Program();
        Assert.All(program.scene.audioManager.sounds, s => Assert.Equal(0.5f, s.source.volume));
    }

    [Fact]
    public void ChooseTheCube()
    {
        Solve("1");
        Do("Timer.HideOthers 2");
        // Only Cube2 is inactive, and its record is empty; switching back to cube 1 brings back
        // the earlier 1.04.
        Assert.Equal("2", Shown("hidden cube"));
        Assert.Equal("", Shown("times"));
        Assert.Equal("0", Shown("Solvestext"));
        Do("Timer.HideOthers 1");
        Assert.Equal("1.04", Shown("times"));
        Assert.Equal("1.04", Shown("Highscoretext"));
        Assert.Equal("1", Shown("Solvestext"));
    }

    [Fact]
    public void ScrambleUsesTheCubesMovesNeverOneLayerTwice()
    {
        Do("Scramble.CubeCode 1");
        Assert.Equal("7x7", Shown("CubeText"));
        Assert.Contains("3", Shown("CodeText"));
        Do("Scramble.CubeCode 2", "Scramble.CubeCode 2");
        Assert.Equal("3x3", Shown("CubeText"));
        for (int n = 0; n < 20; n++)
        {
            Solve("0.02");
            string[] moves = Shown("CodeText").Trim().Split(' ');
            // Every new scramble has the menu's minimum length of 10 moves, none with w, and no
            // two neighbouring moves start with the same letter.
            Assert.Equal(10, moves.Length);
            Assert.All(moves, m => Assert.DoesNotContain("w", m));
            for (int i = 1; i < moves.Length; i++)
            {
                Assert.NotEqual(moves[i - 1][0], moves[i][0]);
            }
        }
    }

    [Fact]
    public void ScrambleLengthWraps()
    {
        // Steps go by ten between the menu's limits 10 and 30: 2 takes 10 to 20, two more take it
        // to 30 and then wrap to 10, and 1 from 10 wraps down to 30.
        Do("ContactMenu.Scramble 2");
        Assert.Equal("20", Shown("ScramblerSizeText"));
        Do("Scramble.CubeCode 0");
        Assert.Equal(20, Shown("CodeText").Trim().Split(' ').Length);
        Do("ContactMenu.Scramble 2", "ContactMenu.Scramble 2");
        Assert.Equal(10, PlayerPrefs.GetInt("ScrambleMode"));
        Do("ContactMenu.Scramble 1");
        Assert.Equal("30", Shown("ScramblerSizeText"));
    }

    [Fact]
    public void AverageOfTheLastN()
    {
        Solve("0.96");
        Solve("1.96");
        Solve("5.96");
        Do("slider average 2");
        // The times are 1.00, 2.00 and 6.00. The last two give (2 + 6) / 2 = 4.00, and all three
        // give 9 / 3 = 3.00; asking for the last 5 of only three times gives 3.00 too.
        Assert.Equal("4.00", Shown("AverageText"));
        Do("slider average 13");
        Assert.Equal("all", Shown("AverageOfText"));
        Assert.Equal("3.00", Shown("AverageText"));
        Do("slider average 5");
        Assert.Equal("3.00", Shown("AverageText"));
    }

    [Fact]
    public void BestTimeIsTheSmallest()
    {
        Solve("12.36");
        Solve("9.76");
        Solve("10.96");
        // The times are 12.40, 9.80 and 11.00, so the best is 9.80.
        Assert.Equal("9.80", Shown("Highscoretext"));
    }

    [Fact]
    public void DeleteTheLastSolve()
    {
        Do("delete");
        Assert.Equal("0", Shown("Solvestext"));
        Assert.Equal(0, PlayerPrefs.GetInt("1.size"));
        Solve("2.96");
        Solve("0.96");
        Do("slider average 13");
        // Output is cleared so the click sound checked below can only come from the delete.
        output.GetStringBuilder().Clear();
        Do("delete");
        // The times 3.00 and 1.00 lose the last one, 1.00, so 3.00 is all that is left.
        Assert.Equal("3.00", Shown("times"));
        Assert.Equal("3.00", Shown("AverageText"));
        Assert.Equal("3.00", Shown("Highscoretext"));
        Assert.Equal("1", Shown("Solvestext"));
        Assert.Contains("sound: click-sound (volume 0)\n", output.ToString());
    }

    [Fact]
    public void ResetTheRecord()
    {
        Solve("0.96");
        Do("Timer.ResetRecord");
        Assert.Equal("", Shown("times"));
        Assert.Equal("0.00", Shown("AverageText"));
        Assert.Equal("0.00", Shown("Highscoretext"));
        Assert.Equal("0", Shown("Solvestext"));
        Solve("1.96");
        Assert.Equal("2.00", Shown("times"));
        Assert.Equal("2.00", Shown("AverageText"));
    }

    [Fact]
    public void SolveCounts()
    {
        Solve("0.96");
        Do("Timer.HideOthers 2");
        Solve("0.96");
        Solve("0.96");
        Do("Timer.TotalSolves");
        // One solve on cube 1 and two on cube 2: the first TotalSolves shows all 3, and the second
        // goes back to this cube's 2.
        Assert.Equal("3", Shown("Solvestext"));
        Do("Timer.TotalSolves");
        Assert.Equal("2", Shown("Solvestext"));
        PlayerPrefs.SetInt("total.2", 7);
        Do("Timer.ChangesAverage");
        // The count shown stays 2 and does not take the 7 written under total.2.
        Assert.Equal("2", Shown("Solvestext"));
    }

    [Fact]
    public void MinutesDisplay()
    {
        Do("key Tab");
        Assert.Equal("in minutes", Shown("MinSecText"));
        Solve("125.46");
        Do("wait 0.1");
        // 125.46 plus two frames gives 125.50 s, which is 2 minutes and 5.5 seconds, so the text
        // starts 2:5..
        Assert.StartsWith("2:5.", Shown("Timertext"));
        Assert.StartsWith("2:5.", Shown("Highscoretext"));
        Do("MinuteConverter.ActivateScript");
        Assert.Equal("in seconds", Shown("MinSecText"));
        Do("MinuteConverter.Quickenable");
        Assert.StartsWith("125.", Shown("Highscoretext"));
    }

    [Fact]
    public void DarkModeKeepsTheTimesInOrder()
    {
        Solve("0.96");
        Solve("1.96");
        Do("ContactMenu.DarkMode 1");
        Assert.Equal("darkmode", Shown("DarkModeText"));
        Assert.Equal(program.scene.menu.colorblack, program.scene.menu.cam.backgroundColor);
        Assert.Equal("RGBA(0.900, 0.900, 0.900, 1.000)", Shown("text colour"));
        // Dark mode leaves the times in order, and delete still takes the last one, 2.00.
        Assert.Equal("1.00, 2.00", Shown("times"));
        Do("delete");
        Assert.Equal("1.00", Shown("times"));
        program = new Program();
        Assert.Equal("darkmode", Shown("DarkModeText"));
    }

    [Fact]
    public void CustomLabels()
    {
        // Do splits only at the first space, so Hello there reaches ChangeText as one argument.
        Do("Timer.SetcurrentInputField 2", "Timer.ChangeText Hello there");
        Assert.Equal("Hello there", Shown("Label2"));
        program = new Program();
        Assert.Equal("Hello there", Shown("Label2"));
        // The other labels keep their default text.
        Assert.Equal("Text", Shown("Label0"));
    }

    [Fact]
    public void SpaceBarLock()
    {
        Do("Timer.BlockSpaceBar 1", "key Space");
        Assert.False(program.scene.timer.starttimer);
        Do("Timer.BlockSpaceBar 0", "key Space");
        Assert.True(program.scene.timer.starttimer);
    }

    [Fact]
    public void ContactLinks()
    {
        // Each of the three calls is expected to record one opened address.
        Do("ContactMenu.Insta", "ContactMenu.Mail", "ContactMenu.Website");
        Assert.Contains("open: https://www.instagram.com/example.maker\n", output.ToString());
        Assert.Contains("open: mailto:contact@maker.example?subject=Email&body=from Unity\n", output.ToString());
        Assert.Contains("open: http://www.maker.example\n", output.ToString());
    }

    [Fact]
    public void Window()
    {
        bool fullScreen = Screen.fullScreen;
        Do("key RightControl");
        Assert.NotEqual(fullScreen, Screen.fullScreen);
        Do("key Escape");
        Assert.True(Application.quitting);
        // Application.quitting is static; left true, it would stop Main's loop and make every
        // later Show print quit.
        Application.quitting = false;
    }
}
