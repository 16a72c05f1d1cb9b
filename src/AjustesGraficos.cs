/*
 * Applies the saved graphics level once per scene. Awake also caps the frame rate at 30. The
 * "Graficos" preference picks how many camera effects stay on, defaulting to 2, which leaves all
 * of them on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.CinematicEffects;

public class AjustesGraficos : MonoBehaviour {

	public GameObject Camara;
	public GameObject RhythmVisualizator;

	bool AudifonosDetectados;

	void Awake () {

		AudifonosDetectados = System.Convert.ToBoolean(PlayerPrefs.GetInt("SController",0));
		// Unity ignores targetFrameRate while vSync is on, so vSync is turned off first.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;

		// save 0 = Low, 1 = Medium, 2 = High

		int Nivel = 2;

		if(PlayerPrefs. HasKey("Graficos")){
			Nivel = PlayerPrefs.GetInt("Graficos");
		}

		// Level 0 turns off bloom, lens aberrations and tonemapping. Level 1 turns off only bloom.
		// Both hide the rhythm visualizer in the "Game" scene. Level 2 or any other value changes
		// nothing.
		switch (Nivel) {
		case 0:
			Camara.GetComponent<Bloom>().enabled = false;
			Camara.GetComponent<LensAberrations>().enabled = false;
			Camara.GetComponent<TonemappingColorGrading>().enabled = false;
			if(Application.loadedLevelName == "Game"){
				RhythmVisualizator.SetActive(false);
			}
			break;
		case 1:
			Camara.GetComponent<Bloom>().enabled = false;
				if(Application.loadedLevelName == "Game"){
			RhythmVisualizator.SetActive(false);
			}
			break;
		}
		
	}

}
