/*
 * Checks a level's scenery and the frequency analysis in calcFreq. The first test cuts the output
 * into one piece per show and tests positions, flicker, animation, the game-over firework and the
 * number of sections. The second feeds calcFreq frames of one constant value and reads its history
 * and median.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using static Game;

public class SceneryTests
{
    [Fact]
    public void LevelSceneryRunsBesideTheLevel()
    {
        string output = Run(NewData("level"), "wait 0.1", "click Custom", "wait 0.1", "click level", "wait 0.1", "click Play",
            "wait 0.1", "show", "wait 0.3", "show", "tap Space", "tap M", "wait 1", "show", "wait 4", "show", "wait 7.9", "show", "wait 2", "show");
        // The lookahead keeps AudioManager at the start of each piece, and Skip(1) drops the text
        // before the first show.
        string[] shows = Regex.Split(output, "(?=AudioManager: )").Skip(1).ToArray();
        Assert.Contains("First section: at (0.00, -5.00, 0.00)", shows[0]);
        Assert.Matches(@"Section [ABC]\(Clone\): at \(0\.00, -5\.00, 130\.00\)", shows[0]);
        Assert.Contains("Campfire: at (10.00, -2.00, -12.00); audio Extinguish", shows[0]);
        Assert.True(shows.Take(3).Select(show => Regex.Match(show, "Fire light: .*").Value).Distinct().Count() > 1); // it flickers
        Assert.Contains("Mage: at (0.00, 0.00, 5.00); animator Attack", shows[2]);
        Assert.Matches(@"^AudioManager: audio level playing [^\n]*scale \((?!0\.00)", shows[2]); // a click is playing
        Assert.Contains("Sparks: particles playing, emission on, size 2", shows[3]); // the firework at game over
        Assert.Matches(@"Debris 0: at \(-[1-9][^\n]*velocity \(-", shows[3]);
        Assert.DoesNotContain("First section", shows[3]);
        Assert.Equal(7, Regex.Matches(shows[4], @"Section [ABC]\(Clone\)").Count);
        Assert.Equal(4, Regex.Matches(shows[5], @"Section [ABC]\(Clone\)").Count);
    }

    [Fact]
    public void CalcFreqKeepsEachOfTheLast43FramesAndTakesTheirMedian()
    {
        var frequencies = new calcFreq();
        for (int frame = 1; frame <= 50; frame++)
        {
            frequencies.analyze(Enumerable.Repeat((float)frame, 1024).ToArray());
        }
        // Of 50 frames only the last 43, frames 8 to 50, are kept, oldest first: frame 8 gives 80
        // and frame 50 gives 500.
        Assert.Equal(43, frequencies.energyHistory.Count);
        Assert.Equal(80f, frequencies.energyHistory[0][0]); // band 0 is ten times the first bin
        Assert.Equal(500f, frequencies.energyHistory[42][0]);

        var four = new calcFreq();
        for (int frame = 1; frame <= 4; frame++)
        {
            four.analyze(Enumerable.Repeat((float)frame, 1024).ToArray());
        }
        MethodInfo median = typeof(calcFreq).GetMethod("calcMedian", BindingFlags.Instance | BindingFlags.NonPublic);
        // calcMedian is private, so it is called by reflection for band 0. The four frames give
        // 10, 20, 30 and 40, and with an even count the median is the mean of the middle two, (20
        // + 30) / 2 = 25.
        Assert.Equal(25f, (float)median.Invoke(four, new object[] { 0 }));
    }
}
