// Small working replacement for the Koreographer package (SonicBloom.Koreo): a Koreography holds
// its clip and its events; SimpleMusicPlayer plays it and, as the clip plays, sends each event
// whose sample has been passed, once, to the callbacks registered for its ID.
using System.Collections.Generic;
using UnityEngine;

namespace SonicBloom.Koreo
{
	public class KoreographyEvent
	{
		public string eventID;
		public int startSample;
		public float value;
		public float GetFloatValue() { return value; }
	}

	public class Koreography : Object
	{
		public AudioClip clip;
		public List<KoreographyEvent> events = new List<KoreographyEvent>();
	}

	public delegate void KoreographyEventCallback(KoreographyEvent koreoEvent);

	public class Koreographer
	{
		public static readonly Koreographer Instance = new Koreographer();
		List<KeyValuePair<string, KoreographyEventCallback>> callbacks = new List<KeyValuePair<string, KoreographyEventCallback>>();

		public void RegisterForEvents(string eventID, KoreographyEventCallback callback)
		{
			callbacks.Add(new KeyValuePair<string, KoreographyEventCallback>(eventID, callback));
		}

		internal void Send(KoreographyEvent e)
		{
			// A callback whose component went with its scene is dropped.
			callbacks.RemoveAll(c => c.Value.Target is Object && ((Object)c.Value.Target).destroyed);
			foreach (var c in callbacks.ToArray())
			{
				if (c.Key == e.eventID) c.Value(e);
			}
		}
	}
}

namespace SonicBloom.Koreo.Players
{
	public class SimpleMusicPlayer : MonoBehaviour
	{
		Koreography koreography;
		int lastSample = -1;

		public void LoadSong(Koreography koreo, int startSampleTime, bool autoPlay)
		{
			koreography = koreo;
			lastSample = startSampleTime - 1;
			AudioSource source = GetComponent<AudioSource>();
			source.clip = koreo.clip;
			source.timeSamples = startSampleTime;
			if (autoPlay) source.Play();
		}

		void Update()
		{
			AudioSource source = GetComponent<AudioSource>();
			if (koreography == null || !source.isPlaying) return;
			int sample = source.timeSamples;
			foreach (var e in koreography.events)
			{
				if (e.startSample > lastSample && e.startSample <= sample) Koreographer.Instance.Send(e);
			}
			lastSample = sample;
		}
	}
}
