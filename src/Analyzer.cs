using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Realtime beat detection that frequency feeds with the music's spectrum every frame. A beat is
/// found when the low band's energy rises well above its recent average while the output is not
/// silent; it is added to the Spawner's beatmap at that song time.
/// </summary>
public class Analyzer
{
    public bool eventTrigger; //the next beat is a super attack

    private float threshold; //how many times its recent average the low band must reach
    private float minimumGap; //seconds between two beats
    private float lastBeat = float.MinValue;
    private Queue<float> history = new Queue<float>(); //low band energy of the last frames
    private int historySize = 43; //about 0.7 seconds
    private int lowBand = 16; //spectrum bins of the low band

    // An easier setting finds fewer beats and leaves more time between them.
    public void setEasy()
    {
        threshold = 2.5f;
        minimumGap = 1.2f;
    }

    public void setMedium()
    {
        threshold = 2f;
        minimumGap = 0.6f;
    }

    public void setHard()
    {
        threshold = 1.5f;
        minimumGap = 0.3f;
    }

    public float calcuateSumAverage(float[] spectrum)
    {
        return spectrum.Average();
    }

    public void calculateBeats(float[] spectrum, float time, float[] samples)
    {
        float energy = 0;
        for (int i = 0; i < lowBand; i++)
        {
            energy += spectrum[i] * spectrum[i];
        }
        float average = history.Count > 0 ? history.Average() : energy;
        history.Enqueue(energy);
        if (history.Count > historySize)
        {
            history.Dequeue();
        }

        bool silent = samples.All(s => Mathf.Abs(s) < 0.001f);
        if (silent || energy <= threshold * average || time - lastBeat < minimumGap)
        {
            return;
        }
        lastBeat = time;

        if (eventTrigger) //super attack from the middle
        {
            Spawner.Instance.AddToBeatmap(time, 3, 0, 1);
            eventTrigger = false;
            return;
        }
        int position = Random.Range(0, 6); //any position but the middle
        if (position >= 3)
        {
            position++;
        }
        Spawner.Instance.AddToBeatmap(time, position, 0, 0);
    }
}
