// Stand-in for Unity's audio (AudioClip, AudioSource) and for UnityWebRequest's audio download:
// clips decoded from mp3 files by NLayer, sources playing on a clock, output and spectrum data
// with FftSharp (shared/DESIGN.md rule 9). Not Unity's code; nothing is sent to a sound device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLayer;

namespace UnityEngine
{
    public enum AudioType { MPEG }

    public enum FFTWindow { BlackmanHarris }

    public static class AudioSettings
    {
        /// <summary>
        /// Fixed at 48000 here, whereas Unity reports the output device's rate.
        /// </summary>
        public static int outputSampleRate => 48000;
    }

    public class AudioClip : Object
    {
        private float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        // The sample of that channel at that index, silence outside the clip.
        internal float Sample(int index, int channel) => index >= 0 && index < samples ? data[index * channels + channel] : 0f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }
        private bool paused;
        private (AudioClip clip, float time, float[] values) spectrum;
        public readonly List<(AudioClip clip, float volume, float time)> oneShots = new List<(AudioClip, float, float)>();

        public void Play()
        {
            time = 0;
            paused = false;
            isPlaying = clip != null;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        public void Stop()
        {
            time = 0;
            isPlaying = paused = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots.Add((clip, volumeScale, 0f));

        internal void Advance(float seconds)
        {
            for (int i = oneShots.Count - 1; i >= 0; i--)
            {
                oneShots[i] = (oneShots[i].clip, oneShots[i].volume, oneShots[i].time + seconds);
                if (oneShots[i].time >= oneShots[i].clip.length)
                {
                    oneShots.RemoveAt(i);
                }
            }
            if (!isPlaying)
            {
                return;
            }
            time += seconds;
            if (time >= clip.length)
            {
                if (loop)
                {
                    time %= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }

        // The samples of one channel from the index on, times the volume; silence while not playing.
        private float[] Samples(int from, int count, int channel) =>
            Enumerable.Range(from, count).Select(i => isPlaying ? clip.Sample(i, channel) * volume : 0f).ToArray();

        public void GetOutputData(float[] samples, int channel)
        {
            int played = isPlaying ? (int)(time * clip.frequency) : 0;
            Samples(played - samples.Length, samples.Length, channel).CopyTo(samples, 0);
        }

        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            // The scripts ask for the same spectrum several times a frame; it is worked out once.
            if (!isPlaying || spectrum.clip == clip && spectrum.time == time && spectrum.values.Length == samples.Length)
            {
                Array.Copy(isPlaying ? spectrum.values : new float[samples.Length], samples, samples.Length);
                return;
            }
            int n = samples.Length * 2;
            float[] block = Samples((int)(time * clip.frequency), n, channel);
            double[] windowed = new double[n];
            for (int i = 0; i < n; i++)
            {
                double phase = 2 * Math.PI * i / (n - 1);
                // The window argument is ignored here; these four-term Blackman-Harris weights are
                // always applied.
                windowed[i] = block[i] * (0.35875 - 0.48829 * Math.Cos(phase) + 0.14128 * Math.Cos(2 * phase) - 0.01168 * Math.Cos(3 * phase));
            }
            double[] magnitude = FftSharp.FFT.Magnitude(FftSharp.FFT.Forward(windowed));
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = (float)magnitude[i];
            }
            spectrum = (clip, time, (float[])samples.Clone());
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        internal string url;
        public DownloadHandler downloadHandler;

        // Reads the file that the file:// address names and decodes it at once.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Unlike Unity's asynchronous request, the file is read and decoded before this
            // returns, and it is decoded as mp3 whatever AudioType was asked for.
            string path = new Uri(url).LocalPath;
            using (var mp3 = new MpegFile(path))
            {
                var data = new List<float>();
                float[] buffer = new float[4096];
                int read;
                while ((read = mp3.ReadSamples(buffer, 0, buffer.Length)) > 0)
                {
                    data.AddRange(buffer.Take(read));
                }
                AudioClip clip = AudioClip.Create(Path.GetFileNameWithoutExtension(path), data.Count / mp3.Channels, mp3.Channels, mp3.SampleRate, false);
                clip.SetData(data.ToArray(), 0);
                ((DownloadHandlerAudioClip)downloadHandler).audioClip = clip;
            }
            downloadHandler.isDone = true;
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        /// <summary>
        /// An empty body here, whereas Unity's Dispose releases the request's native resources.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public bool isDone { get; internal set; }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        public bool streamAudio;
        public AudioClip audioClip { get; internal set; }

        public static AudioClip GetContent(UnityWebRequest www) => ((DownloadHandlerAudioClip)www.downloadHandler).audioClip;
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) =>
            new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerAudioClip() };
    }
}
