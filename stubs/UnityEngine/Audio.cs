// Stand-in for the Unity engine's audio (AudioClip, AudioSource, AudioSettings, FFTWindow) and
// for the microphone device, which records the steady tone set on it (silence by default).
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float[] data;
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }

		/// <summary>A silent clip until data is set.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			// channels and stream are dropped here, so every clip is mono and silent until SetData
			// is called, unlike Unity's Create, which keeps the channel count it is given.
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}

		public bool SetData(float[] values, int offsetSamples)
		{
			if (data == null) data = new float[samples];
			for (int i = 0; i < values.Length; i++) data[(offsetSamples + i) % samples] = values[i];
			return true;
		}

		internal float Sample(int index) { return data == null || index < 0 || index >= samples ? 0 : data[index]; }
	}

	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1;
		float vol = 1;
		double position;
		public bool isPlaying { get; private set; }

		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float time { get { return (float)position; } set { position = value; } }

		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(position * clip.frequency); }
			set { position = clip == null ? 0 : (double)value / clip.frequency; }
		}

		public void Play()
		{
			if (clip == null) return;
			if (position >= clip.length) position = 0;
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
			position = 0;
		}

		internal void Advance(float seconds)
		{
			if (!isPlaying || destroyed) return;
			position += seconds * pitch;
			if (position < clip.length) return;
			if (loop && clip.length > 0) position %= clip.length;
			else Stop();
		}

		/// <summary>The samples just played, the last one at the play position.</summary>
		public void GetOutputData(float[] samples, int channel)
		{
			int end = timeSamples;
			for (int i = 0; i < samples.Length; i++)
			{
				int index = end - samples.Length + i;
				if (loop && clip != null && index < 0) index += clip.samples;
				samples[i] = isPlaying ? clip.Sample(index) * vol : 0;
			}
		}

		/// <summary>FFT magnitudes of the last 2n samples under the window: n bins from 0 Hz to half the sample rate.</summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			int n = samples.Length, size = 2 * n;
			var signal = new float[size];
			GetOutputData(signal, channel);
			double sum = 0;
			for (int j = 0; j < size; j++)
			{
				double w = Window(window, (double)j / (size - 1));
				signal[j] = (float)(signal[j] * w);
				sum += w;
			}
			var cos = new double[size];
			var sin = new double[size];
			for (int j = 0; j < size; j++)
			{
				cos[j] = Math.Cos(2 * Math.PI * j / size);
				sin[j] = Math.Sin(2 * Math.PI * j / size);
			}
			for (int k = 0; k < n; k++)
			{
				double re = 0, im = 0;
				for (int j = 0; j < size; j++)
				{
					int turn = (int)((long)k * j % size);
					re += signal[j] * cos[turn];
					im -= signal[j] * sin[turn];
				}
				samples[k] = (float)(Math.Sqrt(re * re + im * im) / sum);
			}
		}

		static double Window(FFTWindow window, double x)
		{
			double c = 2 * Math.PI * x;
			switch (window)
			{
				case FFTWindow.Triangle: return 1 - Math.Abs(2 * x - 1);
				case FFTWindow.Hamming: return 0.54 - 0.46 * Math.Cos(c);
				case FFTWindow.Hanning: return 0.5 - 0.5 * Math.Cos(c);
				case FFTWindow.Blackman: return 0.42 - 0.5 * Math.Cos(c) + 0.08 * Math.Cos(2 * c);
				case FFTWindow.BlackmanHarris: return 0.35875 - 0.48829 * Math.Cos(c) + 0.14128 * Math.Cos(2 * c) - 0.01168 * Math.Cos(3 * c);
				default: return 1;
			}
		}
	}

	public static class AudioSettings
	{
		/// <summary>
		/// A fixed 48000 in this stub, where Unity reports the rate of the actual output device.
		/// </summary>
		public static int outputSampleRate = 48000;
	}

	/// <summary>The device stand-in: records the steady tone set in toneFrequency, silence at 0 Hz. The
	/// first samples arrive with the next frame, as a device's do after it starts.</summary>
	public static class Microphone
	{
		public static float toneFrequency;
		static AudioClip recording;
		static int position;
		static long recorded;

		/// <summary>
		/// deviceName and loop are ignored: the recording always wraps around in Record, whereas
		/// Unity stops a non-looping recording at its end.
		/// </summary>
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			recording.SetData(new float[0], 0);
			position = 0;
			recorded = 0;
			return recording;
		}

		public static int GetPosition(string deviceName) { return recording == null ? 0 : position; }

		internal static void Record(float seconds)
		{
			if (recording == null) return;
			int count = (int)Math.Round(seconds * recording.frequency);
			var block = new float[count];
			for (int i = 0; i < count; i++, recorded++)
			{
				block[i] = (float)(0.5 * Math.Sin(2 * Math.PI * toneFrequency * recorded / recording.frequency));
			}
			recording.SetData(block, position);
			position = (position + count) % recording.samples;
		}
	}
}
