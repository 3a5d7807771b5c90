/*
 * Checks the menus by running the host and reading both its printed state and the Save file in
 * GameData. The tests cover loading and saving settings, the options, the song library, the
 * tutorial and hover effects. Several tests compare the whole Save text once the host has exited.
 */
using System.IO;
using Xunit;
using static Game;

public class MenuTests
{
    /// <summary>
    /// What a start with no Save file writes: both volumes at 50, difficulty 1 and seven keys,
    /// whose first three the options show as left1 to left3.
    /// </summary>
    const string Defaults = "Settings... version 0.9a\nVolume: 50\nSoundeffects: 50\nDifficulty: 1\nKeybind: A,S,D,Space,J,K,L\n";

    [Fact]
    public void SettingsAreCreatedLoadedShownAndSavedOnQuit()
    {
        string data = NewData();
        string save = Path.Combine(data, "GameData", "Save");
        Run(data, "wait 0.1");
        Assert.Equal(Defaults, File.ReadAllText(save));

        File.WriteAllText(save, "Settings... version 0.9a\nVolume: 70\nSoundeffects: 20\nDifficulty: 2\nKeybind: Q,W,E,Space,U,I,O\n");
        string output = Run(data, "wait 0.1", "click Options", "wait 0.1", "show", "click Quit", "show");
        // The values from Save reach the options: the sliders show 70 and 20, difficulty 2 shows
        // as Hard and Q is the first key.
        output = Next(output, "Volume: value 70\nSoundeffect: value 20\n");
        output = Next(output, "Hard: on");
        output = Next(output, "left1: \"Q\"");
        Assert.DoesNotContain("Demo: button", output); // Quit ended the game
        // Quit writes Save again, and since nothing changed, the text is the same as the one put
        // there.
        Assert.Equal("Settings... version 0.9a\nVolume: 70\nSoundeffects: 20\nDifficulty: 2\nKeybind: Q,W,E,Space,U,I,O\n", File.ReadAllText(save));
    }

    [Fact]
    public void SaveOfAnotherVersionOrWithABadLineIsRewritten()
    {
        string data = NewData();
        string save = Path.Combine(data, "GameData", "Save");
        File.WriteAllText(save, "Settings... version 0.8\nVolume: 70\nSoundeffects: 20\nDifficulty: 0\nKeybind: Q,W,E,Space,U,I,O\n");
        Run(data, "wait 0.1");
        // A save of another version with valid values keeps those values and only gets the current
        // version line.
        Assert.Equal("Settings... version 0.9a\nVolume: 70\nSoundeffects: 20\nDifficulty: 0\nKeybind: Q,W,E,Space,U,I,O\n", File.ReadAllText(save));

        File.WriteAllText(save, "Settings... version 0.9a\nVolume: loud\n");
        Run(data, "wait 0.1");
        // A line that cannot be read, such as a volume that is not a number, sends the whole file
        // back to the defaults.
        Assert.Equal(Defaults, File.ReadAllText(save));
    }

    [Fact]
    public void OptionsSetVolumesDifficultyAndKeybinds()
    {
        string data = NewData("song");
        // Escape given to the second keybind keeps its S, and Q for the third is refused because
        // left1 already has it, so left3 stays D.
        string output = Run(data, "wait 0.1", "click Custom", "wait 0.1", "click song", "wait 0.1",
            "click Options", "wait 0.1", "slide Volume 80", "slide Soundeffect 30", "click Hard",
            "click Keybind left1", "tap Q", "click Keybind left2", "tap Escape", "click Keybind left3", "tap Q",
            "wait 0.1", "show", "click Quit");
        output = Next(output, "AudioManager: audio song playing");
        // The volume slider changes the playing song at once: 80 on the slider is volume 0.80.
        output = Next(output, "volume 0.80");
        output = Next(output, "Easy: off");
        output = Next(output, "Medium: off");
        output = Next(output, "Hard: on");
        output = Next(output, "left1: \"Q\"");
        output = Next(output, "left2: \"S\"");
        Next(output, "left3: \"D\"");
        Assert.Equal("Settings... version 0.9a\nVolume: 80\nSoundeffects: 30\nDifficulty: 2\nKeybind: Q,S,D,Space,J,K,L\n",
            File.ReadAllText(Path.Combine(data, "GameData", "Save")));

        output = Run(data, "wait 0.1", "click Options", "wait 0.1", "show", "click Restore default", "show", "click Quit");
        output = Next(output, "Volume: value 80\nSoundeffect: value 30");
        output = Next(output, "left1: \"Q\"");
        Next(output, "left1: \"A\"");
        // Restore default resets only the keys; the volumes and difficulty set before are kept.
        Assert.Equal("Settings... version 0.9a\nVolume: 80\nSoundeffects: 30\nDifficulty: 2\nKeybind: A,S,D,Space,J,K,L\n",
            File.ReadAllText(Path.Combine(data, "GameData", "Save")));
    }

    [Fact]
    public void SongLibraryListsPlaysAndOpensTheSongs()
    {
        string data = NewData("alpha", "beta");
        File.WriteAllText(Path.Combine(data, "GameData", "beta.beatmap"), "header\n1 0 0 0\n");
        string output = Run(data, "wait 0.1", "click Custom", "wait 0.1", "show", "click alpha", "wait 0.1", "show", "click Open folder");
        string white = "button, interactable, RGBA(1.000, 1.000, 1.000, 1.000)", red = "button, interactable, RGBA(1.000, 0.000, 0.000, 1.000)";
        // Before a song is picked, Edit and Play are disabled and both song buttons are white; the
        // map image shows under beta only, the song with a beatmap.
        output = Next(output, "Edit: button, not interactable");
        output = Next(output, "Play: button, not interactable");
        output = Next(output, $"Song button(Clone): {white}\nLabel: \"alpha\"\nSong button(Clone): {white}\nLabel: \"beta\"\nMap image: image shown\n");
        output = Next(output, "AudioManager: audio alpha playing");
        output = Next(output, "Edit: button, interactable");
        output = Next(output, "Play: button, interactable");
        // Clicking alpha plays it, enables Edit and Play and marks its button red.
        output = Next(output, $"Song button(Clone): {red}\nLabel: \"alpha\"\nSong button(Clone): {white}\nLabel: \"beta\"\n");
        Next(output, "file://" + Path.Combine(data, "GameData"));
    }

    [Fact]
    public void TutorialButtonsShowTheirVideoAndText()
    {
        string output = Run(NewData(), "wait 0.1", "click Tutorial", "wait 0.1", "show", "click Normal attack", "show", "click Super attack", "show");
        output = Next(output, "Video image: image hidden");
        output = Next(output, "Tutorial text: \"When the size of the white circle matches");
        output = Next(output, "Video image: image shown; video Normal attack video");
        output = Next(output, "Tutorial text: \"When all 4 fireballs are perfectly overlapping");
        Next(output, "Video image: image shown; video Super attack video");
    }

    [Fact]
    public void HoveringAMenuButtonShowsTheHoveredLabelAndGlitter()
    {
        string output = Run(NewData(), "wait 0.1", "hover Demo", "show", "leave Demo", "show");
        string demo = "Demo: button, interactable, RGBA(1.000, 1.000, 1.000, 1.000)\n";
        // Hovering swaps the Label for a Hovered label and shows the glitter; ending on Custom:
        // checks that no other line comes before the next button.
        output = Next(output, demo + "Hovered label: \"Demo\"\nGlitter: image shown\nCustom:");
        Next(output, demo + "Label: \"Demo\"\nGlitter: image hidden\nCustom:");
    }
}
