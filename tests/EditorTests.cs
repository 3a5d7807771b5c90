/*
 * Drives the beatmap editor through the host. The song level is opened in the editor, and S, Space
 * and K are recorded around one pause. The editor is then quit and the level is played normally,
 * and the saved level.beatmap is read back to hold the recorded keys in order.
 */
using System.IO;
using Xunit;
using static Game;

public class EditorTests
{
    [Fact]
    public void EditorRecordsTheKeysAndSavesTheBeatmapBesideTheSong()
    {
        string data = NewData("level");
        string output = Run(data, "wait 0.1", "click Custom", "wait 0.1", "click level", "wait 0.1", "click Edit", "wait 0.5", "show",
            "click Play", "wait 1", "tap S", "wait 0.1", "show", "click Pause", "wait 1", "click Play", "wait 0.5", "tap Space",
            "wait 1", "show", "tap K", "wait 1.2", "tap K", "wait 1.8", "show", "click Quit", "wait 0.1", "click Custom", "wait 0.1", "show",
            "click level", "wait 0.1", "click Play", "wait 0.1", "tap M", "wait 4.5", "show");
        // Next searches only the text after its last match, so these fragments must appear in this
        // order across the shows.
        output = Next(output, "AudioManager: audio level not playing 0.00/");
        output = Next(output, "Play: button, interactable");
        output = Next(output, "Indicator_2: at (-9.00, 0.00, -16.80), lit");
        output = Next(output, "Indicator_2: at (-9.00, 0.00, -16.80)\n");
        output = Next(output, "Editor text: \"The Song is over press quit/save to exit the editor\"");
        output = Next(output, "Label: \"level\"\nMap image: image shown");
        Next(output, "Total shots: 4\n");

        string[] map = File.ReadAllLines(Path.Combine(data, "GameData", "level.beatmap"));
        // Four keys were recorded, so the file holds a header plus four shot lines, which agrees
        // with the four shots the later play reports.
        Assert.Equal(5, map.Length);
        Assert.StartsWith("Beatmap for the song \"level\"", map[0]);
        // Song times: S after 1 s, Space after 1.6 s (the pause held the clock), K after 2.6 s and again after 3.8 s.
        Assert.Matches(@"^(1\.0|0\.99)\d* 1 0 0$", map[1]);
        Assert.Matches(@"^1\.6\d* 3 0 1$", map[2]);
        Assert.Matches(@"^2\.6\d* 5 0 0$", map[3]);
        Assert.Matches(@"^3\.8\d* 5 0 0$", map[4]);
    }
}
