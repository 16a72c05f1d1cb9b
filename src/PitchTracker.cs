/*
 * Turns microphone pitch into button states. When the SController preference is nonzero, Start
 * loops the default microphone into this object's AudioSource and plays it. Each Update,
 * AnalyzeSound reads that output's loudness and spectrum, takes the strongest bin above a
 * threshold, refines its position using the neighbouring bins, and converts it to a frequency
 * floored to a multiple of 50 Hz. Update then maps that frequency to one of 31 on/off patterns
 * across the five Botones entries. Peak records one bin, and AmpComparer orders peaks loudest
 * first.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]

class Peak
{
    public float amplitude;
    public int index;

    public Peak()
    {
        amplitude = 0f;
        // An index of -1 marks a peak that has no bin.
        index = -1;
    }

    public Peak(float _amplitude, int _index)
    {
        amplitude = _amplitude;
        index = _index;
    }
}

class AmpComparer : IComparer<Peak>
{
    public AmpComparer()
    {

    }

    public int Compare(Peak a, Peak b)
    {
        // Negating the ascending comparison sorts loudest first, so after Sort, index 0 holds the
        // strongest peak.
        return -(a.amplitude.CompareTo(b.amplitude));
    }
}

class IndexComparer : IComparer<Peak>
{
    public IndexComparer()
    {

    }

    public int Compare(Peak a, Peak b)
    {
        // Orders peaks by bin index, lowest first.
        return a.index.CompareTo(b.index);
    }
}

public class PitchTracker : MonoBehaviour
{
    /// <summary>
    /// Must hold at least five entries, because Update writes indexes 0 to 4 every frame while
    /// control is on.
    /// </summary>
    public bool[] Botones;

    float rmsValue;
    float dbValue;
    float pitchValue;
    double pitchRound;

    /// <summary>
    /// Number of output samples read per frame; GetSpectrumData needs a power of two between 64 and
    /// 8192 for its buffer.
    /// </summary>
    int qSamples = 512;
    /// <summary>
    /// Number of spectrum bins, spread evenly from 0 Hz to half the sample rate.
    /// </summary>
    int binSize = 512;
    /// <summary>
    /// Reference level for dB: an RMS of 0.1 gives 0 dB, and 0.01 gives -20 dB.
    /// </summary>
    float refValue = 0.1f;

    float[] samples;
    float[] spectrum;
    int samplerate;

    /// <summary>
    /// A bin must exceed this magnitude to count as a peak; this also keeps the later division by
    /// the peak's magnitude away from zero.
    /// </summary>
    float threshold = 0.01f;

    /// <summary>
    /// Reused every frame; AnalyzeSound empties it after each use.
    /// </summary>
    List<Peak> peaks = new List<Peak>();

   
    // Use this for initialization
    IEnumerator Start()
    {
        // Nothing is set up unless SController is nonzero, and the startup scene sets it to 0.
        if (Convert.ToBoolean(PlayerPrefs.GetInt("SController", 0)))
        {
            samples = new float[qSamples];
            spectrum = new float[binSize];

            // AnalyzeSound uses this rate to turn bin indexes into Hz.
            samplerate = AudioSettings.outputSampleRate;

            // Passing null picks the default microphone. The 5-second looping clip is overwritten
            // in a circle as recording continues.
            GetComponent<AudioSource>().clip = Microphone.Start(null, true, 5, samplerate);
            GetComponent<AudioSource>().loop = true;
            
            // Waits a frame at a time until the microphone has delivered its first samples, so
            // playback doesn't start on an empty clip.
            while (!(Microphone.GetPosition(null) > 0)) { yield return null; }
            GetComponent<AudioSource>().Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Relies on Start having run with the same preference set, since the spectrum buffer is
        // allocated there.
        if (Convert.ToBoolean(PlayerPrefs.GetInt("SController", 0)))
            {
                AnalyzeSound();
                // pitchRound is a multiple of 50 Hz. Frequencies of 500–700 Hz set single buttons
                // 0–4, 750–1200 set the ten pairs, 1250–1700 the ten triples, 1750–1950 the five
                // sets of four, and 2000 sets all five, so every nonempty pattern appears once.
                switch ((int)pitchRound)
                {
                    case 500:
                        Botones[0] = true;
                        Botones[1] = false;
                        Botones[2] = false;
                        Botones[3] = false;
                        Botones[4] = false;
                        break;
                    case 550:
                        Botones[0] = false;
                        Botones[1] = true;
                        Botones[2] = false;
                        Botones[3] = false;
                        Botones[4] = false;
                        break;
                    case 600:
                        Botones[0] = false;
                        Botones[1] = false;
                        Botones[2] = true;
                        Botones[3] = false;
                        Botones[4] = false;
                        break;
                    case 650:
                        Botones[0] = false;
                        Botones[1] = false;
                        Botones[2] = false;
                        Botones[3] = true;
                        Botones[4] = false;
                        break;
                    case 700:
                        Botones[0] = false;
                        Botones[1] = false;
                        Botones[2] = false;
                        Botones[3] = false;
                        Botones[4] = true;
                        break;
                    case 750:
                        Botones[0] = true;
                        Botones[1] = true;
                        Botones[2] = false;
                        Botones[3] = false;
                        Botones[4] = false;
                        break;
                    case 800:
                        Botones[0] = true;
                        Botones[1] = false;
                        Botones[2] = true;
                        Botones[3] = false;
                        Botones[4] = false;
                        break;
                    case 850:
                        Botones[0] = true;
                        Botones[1] = false;
                        Botones[2] = false;
                        Botones[3] = true;
                        Botones[4] = false;
                        break;
                    case 900:
                        Botones[0] = true;
                        Botones[1] = false;
                        Botones[2] = false;
                        Botones[3] = false;
                        Botones[4] = true;
                        break;
                    case 950:
                        Botones[0] = false;
                        Botones[1] = true;
                        Botones[2] = true;
                        Botones[3] = false;
                        Botones[4] = false;
                        break;
                    case 1000:
                        Botones[0] = false;
                        Botones[1] = true;
                        Botones[2] = false;
                        Botones[3] = true;
                        Botones[4] = false;
                        break;
                    case 1050:
                        Botones[0] = false;
                        Botones[1] = true;
                        Botones[2] = false;
                        Botones[3] = false;
                        Botones[4] = true;
                        break;
                    case 1100:
                        Botones[0] = false;
                        Botones[1] = false;
                        Botones[2] = true;
                        Botones[3] = true;
                        Botones[4] = false;
                        break;
                    case 1150:
                        Botones[0] = false;
                        Botones[1] = false;
                        Botones[2] = true;
                        Botones[3] = false;
                        Botones[4] = true;
                        break;
                    case 1200:
                        Botones[0] = false;
                        Botones[1] = false;
                        Botones[2] = false;
                        Botones[3] = true;
                        Botones[4] = true;
                        break;
                    case 1250:
                        Botones[0] = true;
                        Botones[1] = true;
                        Botones[2] = true;
                        Botones[3] = false;
                        Botones[4] = false;
                        break;
                    case 1300:
                        Botones[0] = true;
                        Botones[1] = true;
                        Botones[2] = false;
                        Botones[3] = true;
                        Botones[4] = false;
                        break;
                    case 1350:
                        Botones[0] = true;
                        Botones[1] = true;
                        Botones[2] = false;
                        Botones[3] = false;
                        Botones[4] = true;
                        break;
                    case 1400:
                        Botones[0] = false;
                        Botones[1] = true;
                        Botones[2] = true;
                        Botones[3] = true;
                        Botones[4] = false;
                        break;
                    case 1450:
                        Botones[0] = false;
                        Botones[1] = true;
                        Botones[2] = true;
                        Botones[3] = false;
                        Botones[4] = true;
                        break;
                    case 1500:
                        Botones[0] = false;
                        Botones[1] = false;
                        Botones[2] = true;
                        Botones[3] = true;
                        Botones[4] = true;
                        break;
                    case 1550:
                        Botones[0] = true;
                        Botones[1] = false;
                        Botones[2] = true;
                        Botones[3] = true;
                        Botones[4] = false;
                        break;
                    case 1600:
                        Botones[0] = true;
                        Botones[1] = false;
                        Botones[2] = false;
                        Botones[3] = true;
                        Botones[4] = true;
                        break;
                    case 1650:
                        Botones[0] = true;
                        Botones[1] = false;
                        Botones[2] = true;
                        Botones[3] = false;
                        Botones[4] = true;
                        break;
                    case 1700:
                        Botones[0] = false;
                        Botones[1] = true;
                        Botones[2] = false;
                        Botones[3] = true;
                        Botones[4] = true;
                        break;
                    case 1750:
                        Botones[0] = true;
                        Botones[1] = true;
                        Botones[2] = true;
                        Botones[3] = true;
                        Botones[4] = false;
                        break;
                    case 1800:
                        Botones[0] = false;
                        Botones[1] = true;
                        Botones[2] = true;
                        Botones[3] = true;
                        Botones[4] = true;
                        break;
                    case 1850:
                        Botones[0] = true;
                        Botones[1] = true;
                        Botones[2] = false;
                        Botones[3] = true;
                        Botones[4] = true;
                        break;
                    case 1900:
                        Botones[0] = true;
                        Botones[1] = false;
                        Botones[2] = true;
                        Botones[3] = true;
                        Botones[4] = true;
                        break;
                    case 1950:
                        Botones[0] = true;
                        Botones[1] = true;
                        Botones[2] = true;
                        Botones[3] = false;
                        Botones[4] = true;
                        break;
                    case 2000:
                        Botones[0] = true;
                        Botones[1] = true;
                        Botones[2] = true;
                        Botones[3] = true;
                        Botones[4] = true;
                        break;
                    // Any other value, including 0 when no peak was found, releases all buttons.
                    default:
                        Botones[0] = false;
                        Botones[1] = false;
                        Botones[2] = false;
                        Botones[3] = false;
                        Botones[4] = false;
                        break;
                }
            }

        

       
    }

    /// <summary>
    /// Fills rmsValue, dbValue, pitchValue and pitchRound from the AudioSource's current output,
    /// channel 0.
    /// </summary>
    void AnalyzeSound()
    {
        // This local array shadows the field of the same name, so each call allocates a fresh
        // 512-sample buffer.
        float[] samples = new float[qSamples];
      

        GetComponent<AudioSource>().GetOutputData(samples, 0); // fill array with samples
        int i = 0;
        float sum = 0.0F;
        for (i = 0; i < qSamples; i++)
        {
            sum += samples[i] * samples[i]; // sum squared samples
        }
        // Example: samples alternating between +0.1 and -0.1 give an RMS of 0.1, which is 0 dB
        // against refValue.
        rmsValue = Mathf.Sqrt(sum / qSamples); // rms = square root of average
        dbValue = 20 * Mathf.Log10(rmsValue / refValue); // calculate dB
        // Silence gives an RMS of 0, whose Log10 is negative infinity; the clamp turns that into
        // -160.
        if (dbValue < -160) dbValue = -160; // clamp it to -160dB min

        // get the sound spectrum
        GetComponent<AudioSource>().GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);
        float maxV = 0;
        i = 0;

        // Only bins above threshold are collected, since maxV stays 0 in this loop. They are then
        // sorted by amplitude, so peaks[0] is the strongest bin that passed.
        for (i = 0; i < binSize; i++)
        {
            if (spectrum[i] > maxV && spectrum[i] > threshold)
            {
                peaks.Add(new Peak(spectrum[i], i));
            }
        }
        peaks.Sort(new AmpComparer());
        float freqN = 0f;
        // With no bin above the threshold, freqN stays 0 and the pitch comes out as 0 Hz.
        if (peaks.Count > 0)
        {
            maxV = peaks[0].amplitude;
            int maxN = peaks[0].index;
            freqN = maxN;
            // The refinement needs both neighbours, so a peak in the first or last bin keeps its
            // whole-bin position.
            if (maxN > 0 && maxN < binSize - 1)
            {
                var dL = spectrum[maxN - 1] / spectrum[maxN];
                var dR = spectrum[maxN + 1] / spectrum[maxN];
                // The shift is half the difference of the squared neighbour ratios. With dL = 0.5
                // and dR = 0.5 the peak does not move; with dL = 0 and dR = 1 it moves half a bin
                // up.
                freqN += 0.5f * (dR * dR - dL * dL);
            }
        }
        // At 48000 Hz each bin is 24000 / 512 = 46.875 Hz wide, so bin 16 gives 750 Hz and bin 11
        // gives about 515.6 Hz.
        pitchValue = freqN * (samplerate / 2f) / binSize; // convert index to frequency
        // Floors to the 50 Hz step below: 515.6 Hz becomes 500, and 749 Hz becomes 700.
        pitchRound = System.Math.Floor(pitchValue/50)*50;
        // Emptying the list here means the next frame sorts only its own peaks.
        peaks.Clear();
    }
}
