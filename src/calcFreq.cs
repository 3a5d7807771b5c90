/*
 * Counts beats from spectrum frames. Each analyze call folds a 1024-bin spectrum into 32 bands and
 * appends a copy to a rolling history of at most 43 frames. It then increments the beat counter if
 * any band reaches a threshold built from that band's history statistics. The bands array is
 * static, so all instances share it and each constructor call replaces it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class calcFreq
{
    private int updateCounter = 0;
    private int beatCounter = 0;
    public float[] spectrum;
    public static float[] bands;
    public List<float[]> energyHistory = new List<float[]>();

    public calcFreq()
    {
        spectrum = new float[1024];
        bands = new float[32];
    }

    public void analyze(float[] spectrum)
    {
        setBands(spectrum);
        keepEnergyHistory();
        if(isPeak())
        {
            beatCounter++;
        }
    }

    void setBands(float[] spectrum)
    {
        // Bands widen with index: band 0 takes 1 bin, bands 1 to 4 take 1 to 4 bins, and band b
        // from 5 on takes b minus 4 bins. Together the 32 bands read the first 389 bins (1 + 10 +
        // 378), and the rest are ignored.
        int spectrumIt = 0;
        for(int band = 0; band< bands.Length; band++)
        {
            float sum = 0;
            int count = 1;
            if(band == 0)
            {
                count = 1;
            }
            else if(band == 1 || band == 2 || band == 3 || band == 4)
            {
                count = band;
            }
            else
            {
                count = band - 4;
            }
            for(int i = 0; i < count;i++)
            {
                sum += spectrum[spectrumIt];
                spectrumIt++;
            }
            sum = sum / count;
            // Each band stores ten times the mean of its bins.
            bands[band] = sum * 10;
        }
    }


    float maxArray(float[] array)
    {
        return array.Max();
    }

    void keepEnergyHistory()
    {
        // Once 43 frames are stored, the oldest is dropped before adding, so the history stays at
        // 43. Clone keeps later band updates from changing stored frames.
        if(updateCounter >= 43)
        {
            removeOldest();
        }
        energyHistory.Add((float[])bands.Clone());
         updateCounter++;
    }

    float calculateAverage(int index)
    {
        float sum = 0.0f;
        for (int i = 0; i < energyHistory.Count; i++)
        {
            sum += energyHistory[i][index];
        }
        sum = sum / energyHistory.Count;
        return sum;
    }

    void removeOldest()
    {
        energyHistory.RemoveAt(0);
    }

    bool isPeak()
    {
        for (int i = 0; i < bands.Length; i++)
        {
            // The threshold is (mean + median + variance times standard deviation) times 250 times
            // the band's history mean, and the first band that reaches it reports a peak. The
            // current frame is already in the history, so the history is never empty here.
            if (bands[i] >= (calcMean(i) + calcMedian(i) + calcVariance(i)*calcSD(i)) * 250 * calculateAverage(i))
            {
            return true;   
            }
        }
        return false;
    }

    float calcVariance(int index)
    {
        float sum = 0.0f;
        float variance = 0.0f;
        for (int i = 0; i < energyHistory.Count; i++)
        {
            sum += energyHistory[i][index];
        }
        sum = sum / energyHistory.Count;
        for (int j = 0; j < energyHistory.Count; j++)
        {
            variance += Mathf.Pow(energyHistory[j][index] - sum, 2);
        }
        // Population variance: it divides by the count, not by count minus one.
        return variance / energyHistory.Count;
    }

    float calcMedian(int index)
    {
        float med = 0.0f;
        int medIndUp = 0;
        int medIndLow = 0;
        List<float> tmp = new List<float>();
        for (int i = 0; i < energyHistory.Count; i++)
        {
            tmp.Add(energyHistory[i][index]);
        }
        tmp.Sort();
        if(tmp.Count == 2)
        {
            med = (tmp[0] + tmp[1]) / 2;
        }
        else if(tmp.Count == 1)
        {
            med = tmp[0];
        }
        else if(tmp.Count % 2 == 0)
        {
            medIndLow = tmp.Count/2 - 1;
            medIndUp = medIndLow + 1;
            med = (tmp[medIndLow] + tmp[medIndUp]) /2;
        }
        else
        {
            // Integer division already floors, so 5 values give index 2, the middle one.
            medIndUp = Mathf.CeilToInt(tmp.Count / 2);
            med = tmp[medIndUp];
        }
        return med;

    }

    float calcMean(int bandIndex)
    {
        float sum = 0.0f;
        for (int i = 0; i < energyHistory.Count; i++)
        {
            sum += energyHistory[i][bandIndex];
        }
        return sum / energyHistory.Count;
    }

    float calcSD(int index)
    {
        float sum = 0.0f;
        float differenceMean = 0.0f;
        for (int i = 0; i < energyHistory.Count; i++)
        {
            sum += energyHistory[i][index];
        }
        sum = sum / energyHistory.Count;
        for (int j = 0; j < energyHistory.Count; j++)
        {
            differenceMean += Mathf.Pow(energyHistory[j][index] - sum, 2);
        }

        return Mathf.Sqrt(differenceMean / energyHistory.Count);
    }

    public int getBeatcounter()
    {
        return beatCounter;
    }

    public float[] getBands()
    {
        return bands;
    }
     
}
