/*
 * Plays whole levels through the host and checks what it prints. The tests cover the demo's two
 * songs, shots taken from a beatmap or from the beats found, the scores and combos of reflected
 * fireballs, and pausing.
 */
using System.IO;
using Xunit;
using static Game;

public class LevelTests
{
    // Plays the song named level from the song panel, then the commands.
    static string[] PlayLevel(params string[] then) =>
        ["wait 0.1", "click Custom", "wait 0.1", "click level", "wait 0.1", "click Play", "wait 0.1", "tap M", .. then];

    [Fact]
    public void DemoPlaysFantasyThenFutureWithShotsFromTheBeatsFound()
    {
        // The taps of M start each song, move from the end of song_1 to song_2 and at last return
        // to the menu; each 31-second wait lets a song play out.
        string output = Run(NewData(), "wait 0.1", "click Demo", "wait 0.2", "show", "tap M", "wait 31", "show",
            "tap M", "wait 0.2", "show", "tap M", "wait 31", "show", "tap M", "wait 0.1", "show");
        output = Next(output, "AudioManager: audio song_1 not playing");
        output = Next(output, "Press text: \"Press M to start\"");
        output = Next(output, "Your reflection has escaped to another dimension.");
        output = Next(output, "Press M to follow your reflection");
        output = Next(output, "Total shots: ");
        // The shot count comes from the beats found in the song, so ^[1-9] only asks that it be at
        // least one.
        Assert.Matches("^[1-9]", output);
        output = Next(output, "AudioManager: audio song_2 not playing");
        output = Next(output, "Message: \"We are in the Future dimension. This is the end game now!\"");
        output = Next(output, "Congratulations you have finished the game your score is");
        output = Next(output, "Total shots: ");
        Assert.Matches("^[1-9]", output);
        output = Next(output, "Your accuracy was: ");
        Next(output, "Demo: button");
    }

    [Fact]
    public void CustomLevelTakesTheShotsFromItsBeatmapAloneElseFromTheBeatsFound()
    {
        string data = NewData("level", "plain");
        // A header line and two shot lines, so playing level must report exactly two shots.
        File.WriteAllText(Path.Combine(data, "GameData", "level.beatmap"), "header\n1.5 0 0 0\n2 6 0 0\n");
        string output = Run(data, PlayLevel("wait 4.5", "show"));
        output = Next(output, "Custom Song");
        output = Next(output, "Total shots: 2\n");
        // The same data folder is used again; plain has no beatmap beside it, so its shots come
        // from the beats found in the clicks.
        output = Run(data, "wait 0.1", "click Custom", "wait 0.1", "click plain", "wait 0.1", "click Play", "wait 0.1", "tap M", "wait 4.5", "show", "tap M", "wait 0.1", "show");
        output = Next(output, "Total shots: ");
        // Accepts any count from three up: one digit from 3 to 9, or two or more digits.
        Assert.Matches(@"^([3-9]|\d\d)", output);
        Next(output, "Demo: button");
    }

    [Fact]
    public void ReflectingScoresAndMissesResetTheCombo()
    {
        string data = NewData("level");
        // A at 1.5 s, a miss on S at 2 s, the boss on L at 2.5 s, the super attack at 3 s.
        File.WriteAllText(Path.Combine(data, "GameData", "level.beatmap"), "header\n1.5 0 0 0\n2 1 0 0\n2.5 6 1 0\n3 3 0 1\n");
        // The key goes down 1.5 s after M, when the fireball is at its perfect time.
        string output = Run(data, PlayLevel("wait 0.5167", "show", "wait 0.9667", "tap A", "wait 0.0333", "show",
            "wait 0.8", "show", "wait 0.05", "tap L", "wait 0.0333", "show", "wait 0.55", "tap Space", "wait 0.0333", "show",
            "wait 0.1167", "tap D", "show", "press K", "wait 0.3", "release K", "wait 1", "show"));
        output = Next(output, "Ring indicator(Clone): at (-1.80, 0.00, -16.80)");
        output = Next(output, "one-shot Hit sound volume 0.50");
        // One reflection at the perfect time gives 100 points and a combo of 1; the miss on S then
        // drops the combo to 0.
        output = Next(output, "Score: \"Score: 100\"\nCombo: \"Combo: 1\"");
        output = Next(output, "Perfect(Clone): at (-1.80, 0.00, -16.80)");
        output = Next(output, "Combo: \"Combo: 0\"");
        output = Next(output, "Miss(Clone): at (-1.20, 0.00, -16.80)");
        output = Next(output, "Score: \"Score: 110\"");
        output = Next(output, "Good(Clone): at (1.80, 0.00, -16.80)");
        // After the super attack the combo reads 4, and a later show finds it back at 0.
        output = Next(output, "Score: \"Score: 570\"\nCombo: \"Combo: 4\"");
        output = Next(output, "Perfect(Clone): at (0.00, 0.00, -16.80)");
        output = Next(output, "Combo: \"Combo: 0\"");
        output = Next(output, "Total shots: 4\nPerfect hits: 1\nGood hits: 1\nErrors: 4\n");
        Assert.DoesNotContain("Enemy(Clone): at (-9.00", output); // destroyed by its reflected fireball
        Assert.Contains("Boss(Clone): at (9.00", output);
    }

    [Fact]
    public void EscapePausesAndResumesTheLevel()
    {
        string data = NewData("level");
        string output = Run(data, PlayLevel("wait 0.5", "tap Escape", "wait 0.5", "show", "tap Escape", "wait 0.5", "show",
            "tap Escape", "click Resume", "wait 0.5", "show", "tap Escape", "click Back to menu", "wait 0.1", "show"));
        // After half a second of play, Escape pauses the song and opens a menu with a Resume
        // button.
        output = Next(output, "AudioManager: audio level not playing 0.52/");
        output = Next(output, "Resume: button, interactable");
        output = Next(output, "AudioManager: audio level playing 1.0");
        // The second Escape must close the pause menu, so no Resume line may appear in this show
        // before its AudioManager line.
        Assert.DoesNotContain("Resume:", output.Substring(0, output.IndexOf("AudioManager:")));
        // Resuming with the button continues from where the pause held the clock, so each
        // half-second of play adds about 0.5 to the song time.
        output = Next(output, "AudioManager: audio level playing 1.5");
        Next(output, "Demo: button");
    }
}
