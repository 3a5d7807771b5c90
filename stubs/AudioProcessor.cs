// Replacement for the third-party beat detector that frequency finds in the level scene, written
// from its callers: each frame while the music plays it hands on the music's spectrum (onSpectrum)
// and raises onBeat at an energy onset. Not the original library's code.
using UnityEngine;
using UnityEngine.Events;

public class AudioProcessor : MonoBehaviour
{
    public UnityEvent onBeat = new UnityEvent();
    public UnityEvent<float[]> onSpectrum = new UnityEvent<float[]>();

    private float[] spectrum = new float[1024];
    private float averageEnergy;
    private float lastBeat = float.MinValue;

    void Update()
    {
        AudioSource music = AudioManager.Instance.audioSource;
        if (!music.isPlaying)
        {
            return;
        }
        music.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);
        onSpectrum.Invoke(spectrum);

        float energy = 0;
        for (int i = 0; i < spectrum.Length; i++)
        {
            energy += spectrum[i] * spectrum[i];
        }
        if (energy > 2f * averageEnergy && energy > 1e-4f && music.time - lastBeat > 0.25f)
        {
            lastBeat = music.time;
            onBeat.Invoke();
        }
        averageEnergy = 0.9f * averageEnergy + 0.1f * energy;
    }
}
