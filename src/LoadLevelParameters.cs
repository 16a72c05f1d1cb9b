/*
 * Loads the song chosen in the menu. It reads the saved "Song" index and uses it for both the
 * Koreography list and the clip list, so both lists must follow the same order.
 */
using UnityEngine;
using SonicBloom.Koreo;
using SonicBloom.Koreo.Players;
using System.Collections.Generic;

public class LoadLevelParameters : MonoBehaviour {

	public SimpleMusicPlayer KoreoContainer;
	public AudioSource MusicContainer;
	public List<AudioClip> Canciones;
	public List<Koreography> Koreo;
	int cancion;
	// Use this for initialization
	void Start () {
		cancion = PlayerPrefs.GetInt("Song");
		KoreoContainer.LoadSong(Koreo[cancion],0,true);
		MusicContainer.clip = Canciones[cancion];
	}


}
