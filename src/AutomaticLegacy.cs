/*
 * Drives a pulsing scale from the playing audio. Each frame it reads 1024 spectrum bins from the
 * attached AudioSource, averages them and sets the object's uniform scale to 250 times that
 * average.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutomaticLegacy : MonoBehaviour
{
    public float[] spectrum = new float[1024];
    public AudioSource song;
    public float thresholdBias = 2f;
    public int thresholdWindowSize = 60;
    public List<float> history;
    // Start is called before the first frame update
    void Start()
    {
        song = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        float val = 0;
        song.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);
        for (int i = 0; i < spectrum.Length; i++)
        {
            val += spectrum[i];
        }
        val /= spectrum.Length;
        // An average of 0.004 gives a scale of 1.
        transform.localScale = new Vector3(val * 250f, val * 250f, val * 250f);
    }

    float getThreshold(float time)
    {
        return time;
    }
}
